/*
 * Lists editions joined with their issue (e_eachqi), 32 per page, filtered by a title keyword, a
 * year and month, and an issue id. Filters arrive as query values (pg, tl, y, m, qi, q) from pager
 * links, or as posted form fields from a search; posted fields override the query values and reset
 * the carried total count. DataToSource binds a paged reader to Repeater1, counts the matching
 * rows when no total was carried, and builds the pager HTML plus a URL-encoded Fromurl that
 * repeats the active filters. The small protected helpers wrap library lookups used to format
 * rows.
 */
using System;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

using Mvccom;
using Obvavo.admin.controls;

namespace Obvavo.admin
{
    public class Editionmanage : System.Web.UI.Page
    {
        protected Date_Qi Date_Qi1;
        protected Button Search1;
        protected Repeater Repeater1;
        protected Literal noms;
        protected Literal Message;
        protected TextBox gopage;
        protected Button Submithao;

      /// <summary>
      /// These public fields are set during DataToSource on the first load and on each search or
      /// page jump.
      /// </summary>
      public int typeid;
      public int Qi;
        public string keyword = "";
        public string Fromurl = "";

        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {
                // The go-to-page button posts only when the client-side val_num check on the page
                // box returns true.
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                // 0 means "use the pg query value, or page 1".
                DataToSource(0);
            }
        }
        //---- 以下是数据绑定和分页 ----

        //数据绑定
        private void DataToSource(int inp)
        {
            int intpage = 1;
            int totalcount = 0;

            if (Request.QueryString["pg"] != null)
            {
                // Int16.Parse throws for a non-numeric pg or one above 32767.
                intpage = System.Int16.Parse(Request.QueryString["pg"].ToString());
            }
            // A positive argument overrides pg; a search passes 1, so every new search starts at
            // page 1.
            if (inp > 0)
            {
                intpage = inp;
            }
            // tl carries the total count from an earlier page so the count query can be skipped.
            if (Request.QueryString["tl"] != null)
            {
                totalcount = System.Int32.Parse(Request.QueryString["tl"].ToString());
            }

            string strTable = " e_eachedition as a left join e_eachqi as b  on a.qiid=b.id ";
            string strReturnFields = "a.id,a.qiid,a.pageid,a.numberid,a.pagetitle,a.ismany,a.addtime";
            string strPrimaryKey = "a.id";
            int intPageSize = 32;
            string strWhere =" 1=1 ";

            //检查搜索
            int year = 0;
            int month = 0;
            int qiid = 0;
            if (Request.QueryString["y"] != null)
            {
                year = Fun.Toint(Request.QueryString["y"].Trim().ToString());
                // The month is read only when a year is also given.
                if (Request.QueryString["m"] != null)
                {
                    month = Fun.Toint(Request.QueryString["m"].Trim().ToString());
                }
            }

            if (Request.QueryString["qi"] != null)
            {
                qiid = Fun.Toint(Request.QueryString["qi"].Trim().ToString());
            }

            string oldkeyword = "";
            if (Request.QueryString["q"] != null)
            {
                oldkeyword = Request.QueryString["q"].Trim().ToString();
            }
            if (oldkeyword != "")
            {
                // A keyword coming from the query string is URL-decoded; a posted keyword goes
                // through Fun.haorep instead.
                keyword = Fun.Urldecode(oldkeyword);
            }


            // A posted keyword clears year, month, issue and total. The year and issue checks
            // below can still set their own values again, so posting key and qi_sel together keeps
            // both the keyword and the issue.
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                totalcount = 0;
                year = 0;
                month = 0;
                qiid = 0;
                keyword = Fun.haorep(Request.Form["key"].ToString());
            }

            if (Request.Form["qi_year"] != null && Request.Form["qi_year"].ToString()!="" )
            {
                totalcount = 0;
                month = 0;
                qiid = 0;
                year = int.Parse(Request.Form["qi_year"].ToString());
                if (Request.Form["qi_month"] != null && Request.Form["qi_month"].ToString() != "")
                {
                    month = int.Parse(Request.Form["qi_month"].ToString());
                }
            }

            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                totalcount = 0;
                qiid = int.Parse(Request.Form["qi_sel"].ToString());
            }

            // Pushes the active filters back into the selector so it shows what is being listed.
            if (year > 0)
            {
                Date_Qi1.Year = year;
                if (month > 0) {
                    Date_Qi1.Month = month;
                }
            }
            if (qiid > 0)
            {
                Date_Qi1.Qi = qiid;
            }
            this.Qi = qiid;
           

            if (keyword != null && keyword != "")
            {
                // Single quotes are doubled for the T-SQL literal, and the N prefix makes it a
                // Unicode string.
                strWhere = strWhere + " and a.pagetitle like  N'%" + keyword.Replace("'", "''") + "%' ";
            }

            if (year > 0)
            {
                strWhere = strWhere + " and b.nowyear =" + year + " ";
                if (month > 0)
                {
                    strWhere = strWhere + " and b.nowmonth =" + month + " ";
                }
            }

            if (qiid > 0)
            {
                strWhere = strWhere + " and b.id =" + qiid + " ";
            }
            
            SqlDataReader mydr = DB.mfpagedr(strTable, strReturnFields, strPrimaryKey, intPageSize, intpage, 1, strWhere,"a.id");

                // If binding fails, noms shows a single "no records" table row in place of the
                // data.
                try
                {
                    Repeater1.DataSource = mydr;
                    Repeater1.DataBind();
                }
                catch
                {
                    noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
                }
           
            mydr.Close();
            mydr.Dispose();

            #region 分页
            int pagecount = 0;
            int n;
            if (totalcount != 0)
            {
                n = System.Int32.Parse(totalcount.ToString());
            }
            else
            {
                string cm;
                cm = "";
                cm = "select count(" + strPrimaryKey + ") from " + strTable + " where " + strWhere;
                n = DB.ExecuteScalar(cm, null);
            }

            // Computes ceil(n/32): n*-1/32 truncates toward zero and Math.Abs makes it positive,
            // then one page is added for any remainder. For example, n=70 gives |-2|=2 plus 1 for
            // remainder 6, which is 3; n=64 gives 2; n=0 gives 0.
            pagecount = Math.Abs(n * -1 / intPageSize) + (n % intPageSize == 0 ? 0 : 1);

            string url = "";
            string furl = "";
            // url uses &amp; because it goes into HTML pager links; furl uses a plain & because it
            // becomes a real query string.
            if (year > 0)
            {
                url = url + "&amp;y=" + year;
                furl = furl + "&y=" + year;
                if (month > 0)
                {
                    url = url + "&amp;m=" + month;
                    furl = furl + "&m=" + month;
                }
            }

            if (qiid > 0)
            {
                url = url + "&amp;qi=" + qiid;
                furl = furl + "&qi=" + qiid;
            }

            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                // The keyword is encoded with the encoding named by Fun.Webcode.
                url = url + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
                furl = furl + "&q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }

            // Strips the leading "&amp;" (5 characters) and "&" (1 character); for example,
            // "&amp;y=5&amp;qi=9" becomes "y=5&amp;qi=9". Fromurl is left empty when no filter is
            // set.
            if (url != "")
            {
                url = url.Substring(5, url.Length - 5);
                furl = furl.Substring(1, furl.Length - 1);
                Fromurl = Server.UrlEncode(Fun.Webdirectory + Fun.ManageDirectory + "/Editionmanage.aspx?" + furl);
            }

            Showpage fpage = new Showpage();
            // morepages builds the pager from the page count, the row count, the current page, the
            // page size and the filter string.
            Message.Text = fpage.morepages("Editionmanage.aspx", pagecount, n, intpage, intPageSize, url);
        }
        #endregion

        //确认转到指定页
        protected void Submithao_Click(object sender, EventArgs e)
        {
            // The onclick check is reattached because this handler is a postback.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string sometxt = "";
            sometxt = gopage.Text.ToString();
            if (sometxt.Length > 0)
            {
                // The typed number is passed to DataToSource; a value that Fun.Toint turns into 0
                // falls back to pg or page 1.
                int thepage = Fun.Toint(sometxt);
                DataToSource(thepage);
                return;
            }
            else
            {
                // An empty box shows an alert and steps the browser back one page.
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }

        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        protected string Qiname(int qiid)
        {  
            return E_eachqibll.Eachissuedate(qiid);
        }

        protected string Pagename(int pageid, int ismany)
        {
            return E_pageclassbll.Classns(pageid, ismany, 0);
        }

       
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString()  + ")");
            // A search always starts again at page 1.
            DataToSource(1);
        }
    }
}
