using System;

using Mvcbll;
using Mvccom;
using FeiShareLibrary;

using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

namespace Obvavo.admin
{
    /// <summary>
    /// Admin order list: 32 rows per page, with an optional status filter read from the query
    /// string.
    /// </summary>
    public class Ordermanage : System.Web.UI.Page
    {
        #region 控件
        protected System.Web.UI.WebControls.Button Search1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Literal noms;
        protected System.Web.UI.WebControls.Literal Message;
        protected System.Web.UI.WebControls.TextBox gopage;
        protected System.Web.UI.WebControls.Button Submithao;
        #endregion

        #region 变量层
        //关键词
        public string keyword = "";
        //最终分页信息
        public string pagemsg = "";
        //状态
        public string Status1 = "";
        //数据总数
        public int total = 0;
        #endregion

        #region 属性处理

        /// <summary>
        /// 获取当前MasterPage对象
        /// </summary>
        public Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }

        #endregion


        protected void Page_Load(object sender, EventArgs e)
        {

            if (!IsPostBack)
            {


                // The onclick returns val_num's result, so a false result cancels the jump-to-page
                // postback.
                Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
                //绑定数据
                DataToSource(0);
            }
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        private void DataToSource(int inp)
        {
            //当前页数
            int pagenum = 1;
            if (Request.QueryString["pg"] != null)
            {
                // pg must be a whole number within short range, or Parse throws.
                pagenum = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pagenum = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                int.Parse(Request.QueryString["tl"].ToString());
            }

            string status = "";
            if (Request.QueryString["status"] != null)
            {
                // The status filter passes through haorep before it reaches the query and the
                // paging links.
                status = FeiShareLibrary.Fun.haorep(Request.QueryString["status"].ToString());
            }

            this.Status1 = status;

            //每页显示数
            int pagenums = 32;

            List<Mvcmode.E_order> orders = new List<Mvcmode.E_order>();

            int orderid = 0;
            string urlr = "Ordermanage.aspx";

            // Fills orders, total and pagemsg through out parameters; total drives the page count
            // below.
            Mvcbll.E_orderbll.Orderpagelist(orderid, pagenums, urlr, status, pagenum, out orders, out total, out pagemsg);

            try
            {
                Repeater1.DataSource = orders;
                Repeater1.DataBind();
            }
            catch
            {
                // If binding throws, a single five-column placeholder row is shown in place of the
                // list.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";

            }

            //设置分页参数
            int maxPage = 0;
            // Ceiling division: total 70, pagenums 32 gives 2 full pages plus 1 partial page, so
            // 3; total 64 gives exactly 2.
            maxPage = Math.Abs((total / pagenums) * (-1)) + (total % pagenums == 0 ? 0 : 1);
            //搜索参数
            string search = "";

            if (this.keyword != "")
            {
                string webcode = FeiShareLibrary.Fun.Webcode;
                //添加翻页参数
                search = search + "&amp;q=" + System.Web.HttpUtility.UrlEncode(this.keyword, System.Text.Encoding.GetEncoding(webcode));
            }

            if (status != "")
            {
                //添加翻页参数
                search = search + "&amp;status=" + status;
            }

            if (search != "")
            {
                // Every parameter is added with a 5-character "&amp;" prefix; dropping the first
                // one turns "&amp;status=1" into "status=1".
                search = search.Substring(5, search.Length - 5);
            }

            //输出分页信息
            Mvccom.Showpage myshowpage = new Mvccom.Showpage();

            // Page links point back to Ordermanage.aspx and carry the search string, so the filter
            // survives paging.
            this.Message.Text = myshowpage.morepages("Ordermanage.aspx", maxPage, total, pagenum, pagenums, search);


        }


        #region 交互
        /// <summary>
        /// 跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");

            string inputhao = "";
            inputhao = this.gopage.Text.ToString();
            if (inputhao.Length > 0)
            {
                // Toint's result goes to DataToSource; 0 or less is ignored there, so the pg page
                // stays in effect.
                int pnum = FeiShareLibrary.Fun.Toint(inputhao);

                this.DataToSource(pnum);
                return;
            }


            // Reached only when the page box is empty. The browser shows an alert and steps back
            // one page.
            Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }

        /// <summary>
        /// 链接切割
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        protected string leftmore(string str, int len)
        {
            return FeiShareLibrary.Fun.leftmore(str, len);
        }

       

        /// <summary>
        /// Status "1" shows paid and "3" shows invoiced. Any other status shows only the invoice
        /// link, or nothing when isfapiao isn't "1". The values are compared as strings, so numeric
        /// and text columns both match.
        /// </summary>
        protected string Statusstr2(object status, object isfapiao, object orderid)
        {
            string str = "";
            string str2 = "";
            if (isfapiao.ToString() == "1")
            {
                str2 = " <a href=\"javascript:void(0);\" class=\"showfapiao\" onclick=\"showfapiao(" + orderid.ToString() + ");\"><strong>发票信息</strong></a>";
            }

            if (status.ToString() == "1")
            {
                str = "<span style=\"color:#7ABD54;\">已付款</span>" + str2;
            }
            else if (status.ToString() == "3")
            {
                str = "<span style=\"color:#7ABD54;\">已开发票</span>" + str2;
            }
            else
            {
                str = str2;
            }

            return str;
        }


        /// <summary>
        /// Codes 1–5 each get their own label; 0 and any unknown code share the "other" label.
        /// </summary>
        protected string Paywaystr(object payway)
        {
            string str = "";
            int waycode = FeiShareLibrary.Fun.Toint(payway.ToString());

            switch (waycode)
            {
                case 0:
                    str = "其他方式";
                    break;
                case 1:
                    str = "支付宝";
                    break;
                case 2:
                    str = "<span style=\"color:#7ABD54;\">微信支付</span>";
                    break;
                case 3:
                    str = "充值卡";
                    break;
                case 4:
                    str = "免费赠送";
                    break;
                case 5:
                    str = "<span style=\"color:#FF0000;\">扫码订阅</span>";
                    break;
                default:
                    str = "其他方式";
                    break;
            }

            return str;
        }


        /// <summary>
        /// Only "1" counts as paid; every other status, including "3", renders as unpaid.
        /// </summary>
        protected string Statusstr(object status)
        {
            string str = "";
            if (status.ToString() == "1")
            {
                str = "<span style=\"color:#7ABD54;\">已付款</span>";
            }
            else
            {
                str = "未付款";
            }

            return str;
        }

        /// <summary>
        /// Runs one user lookup per bound row. Name and nickname are HTML-encoded together, and the
        /// nickname gets full-width parentheses only when it is non-empty.
        /// </summary>
        protected string Userstr(object userid)
        {
            string str = "";
            int userid2 = FeiShareLibrary.Fun.Toint(userid.ToString());
            Mvcmode.Mvc_userreg userreg = Mvcbll.Mvc_userregbll.Userreg(userid2, 1);

            str = userreg.User.User_en;
            string nick = userreg.Usernick;
            if (nick != "")
            {
                nick = " （" + nick + "）";
            }

            return "<a href=\"Useredit.aspx?userid=" + userid.ToString() + "\">" + System.Web.HttpUtility.HtmlEncode(str + nick) + "</a>";
        }

        #endregion

        #region 搜索
        /// <summary>
        /// A new search always starts at page 1, whatever pg holds.
        /// </summary>
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            DataToSource(1);

        }


        #endregion

    }
}
