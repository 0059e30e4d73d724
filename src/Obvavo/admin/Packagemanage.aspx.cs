/*
 * Admin list of packages from e_package, shown 18 per page in sortid order and filtered by a name
 * keyword. DataToSource does all the work. It picks the page index from the pg query value or a
 * caller override and takes a cached total from tl. It builds the where clause from the keyword
 * and binds one page to the repeater. When no total was passed, it counts the matching rows and
 * renders pager links carrying the keyword. Page_Load, the go-to-page button and the search button
 * each call it with a different override.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;
using Mvcbll;
using Mvccom;

namespace Obvavo.admin {
    public class Packagemanage : System.Web.UI.Page {
        protected System.Web.UI.WebControls.Button Search1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Literal noms;
        protected System.Web.UI.WebControls.Literal Message;
        protected System.Web.UI.WebControls.TextBox gopage;
        protected System.Web.UI.WebControls.Button Submithao;

        public string keyword = "";
        public Admin Master {
            get {
                return ((Admin)base.Master);
            }
        }
        protected void Page_Load(object sender, System.EventArgs e) {
            if (!IsPostBack) {
                // val_num checks the go-to-page box in the browser before posting back.
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
        }

        private void DataToSource(int inp) {
            // Page index defaults to 1. A positive inp beats the pg query value: Page_Load passes
            // 0 so pg is used, and search passes 1.
            int pageIndex = 1;
            int recordCount = 0;
            if (Request.QueryString["pg"] != null) {
                // short.Parse throws on a non-numeric pg or one above 32767.
                pageIndex = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0) {
                pageIndex = inp;
            }
            if (Request.QueryString["tl"] != null) {
                // tl carries the total between pages so the count query can be skipped; a posted
                // search key resets it to 0 so the total is recounted.
                recordCount = int.Parse(Request.QueryString["tl"].ToString());
            }
            string tablename = ""; string pagefield = "";
            string returnfield = "";
            int pagesize = 0;
            string strwhere = "";
            string strorder = "";
            tablename = " e_package as a  ";
            returnfield = "a.id,a.pname,a.pfee,a.pdes,a.daypre,a.daypredes,a.daynext,a.daynextdes,a.pfixed,a.sortid";
            strorder = "a.sortid ";
           
            pagesize = 18;
            strwhere = " 1=1 ";
            string sq = "";
            if (Request.QueryString["q"] != null) {
                sq = Request.QueryString["q"].Trim().ToString();
            }
            if (sq != "") {
                // A keyword from the q query value is URL-decoded; a non-empty posted key replaces
                // it after passing through Fun.haorep.
                keyword = Fun.Urldecode(sq);
            }
            if (Request.Form["key"] != null) {
                if (Request.Form["key"].ToString() != "") {
                    recordCount = 0;
                    keyword = Fun.haorep(Request.Form["key"].ToString());
                }
            }
            if (keyword != null && keyword != "") {
                // Single quotes are doubled to stay inside the N'' literal, and the N prefix keeps
                // Unicode names matching.
                strwhere = strwhere + " and a.pname like  N'%" + keyword.Replace("'", "''") + "%' ";
            }
            SqlDataReader myReader = DB.mfpagedr(tablename, returnfield, strorder, pagesize, pageIndex, 0, strwhere, "a.id");
           //DataBind
            try {
                this.Repeater1.DataSource = myReader;
                this.Repeater1.DataBind();
            } catch {  //非法的数据源
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            myReader.Close();
            myReader.Dispose();

            int pageCount = 0;
            int total = 0;
            string sql;
            if (recordCount != 0) {
                total = int.Parse(recordCount.ToString());
            }
            else {
                sql = "";
                // Counts with count(a.sortid), which counts only rows whose sortid is not null.
                sql = "select count(" + strorder + ") from " + tablename + " where " + strwhere;
                total = DB.ExecuteScalar(sql);
            }
            // Whole pages plus one for a remainder: 37 rows at 18 per page gives 2 + 1 = 3 pages,
            // and 36 rows gives 2.
            pageCount = System.Math.Abs(total / pagesize * -1) + (((total % pagesize) == 0) ? 0 : 1);
            string append = "";
            string webcode = "";
            if (keyword != "") {
                webcode = Fun.Webcode;
                // The keyword is URL-encoded in the site's configured encoding so pager links
                // decode it back the same way.
                append += "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }
            if (append != "") {
                // Drops the leading "&amp;" (five characters), so append starts with "q=".
                append = append.Substring(5, append.Length - 5);
            }
            Showpage sp = new Showpage();
            Message.Text = sp.morepages("Packagemanage.aspx", pageCount, total, pageIndex, pagesize, append);


        }
        protected void Submithao_Click(object sender, EventArgs e) {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string strpage = "";
            strpage = gopage.Text.ToString(); ;
            // A non-empty box goes through Fun.Toint; a result of 0 or less does not override, so
            // the pg value is used.
            if (strpage.Length > 0) {
                int pagenum = Fun.Toint(strpage);
                DataToSource(pagenum);

            } else {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }
        protected string leftmore(string str, int len) {
            // Thin wrapper so the page can call Fun.leftmore to shorten text.
            return Fun.leftmore(str, len);
        }
        protected void Search1_Click(object sender, EventArgs e) {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(1);
        }
    }
}
