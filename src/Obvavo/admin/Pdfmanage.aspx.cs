/*
 * Lists E_pdf tasks joined to their issue in e_eachqi, 18 rows per page, with filters for keyword,
 * year and month, and issue. Filters arrive from the query string (pg, tl, y, m, qi, q) when pager
 * links are followed, or from posted search fields, which override them and clear the carried
 * total tl. DataToSource builds the WHERE clause, binds one page to Repeater1, counts rows only
 * when no total was passed, and renders pager links that carry the active filters. The keyword
 * field is shared by the filter and the pager. Isext, Isextsee, Qiname and leftmore format per-row
 * values.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace Obvavo.admin
{
    public class Pdfmanage : System.Web.UI.Page
    {
        protected Obvavo.admin.controls.Date_Qi Date_Qi1;
        protected Button Search1;
        protected Repeater Repeater1;
        protected Literal noms;
        protected Literal Message;
        protected TextBox gopage;
        protected Button Submithao;

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
    	public int typeid;
    	
        protected void Page_Load(object sender, EventArgs e)
        {	
    	 
    	  	typeid=Mvcbll.E_settingbll.Sitesetting.E_type;
    		
            if (!IsPostBack)
            {		
    		   // The client-side val_num check on the go-to-page box must return true before the
    		   // jump posts back.
    		   Submithao.Attributes.Add("onclick","return val_num("+gopage.ClientID.ToString()+")");
                 DataToSource(0);
            }
        }
    	
        /// <summary>
        /// A positive inp replaces the page taken from the query string. Search1 passes 1, the jump
        /// button passes the typed page, and first load passes 0 to keep pg.
        /// </summary>
        private void DataToSource(int inp)
        {	   
           int pg = 1;
            int rc = 0;
            if (Request.QueryString["pg"] != null)
            {
                // Parsed as short, so a page above 32767 or non-numeric text throws.
                pg = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pg = inp;
            }
            // tl carries the total from an earlier request so the count query can be skipped.
            if (Request.QueryString["tl"] != null)
            {
                rc = int.Parse(Request.QueryString["tl"].ToString());
            }

            // mos is the FROM clause, mcol the selected columns and mcol1 the key column, used by
            // both the paging call and the count.
            string mos;
            mos = " e_pdf as a left join e_eachqi as b  on a.qiid=b.id ";

            string mcol;
            mcol = "a.id,a.qiid,a.editionid,a.pname,a.textpath,a.isextract,a.addtime";

            string mcol1;
            mcol1 = "a.id";
            int rps = 18;
            string mstr;
            mstr = " 1=1 ";
            //查询条件部分
            int year = 0;
            int month = 0;
            int issue = 0;
            if (Request.QueryString["y"] != null)
            {
                year = FeiShareLibrary.Fun.Toint(Request.QueryString["y"].Trim().ToString());
                if (Request.QueryString["m"] != null)
                {
                    month = FeiShareLibrary.Fun.Toint(Request.QueryString["m"].Trim().ToString());
                }
            }
            if (Request.QueryString["qi"] != null)
            {
                issue = FeiShareLibrary.Fun.Toint(Request.QueryString["qi"].Trim().ToString());
            }
            string key = "";
            if (Request.QueryString["q"] != null)
            {
                key = Request.QueryString["q"].Trim().ToString();
            }
            if (key != "")
            {
                // q arrives URL-encoded from the pager links built below and is decoded back here.
                keyword = FeiShareLibrary.Fun.Urldecode(key);
            }
            //搜索处理
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                rc = 0;
                year = 0;
                month = 0;
                issue = 0;
                keyword = FeiShareLibrary.Fun.haorep(Request.Form["key"].ToString());
            }

            // Runs after the keyword block, so posting a year together with a keyword keeps the
            // keyword but replaces month and issue.
            if (Request.Form["qi_year"] != null && Request.Form["qi_year"].ToString() != "")
            {
                rc = 0;
                month = 0;
                issue = 0;
                year = int.Parse(Request.Form["qi_year"].ToString());
                if (Request.Form["qi_month"] != null && Request.Form["qi_month"].ToString() != "")
                {
                    month = int.Parse(Request.Form["qi_month"].ToString());
                }
            }

            // A posted issue keeps any year and month and only forces a recount.
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                rc = 0;
                issue = int.Parse(Request.Form["qi_sel"].ToString());
            }

            // The active filters are pushed back into the selector so it shows the current choice.
            if (year > 0)
            {
                Date_Qi1.Year = year;
                if (month > 0)
                {
                    Date_Qi1.Month = month;
                }
            }
            if (issue > 0)
            {
                Date_Qi1.Qi = issue;
            }


            if (keyword != null && keyword != "")
            {
                // Single quotes are doubled inside the N'...' literal: O'Neil becomes O''Neil.
                mstr = mstr + " and a.pname like  N'%" + keyword.Replace("'", "''") + "%' ";
            }

            if (year > 0)
            {
                mstr = mstr + " and b.nowyear =" + year + " ";
                if (month > 0)
                {
                    mstr = mstr + " and b.nowmonth =" + month + " ";
                }
            }
            if (issue > 0)
            {
                mstr = mstr + " and b.id =" + issue + " ";
            }
            // Fetches page pg of rps rows for these tables, columns and condition. The reader is
            // closed after binding.
            SqlDataReader dr = FeiShareLibrary.DB.mfpagedr(mos, mcol, mcol1, rps, pg, 1, mstr, "a.id");
            try
            {
                Repeater1.DataSource = dr;
                Repeater1.DataBind();

            }
            catch
            {
                // Any exception while binding is caught and shown as a single "no records" table
                // row.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            dr.Close();
            dr.Dispose();

            //总数量
            int PagesN = 0;
            int totalrows = 0; string sqlstr;
            if (rc != 0)
            {
                totalrows = int.Parse(rc.ToString());
            }
            else
            {
                sqlstr = "";
                sqlstr = "select count(" + mcol1 + ") from " + mos + " where " + mstr;
                totalrows = FeiShareLibrary.DB.ExecuteScalar(sqlstr, null);
            }
            // Rounds up: 37 rows gives 37/18 = 2, Abs(-2) = 2, plus 1 for the remainder, so 3
            // pages. 36 rows gives exactly 2.
            PagesN = Math.Abs(totalrows / rps * -1) + (totalrows % rps == 0 ? 0 : 1);


            string makestr = "";

            if (year > 0)
            {
                makestr = makestr + "&amp;y=" + year;
                if (month > 0)
                {
                    makestr = makestr + "&amp;m=" + month;
                }
            }
            if (issue > 0)
            {
                makestr = makestr + "&amp;qi=" + issue;
            }

            if (keyword != "")
            {
                string coding = FeiShareLibrary.Fun.Webcode;
                // The keyword is encoded with the site encoding Fun.Webcode, to match the
                // Urldecode applied when q is read back.
                makestr = makestr + "&amp;q=" + System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(coding));

            }
            if (makestr != "")
            {
                // Strips the leading "&amp;" (5 characters): "&amp;qi=7" becomes "qi=7".
                makestr = makestr.Substring(5, makestr.Length - 5);
            }

            Mvccom.Showpage pc = new Mvccom.Showpage();
            Message.Text = pc.morepages("Pdfmanage.aspx", PagesN, totalrows, pg, rps, makestr);
        }
    	/// <summary>
    	/// Jumps to the typed page. An empty box shows an alert and goes back. If Toint gives 0 or
    	/// less, DataToSource keeps the page from the query string.
    	/// </summary>
    	protected void Submithao_Click(object sender, EventArgs e)
        {
    	
    	  Submithao.Attributes.Add("onclick","return val_num("+gopage.ClientID.ToString()+")");
    	
    	   string txtpg="";	   
    	      txtpg =gopage.Text.ToString();
    	 
         if (txtpg.Length>0)	 
    	 {
         int Jumppage= FeiShareLibrary.Fun.Toint(txtpg);
    	      DataToSource(Jumppage);
    	 
    	 }else
    	 {
         Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
    	 }
    	}
        /// <summary>
        /// Empty unless set from q or a posted key. Both the WHERE clause and the pager read it.
        /// </summary>
        public string keyword = "";
        protected string leftmore(string str, int len)
        {
            return FeiShareLibrary.Fun.leftmore(str, len);
        }
        protected string Qiname(int qiid)
        {
    	   return  Mvcbll.E_eachqibll.Eachissuedate(qiid); 
    	}
    	/// <summary>
    	/// Returns the status HTML for a row. Null or false gives the red not-processed label plus
    	/// a link calling pdfprocess(this, id); true gives the green processed label.
    	/// </summary>
    	protected string Isext(object isextract1,object id)
        {
    	        string isext="<span style=\"color:red;\">未处理</span> <a href=\"#\" onclick=\"pdfprocess(this,"+id.ToString()+");\">马上处理</a>";	
    			
    			bool isextract;
                if (isextract1 == null)
                {
                    isextract = false;
                }
                else
                {
                    isextract = Convert.ToBoolean(isextract1);
                }
    		
    		    if (isextract)
                {
                    isext = "<span style=\"color:#108400;\">已处理</span>";
                }
    		
    		 return isext;
    	   
    	}
    	/// <summary>
    	/// Returns a class="seeno" attribute for unprocessed rows and an empty string for processed
    	/// ones.
    	/// </summary>
    	protected string Isextsee(object isextract1)
        {
    	        string isext=" class=\"seeno\"";	
    			
    			bool isextract;
                if (isextract1 == null)
                {
                    isextract = false;
                }
                else
                {
                    isextract = Convert.ToBoolean(isextract1);
                }
    		
    		    if (isextract)
                {
                    isext = "";
                }
    		
    		 return isext;
    	   
    	}
        /// <summary>
        /// A new search always starts at page 1.
        /// </summary>
        protected void Search1_Click(object sender, EventArgs e)
        {
    	  Submithao.Attributes.Add("onclick","return val_num("+gopage.ClientID.ToString()+")");
             DataToSource(1);
        }
    }
}
