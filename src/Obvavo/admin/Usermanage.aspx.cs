/*
 * Shows registered users 32 per page with an optional prefix search on English name or nickname.
 * Page_Load calls DataToSource on every request, and the search and page-jump handlers call it
 * again with a page number that overrides the pg query value. Paging state travels in the query
 * string: pg for the page, tl for a known total that skips the count query, and q for the
 * URL-encoded search text. Usernick, Cnnames and leftmore are helpers for formatting row values.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;
using System.Text;
using System.Data.SqlClient;
using Mvccom;

namespace Obvavo.admin
{
    public partial class Usermanage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return (Obvavo.admin.Admin)this.Page.Master; }
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(0);
        }
        /// <summary>
        /// inp above 0 forces that page; 0 keeps the pg value, or page 1 when pg is absent.
        /// </summary>
        private void DataToSource(int inp)
        {
            int showpg = 1;
            string searchStr = "";
            int temptotal = 0;
            if (Request.QueryString["pg"] != null)
            {
                // Parsed as short, so a non-numeric pg or one above 32767 throws.
                showpg = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                showpg = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                temptotal = int.Parse(Request.QueryString["tl"].ToString());
            }

            string q = "";
            if (Request.QueryString["q"] != null)
            {
                q = Request.QueryString["q"].Trim().ToString();
            }
            if (q != "")
            {
                searchStr = Fun.Urldecode(q);
            }
            // A posted key overrides q and clears tl, so the total is recounted for the new
            // search.
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                temptotal = 0;
                searchStr = Fun.haorep(Request.Form["key"].ToString());
            }

            string sqlstr = " 1=1 ";
            if (searchStr != null && searchStr != "")
            {
                // Single quotes are doubled before the text goes inside the quoted LIKE literals;
                // each condition matches names that start with the text.
                string safeStr = searchStr.Replace("'", "''");
                sqlstr += " and (b.user_en like  '" + safeStr + "%' or a.usernick like  N'" + safeStr + "%' )";
            }

            string spname = " mvc_userreg as a left join mvc_user as b  on a.userid=b.id ";
            string spfield = "a.id,a.userid,a.usernick,a.cityid,b.user_en,b.addtime";
            string spid = "a.id";
            int pagesize = 32;

            // Arguments are the join, field list, key column, page size, page number, 1 and the
            // where clause; the reader is closed after binding.
            SqlDataReader reader = DB.bigpagedr(spname, spfield, spid, pagesize, showpg, 1, sqlstr);
            try
            {
                Repeater1.DataSource = reader;
                Repeater1.DataBind();
            }
            catch
            {
                // If binding throws, a single no-records table row spanning five columns is shown
                // instead.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }

            reader.Close();
            reader.Dispose();
            int totalPages = 0;
            int total = 0;
            if (temptotal != 0)
            {
                total = int.Parse(temptotal.ToString());
            }
            else
            {
                string countsql = "";
                countsql = "select count(" + spid + ") from " + spname + " where " + sqlstr;
                total = DB.ExecuteScalar(countsql);
            }

            // Math.Abs of the negated quotient is just total / pagesize, and one page is added for
            // any remainder: 70 users give 2 + 1 = 3 pages, 64 give 2, and 0 give 0.
            totalPages = (Math.Abs(total / pagesize * -1) + (total % pagesize == 0 ? 0 : 1));
            string parse = "";
            if (searchStr != "")
            {
                // The search text is re-encoded with Fun.Webcode's encoding and added to the pager
                // links so later pages keep the filter.
                parse += "&amp;q=" + System.Web.HttpUtility.UrlEncode(searchStr, System.Text.Encoding.GetEncoding(Fun.Webcode));
            }
            Showpage sp = new Showpage();
            Message.Text = sp.morepages("Usermanage.aspx", totalPages, total, showpg, pagesize, parse);
        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
           
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string tempgo = "";
            tempgo = gopage.Text.ToString();
            if (tempgo.Length > 0)
            {
                // A result of 0 or less leaves DataToSource on the pg value.
                int gint = Fun.Toint(tempgo);
                DataToSource(gint);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }

        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str,len);
        }


        /// <summary>
        /// Wraps a nickname in full-width parentheses with a leading space; an empty string gives
        /// an empty result.
        /// </summary>
        protected string Usernick(string str)
        {
            string out1 = "";
            if (str != "")
            {
                out1 = " （" + str + "）";
            }
            return out1;
        }


        /// <summary>
        /// A weixin record for the user wins, giving Country, Province and City joined without
        /// separators; otherwise the name comes from Mvc_area.Cnnames(id).
        /// </summary>
        protected string Cnnames(int id,int userid)
        {
            Mvc_userweixin mwx = Mvc_userweixinbll.Getweixin(userid);
            if (mwx != null)
            {
                string temps = mwx.Country + mwx.Province + mwx.City;
                return temps;
            }
            return Mvc_area.Cnnames(id);
        }

        protected void Search1_Click(object sender, EventArgs e)
        {
            
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")"); 
            // Page 1 is forced so a new search starts from the first page; DataToSource reads the
            // posted key itself.
            DataToSource(1);
        }
    }
}
