using System;
using System.Web;
using System.Data.SqlClient;
using Mvcbll;
using FeiShareLibrary;
using Mvccom;
namespace Obvavo.admin
{
    /*====类说明========
    * 类名： Cardmanage
    * 功能： 充值卡管理
    * 修改日期：2014-07-02
    *================*/
    public partial class Cardmanage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        public string keyword = "";
        #region 初始化,绑定及各方法事件
        protected void Page_Load(object sender, EventArgs e)
        {

            // The Verifi call comes before the postback test, so it runs on every request, paging
            // and search postbacks included.
            Mvc_adminjbbll.Verifi("haosee", null);

            if (!IsPostBack)
            {
                this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
                DataToSource(0);

            }
        }
        /// <summary>
        /// 列表状态绑定
        /// </summary>
        /// <param name="inp"></param>
        private void DataToSource(int inp)
        {

            int pgap = 1;
            int total = 0;//取得总记录数
            if (Request.QueryString["pg"] != null)
            {
                // short.Parse throws on a non-numeric "pg" or one outside -32768..32767; without
                // "pg" the list starts on page 1.
                pgap = short.Parse(Request.QueryString["pg"].ToString());
            }
            // A positive inp, from the page box or the search button, overrides the query-string
            // page; 0 keeps it.
            if (inp > 0)
            {
                pgap = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                total = int.Parse(Request.QueryString["tl"].ToString());
            }

            #region 搜索条件
            string ka = " e_card as a  ";
            string Field = "a.id,a.cardnum,a.cardfee,a.orderid";
            string order = "a.id ";
            int pgSize = 32;
            string Strwhere = " 1=1 ";


            string q = "";
            if (Request.QueryString["q"] != null)
            {
                q = Request.QueryString["q"].Trim().ToString();
            }
            if (q != "")
            {
                keyword = Fun.Urldecode(q);//消除编码对方法的参与影响
            }

            // A posted search key sets total back to 0, so the count is rerun for the new filter
            // instead of reusing the "tl" total of the old one.
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                total = 0;
                keyword = Fun.haorep(Request.Form["key"].ToString());

            }



            if (keyword != null && keyword != "")
            {

                // Single quotes are doubled so the keyword stays inside the SQL string literal.
                Strwhere = Strwhere + " and a.cardnum like  '%" + keyword.Replace("'", "''") + "%' ";

            }


            #endregion



            //绑定
            using (SqlDataReader dr = DB.mfpagedr(ka, Field, order, pgSize, pgap, 1, Strwhere, "a.id"))
            {
                try
                {

                    this.Repeater1.DataSource = dr;
                    this.Repeater1.DataBind();

                }
                catch
                {
                    // Any exception while binding shows the empty-list row instead of the list.
                    noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
                }
            }


            int pagecount = 0;
            // A nonzero "tl" carried in the paging links is reused as the total, which skips the
            // count query.
            if (total != 0) //以下条件注:目的是为了减少表的统计查询，提高速度
            {
                total = Int32.Parse(total.ToString());
            }
            else
            {
                string cmdText = "";
                cmdText = "select count(" + order + ") from " + ka + " where " + Strwhere;//注：由join建的视图时，用count(" + order + ") 这种状态，总条数时表的条数，而非视图的总条数
                total = DB.ExecuteScalar(cmdText, null);
            }
            // Ceiling of total / pgSize: 65 rows gives 65/32 = 2 plus 1 for the remainder, so 3
            // pages; 64 rows gives 2.
            pagecount = Math.Abs(total / pgSize * -1) + ((total % pgSize == 0) ? 0 : 1);//求总页数



            //获取更多参数供分页获取             
            string reurl = "";
            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                reurl = reurl + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));

            }
            if (reurl != "")
            {
                // Drops the leading "&amp;" (5 characters), so reurl starts with "q=".
                reurl = reurl.Substring(5, reurl.Length - 5);
            }


            Showpage sp = new Showpage();
            this.Message.Text = sp.morepages("Cardmanage.aspx", pagecount, total, pgap, pgSize, reurl);
        }
        #endregion

        #region 分页页码
        protected void Submithao_Click(object sender, EventArgs e)
        {
            this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");


            string getpg = "";
            getpg = this.gopage.Text.ToString();
            if (getpg.Length > 0)
            {
                int getpg1 = Fun.Toint(getpg);
                this.DataToSource(getpg1);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }


        }
        #endregion

        #region 状态处理部分


        /// <summary>
        /// 是否使用
        /// </summary>
        /// <param name="orderid"></param>
        /// <returns></returns>
        protected string CardState(object orderid)
        {
            string re = "";

            if (Fun.Toint(orderid.ToString()) > 0)
            {
                re = "<span style=\"color:#7ABD54;\">已使用</span>";
            }
            else
            {
                re = "<span  >未使用</span>";
            }
            return re;
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Search1_Click(object sender, EventArgs e)
        {
            this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            this.DataToSource(1);
        }

        #endregion 按钮事件

    }
}
