/*
 * Admin list of top-level comments (parentid=0), joined to their issue, ten per page. Filters are
 * a signature keyword, the year and month of the issue date, or one issue. DataToSource first
 * reads filters from the query string, as carried by pager links. Posted search fields then
 * override them. It builds a WHERE clause from the result, binds one page through DB.mfpagedr,
 * counts the matching rows and rebuilds the pager links with the active filters. Further helpers
 * render status selects and reply blocks. The keyword field carries state between the filter step
 * and the link step.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public partial class Commentmanage : System.Web.UI.Page//评论管理
    {
        /// <summary>
        /// Typed access to the master page; the cast throws if the master is not an Admin.
        /// </summary>
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // These checks run on every request before any data is read; typeid is refreshed from
            // the site settings each time.
            Mvcbll.VersionLimit.FreeLimit("Commentmanage.aspx","","58");
            Mvcbll.Mvc_adminjbbll.Verifi("haosee");
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {
          

                // The jump-to-page button only posts back if val_num accepts the value in gopage.
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
        }
        /// <summary>
        /// A positive inp overrides the pg parameter. For example, ?pg=3 with inp 0 shows page 3,
        /// and typing 5 in the jump box shows page 5.
        /// </summary>
        private void DataToSource(int inp)
        {
            int pagenum = 1;
            int totalNum = 0;
            if (Request.QueryString["pg"] != null)
            {
                // short.Parse throws on non-numeric text or on values above 32767.
                pagenum = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pagenum = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                // A nonzero tl replaces the count query further down.
                totalNum = int.Parse(Request.QueryString["tl"].ToString());
            }

            string tablename = " e_ping as a left join e_eachqi as b  on a.qiid=b.id ";

            string fields = "b.issuedate,a.id,a.qiid,a.newsid,a.editionid,a.userid,a.plsign,a.pltitle,a.pldetail,a.plip,a.plfrom,a.plgood,a.istj,a.isshen,a.parentid,a.hits,a.addtime";
            string sqlid = "a.id";//主键
            int PageSize = 10;
            // Restricts the list to top-level comments; replies are shown through showreply.
            string sqlwhere = " a.parentid=0 ";
           

            int year = 0;
            int month = 0;
            int issue = 0;
    
            if (Request.QueryString["y"] != null)
            {
                year = Fun.Toint(Request.QueryString["y"].Trim().ToString());
                // The month is read only when a year is present.
                if (Request.QueryString["m"] != null)
                {
                    month = Fun.Toint(Request.QueryString["m"].Trim().ToString());
                }
            }
            if (Request.QueryString["qi"] != null)
            {
                issue = Fun.Toint(Request.QueryString["qi"].Trim().ToString());
            }

            string key = "";
            if (Request.QueryString["q"] != null)
            {
                key = Request.QueryString["q"].Trim().ToString();
            }
            if (key != "")
            {
                // Goes into the keyword field, which the link-building step reads later.
                keyword = Fun.Urldecode(key);
            }

            // Posted search fields override the query-string filters and zero totalNum so the
            // count is redone. A keyword search clears the date and issue filters, a posted year
            // clears month and issue, and a posted issue replaces only the issue.
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                totalNum = 0;
                year = 0;
                month = 0;
                issue = 0;
                keyword = Fun.rep(Request.Form["key"].ToString());
            }
            if (Request.Form["qi_year"] != null && Request.Form["qi_year"].ToString() != "")
            {
                totalNum = 0;
                month = 0;
                issue = 0;
                // int.Parse throws on a non-numeric posted year or month.
                year = int.Parse(Request.Form["qi_year"].ToString());
                if (Request.Form["qi_month"] != null && Request.Form["qi_month"].ToString() != "")
                {
                    month = int.Parse(Request.Form["qi_month"].ToString());
                }
            }
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                totalNum = 0;
                issue = int.Parse(Request.Form["qi_sel"].ToString());
            }

            // Pushes the active filters back into the date and issue selector so it shows them.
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

            if (keyword !=null && keyword != "")
            {
              
                // Single quotes are doubled and the N prefix makes the pattern Unicode; it matches
                // the keyword anywhere in the signature.
                sqlwhere = sqlwhere + " and a.plsign like  N'%" + keyword.Replace("'", "''") + "%' ";
            }
            if (year > 0)
            {
                sqlwhere = sqlwhere + " and YEAR(b.issuedate) =" + year + " ";
                if (month > 0)
                {
                    sqlwhere = sqlwhere + " and MONTH(b.issuedate) =" + month + " ";
                }
            }
            if (issue > 0)
            {
                // This replaces the whole clause, so an issue filter drops the keyword and date
                // conditions; q=abc&qi=7 lists every top-level comment of issue 7.
                sqlwhere = " a.parentid=0 and a.qiid=" + issue + " ";
               
            }

         
               
            SqlDataReader artdata = DB.mfpagedr(tablename, fields, sqlid,PageSize, pagenum, 1, sqlwhere, "a.id");
            try
            {
                Repeater1.DataSource = artdata;
                Repeater1.DataBind();
            }
            catch
            {
                // If binding throws, a single "no records" row is shown instead; the reader is
                // closed after either path.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            artdata.Close();
            artdata.Dispose();
     
            int pagecount = 0;
            int recordtotalnum = 0;
            string sqlCount = "";
            if (totalNum != 0) { recordtotalnum = int.Parse(totalNum.ToString()); }
            else
            {
                sqlCount = "";
                // Counts with the same table and WHERE clause as the page query, so the totals
                // match the listed rows.
                sqlCount = "select count(" + sqlid + ") from " + tablename + " where " + sqlwhere;
                recordtotalnum = DB.ExecuteScalar(sqlCount);
            }
            // Integer division gives the full pages and a nonzero remainder adds one. For example,
            // 25 rows give 25/10=2, Abs(-2)=2, plus 1 = 3 pages; 20 rows give 2 and 0 rows give 0.
            pagecount = Math.Abs(recordtotalnum / PageSize * -1) + (recordtotalnum % PageSize == 0 ? 0 : 1);

          

            string request_str = "";
            if (year > 0)
            {
                // Each parameter is prefixed with the five-character "&amp;" so the string can be
                // trimmed uniformly later.
                request_str = request_str + "&amp;y=" + year;
                if (month > 0)
                {
                    request_str = request_str + "&amp;m=" + month;
                }
            }
            if (issue > 0)
            {
                request_str = request_str + "&amp;qi=" + issue;
            }
            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                // The keyword is encoded with the encoding named by Fun.Webcode before it goes
                // into the q parameter.
                request_str = request_str + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }


            // Strips the leading "&amp;"; for example, "&amp;qi=7" becomes "qi=7".
            if (request_str != "") request_str = request_str.Substring(5, request_str.Length - 5);
            Mvccom.Showpage showpage = new Mvccom.Showpage();
            // Showpage builds the pager markup, with these filters passed along as the extra query
            // string.
            Message.Text = showpage.morepages("Commentmanage.aspx", pagecount, recordtotalnum, pagenum, PageSize, request_str);
      

        }
        protected void Submithao_Click(object sender, EventArgs e)
        {
            // Re-attached on postback so the jump button stays validated client-side.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            
            string mygo = "";
            mygo = gopage.Text.ToString();
            if (mygo.Length > 0)
            {
                // If the text converts to 0 or less, DataToSource falls back to the pg parameter.
                int hao = Fun.Toint(mygo);
                DataToSource(hao);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }
   

        /// <summary>
        /// Pass-throughs that expose shared business helpers on the page for rendering text, class,
        /// issue and page names.
        /// </summary>
        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }

        protected string Classn(int id)
        {
            return Mvcbll.E_classbll.Classns(id, 0);
        }

        protected string Qiname(int qiid)
        {
            return Mvcbll.E_eachqibll.Eachissuedate(qiid);
        }

        protected string Pagename(int editionid)
        {
            return Mvcbll.E_pageclassbll.Classn_edition(editionid);
        }

        /// <summary>
        /// A null or false value selects the red "not shown" option and true selects the green
        /// "shown" option; the posted values are 1 and 0.
        /// </summary>
        protected string Plstate(object isshen)
        {
            string plstate = "";
            bool b = false;
            if (isshen == null) { b = false; } else { b = Convert.ToBoolean(isshen); }

            if (b)
            {
                plstate = "<option value=\"1\" selected=\"selected\" style=\"color:green\">显示</option><option value=\"0\">不显示</option>";
            }
            else
            {
                plstate = "<option value=\"1\">显示</option><option value=\"0\" selected=\"selected\" style=\"color:red\">不显示</option>";
            }
            return plstate;
        }

        /// <summary>
        /// Starts at page 1, with the posted search fields driving the filters.
        /// </summary>
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(1);
        }

  
        /// <summary>
        /// Shared by DataToSource and the pager links; it stays empty unless set from the q
        /// parameter or the posted key.
        /// </summary>
        public string keyword = "";
 
        public string Cur_url = "Commentmanage.aspx";//当前URL
        public int typeid = 0;
       

        /// <summary>
        /// Builds one HTML block per reply to the given comment and returns an empty string when
        /// there are none. The signature is HTML-encoded and the body goes through Fun.Textout.
        /// Each select id statustxt_{id} matches the pingstate(id) call on its update button.
        /// Deletion goes to Commentp.aspx after a confirm.
        /// </summary>
        public string showreply(int pingid)
        {
            Mvcbll.E_pingbll bll=new Mvcbll.E_pingbll();
            System.Collections.Generic.List<Mvcmode.E_ping> list1 = new System.Collections.Generic.List<Mvcmode.E_ping>();
            list1 = bll.pagereplylist(80,pingid,1);
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            if (list1.Count > 0)
            {
                foreach (Mvcmode.E_ping model in list1)
                {
                    str.Append("<div class=\"replyshow\">");
                    str.Append("<div class=\"re_title\"><cite><strong>" +
                        HttpUtility.HtmlEncode(model.Plsign) + "回复</strong></cite><span>" + model.Addtime + "</span></div>");
                    str.Append("<div class=\"re_con\">" + Fun.Textout(model.Pldetail) + "</div>");
                    str.Append("<div class=\"edit\">");
                    str.Append("状态：<select id=\"statustxt_" + model.Id.ToString() + "\" name=\"statustxt_" + model.Id.ToString() + "\">");
                    str.Append(Plstate(model.Isshen));
                    str.Append("</select>");
                    str.Append(" <input type=\"button\" name=\"up2\" onclick=\"pingstate(" + model.Id.ToString() + ");\"  value=\"更新\" />");
                    str.Append(" <a href=\"Commentp.aspx?id=" + model.Id.ToString() + "&action=del\"><span onclick=\"return confirm('确实要删除吗?');\">删除</span></a>");
                    str.Append("</div>");//re_con
                    str.Append("</div>");//replyshow
                }
            }
            return str.ToString();
        }
    }
}
