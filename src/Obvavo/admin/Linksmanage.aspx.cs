/*
 * Lists link records from e_link, eighteen per page, optionally filtered by a link-name keyword.
 * DataToSource takes the page, a precounted total and an encoded keyword from the query string,
 * lets a posted key replace the keyword, binds the Repeater from a paged reader and renders pager
 * links that repeat the keyword. Page_Load binds the first view, and the search and go-to-page
 * buttons rebind. State turns a flag value into a coloured status label.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvccom;
namespace Obvavo.admin
{
    public partial class Linksmanage : System.Web.UI.Page
    {
        public string keyword = "";
        public int typeid;
        public Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }

        /// <summary>
        /// Unlike the edition list, no VersionLimit or Verifi call runs here; only the site type is
        /// read and the first page is bound on the initial request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;

                if (!IsPostBack)
                {
                    Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                    DataToSource(0);
                }
    

        }

        #region 数据绑定
        /// <summary>
        /// An inp above zero overrides the pg query value, which must parse as a 16-bit integer or
        /// short.Parse throws.
        /// </summary>
        private void DataToSource(int inp)
        {
            int page = 1;
            int totalnum = 0;
            if (Request.QueryString["pg"] != null)
            {
                page = (short.Parse(Request.QueryString["pg"].ToString()));
            }
            if (inp > 0)
            {
                page = inp;
            }

            if (Request.QueryString["tl"] != null)
            {
                // When tl is present its value is used as the total and the COUNT query below is
                // skipped.
                totalnum = int.Parse(Request.QueryString["tl"].ToString());
            }

            if (Session["Id"] != null)
            {
                int personmsgid = FeiShareLibrary.Fun.Toint(Session["Id"].ToString());
            }

            string strtable = " e_link ";
            string strfield = "id,linkname,linkurl,linklogo,linktype,linkpage,hits,addtime";
            string strorder = "id";
            int inpagesize = 18;
            string strwhere = "  1=1";
            #region 赋值



            string qkeyword = "";
            if (Request.QueryString["q"] != null)
            {

                qkeyword = Request.QueryString["q"].Trim().ToString();
            }
            if (qkeyword != "")
            {
                keyword = FeiShareLibrary.Fun.Urldecode(qkeyword);//搜索关键字
            }
            // A posted key replaces any q value, but the count is not reset here, so a tl value in
            // the query still supplies the total.
            if (Request.Form["key"] != null)
            {
                if (Request.Form["key"].ToString() != "")
                {
                    keyword = FeiShareLibrary.Fun.haorep(Request.Form["key"].ToString());
                }

            }
            if (keyword != null && keyword != "")
            {
                // Single quotes are doubled so a name containing an apostrophe stays inside one
                // N'...' literal.
                strwhere += " and linkname like  N'%" + keyword.Replace("'", "''") + "%' ";

            }
            #endregion 赋值
            // Fetches only this page's rows with the same table and WHERE text that the count
            // below uses.
            SqlDataReader dr = DB.mfpagedr(strtable, strfield, strorder, inpagesize, page, 1, strwhere, "id");


            try
            {
                Repeater1.DataSource = dr;
                Repeater1.DataBind();
            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            dr.Close();
            dr.Dispose();

            int pagecount = 0;
            int total = 0;
            if (totalnum != 0)
            {
                total = int.Parse(totalnum.ToString());
            }
            else
            {
                string sqltotle = "";
                sqltotle = "select count(" + strorder + ") from " + strtable + " where " + strwhere;
                total = FeiShareLibrary.DB.ExecuteScalar(sqltotle, null);
            }

            // Ceiling division by 18: 18 rows give 1 page, 19 rows give 2, and 0 rows give 0.
            pagecount = Math.Abs(total / inpagesize * -1) + (total % inpagesize == 0 ? 0 : 1);
            string url = "";

            string keycode;
            if (keyword != "")
            {

                keycode = FeiShareLibrary.Fun.Webcode;
                url += "&amp;q=" + HttpUtility.UrlEncode(keyword, Encoding.GetEncoding(keycode));
            }
            if (url != "")
            {
                // Removes the five-character &amp; prefix, so &amp;q=abc becomes q=abc for the
                // pager.
                url = url.Substring(5, url.Length - 5);
            }

            Showpage sp = new Showpage();
            Message.Text = sp.morepages("Linksmanage.aspx", pagecount, total, page, inpagesize, url);





        }
        #endregion 数据绑定

        #region 传递参数
        /// <summary>
        /// An empty box shows an alert and steps the browser back; otherwise the typed page goes to
        /// DataToSource, where zero or less falls back to pg.
        /// </summary>
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string pag = "";
            pag = gopage.Text.ToString();
            if (pag.Length > 0)
            {
                int jumpPg = FeiShareLibrary.Fun.Toint(pag);

                DataToSource(jumpPg);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }
        #endregion 传递参数

        #region 切割标题
        //切割标题
        protected string leftmore(String str, int len)
        {

            return FeiShareLibrary.Fun.leftmore(str, len);
        }
        #endregion 切割标题

        #region 状态
        /// <summary>
        /// Null input and any value Convert.ToBoolean reads as false give the red label; true
        /// values give green. For example, true, 1 or the string True count as true.
        /// </summary>
        protected string State(Object isding)
        {
            string t = "";
            bool str = false;
            if (isding == null)
            {
                str = false;
            }
            else
            {
                str = Convert.ToBoolean(isding);
            }
            if (str == true)
            {

                t = "<span style=\"color:green\">正常</span>";

            }
            else
            {
                t = "<span style=\"color:red\">取消</span>";

            }
            return t;



        }
        #endregion

        #region 搜索关键字
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(1);

        }
        #endregion 搜索关键字


    }
}
