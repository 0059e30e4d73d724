/*
 * Lists stored edition pages, each joined to its issue, eighteen per page, filtered by a title
 * keyword, by a year and month, or by one issue id. DataToSource reads those filters first from
 * the query string and then from posted form fields. It builds the WHERE text, binds the Repeater
 * from a paged reader, and counts the rows unless a count arrived in the query. It then renders
 * pager links that carry the filters forward. Page_Load binds the first view, and the search and
 * go-to-page buttons rebind with page 1 or a typed page number.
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
    public partial class Hotmanage : System.Web.UI.Page
    {
        public string keyword = "";
        public int typeid;
        /// <summary>
        /// URL-encoded address of this page with the current filters, built at the end of
        /// DataToSource and left empty when no filter is set.
        /// </summary>
        public string Fromurl = "";
        /// <summary>
        /// Typed view of the page's master; the cast throws if the page runs under a master of
        /// another type.
        /// </summary>
        public Obvavo.admin.Admin Master
        {
            get
            {
                return (Obvavo.admin.Admin)base.Master;
            }
        }

        /// <summary>
        /// Calls VersionLimit.FreeLimit and Verifi before any data work, then binds only on the
        /// initial request; postbacks leave binding to the button handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.VersionLimit.FreeLimit("Editionmanage.aspx", "", "84");
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd", "Editionmanage.aspx");
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;

                if (!IsPostBack)
                {
                    // Because the onclick returns the result of val_num for the page-number box, a
                    // false result in the browser cancels the postback.
                    Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                    DataToSource(0);
                }
    

        }

        #region 数据绑定
        /// <summary>
        /// An inp above zero overrides the pg query value; zero or less keeps pg, or page 1 when pg
        /// is absent.
        /// </summary>
        private void DataToSource(int inp)
        {
            int page = 1;
            int totalnum = 0;
            if (Request.QueryString["pg"] != null)
            {
                // pg must parse as a 16-bit integer, or short.Parse throws.
                page = (short.Parse(Request.QueryString["pg"].ToString()));
            }
            if (inp > 0)
            {
                page = inp;
            }

            if (Request.QueryString["tl"] != null)
            {
                // tl carries a total counted for an earlier page, so the COUNT query can be
                // skipped; 0 means recount.
                totalnum = int.Parse(Request.QueryString["tl"].ToString());
            }

           
            // The left join keeps editions with no matching issue row, but any year, month or
            // issue filter on b columns drops those rows again.
            string strtable = "  e_eachedition as a left join e_eachqi as b  on a.qiid=b.id";
            string strfield = "a.id,a.qiid,a.pageid,a.numberid,a.pagetitle,a.pagemap,a.ismany,a.addtime";
            string strorder = "a.id";
            int inpagesize = 18;
            string strwhere = " 1=1";
            #region 赋值
            int year=0;
            int month = 0;
            int qiid = 0;
            // Month is read only together with a year, matching the WHERE step that ignores month
            // without a year.
            if (Request.QueryString["y"] != null)
            {
                year =FeiShareLibrary.Fun.Toint( Request.QueryString["y"].Trim().ToString());
                if (Request.QueryString["m"] != null)
                {
                    month =FeiShareLibrary.Fun.Toint( Request.QueryString["m"].Trim().ToString());
                }
                  
            }

            if (Request.QueryString["qi"] != null)
            {

                qiid =FeiShareLibrary.Fun.Toint(Request.QueryString["qi"].Trim().ToString());

            }
            string qkeyword = "";
            if (Request.QueryString["q"] != null)
            {

                qkeyword = Request.QueryString["q"].Trim().ToString();
            }
            if (qkeyword != "")
            {
                keyword = FeiShareLibrary.Fun.Urldecode(qkeyword);//搜索关键字
            }
            // Posted fields are read after the query string and override it; a non-empty key
            // resets the count and clears year, month and issue, so a new keyword search starts
            // without date filters.
            if (Request.Form["key"] != null)
            {
                if (Request.Form["key"].ToString() != "")
                {
                    totalnum = 0;
                    year = 0;
                    month = 0;
                    qiid = 0;
                    keyword = FeiShareLibrary.Fun.haorep(Request.Form["key"].ToString());
                }

            }
            //年、月
            if (Request.Form["qi_year"] != null)
            {
                // This runs after the key block, so posting both a keyword and a year keeps both
                // filters; a new year clears month and issue unless qi_month is also posted.
                if (Request.Form["qi_year"].ToString() != "")
                {
                    totalnum = 0;
                    month = 0;
                    qiid = 0;
                    year =int.Parse( Request.Form["qi_year"].ToString());
                    if (Request.Form["qi_month"] != null)
                    {
                        if(Request.Form["qi_month"].ToString() !="")
                        month = int.Parse(Request.Form["qi_month"].ToString());
                    }
                }

            }
            // An issue choice keeps any year and month already set and only forces a recount.
            if (Request.Form["qi_sel"] != null)
            {
                if (Request.Form["qi_sel"].ToString() != "")
                {
                    totalnum = 0;
                    qiid = int.Parse(Request.Form["qi_sel"].ToString());
                }

            }
            //显示下拉框的赋值，按年月期时
            if (year > 0)
            {
                // Pushes the active filters into the date picker so its drop-downs show the
                // current selection.
                Date_Qi1.Year = year;
                if (month > 0)
                {
                    Date_Qi1.Month = month;
                }
            }
            if (qiid > 0)
            {
                Date_Qi1.Qi = qiid;
            }
            if (keyword != null && keyword != "")
            {
                // Single quotes are doubled so a title containing an apostrophe stays inside one
                // N'...' literal.
                strwhere += " and a.pagetitle like  N'%" + keyword.Replace("'", "''") + "%' ";

            }
            if (year > 0)
            {
                strwhere += " and b.nowyear ="+year+" ";

                if (month > 0)
                {
                    strwhere += " and b.nowmonth =" + month + " ";

                }
            }
            if (qiid > 0)
            {
                strwhere += " and b.id =" + qiid + " ";

            }
            #endregion 赋值
            SqlDataReader dr = DB.mfpagedr(strtable, strfield, strorder, inpagesize, page, 1, strwhere, "a.id");


            try
            {
                Repeater1.DataSource = dr;
                Repeater1.DataBind();
            }
            catch
            {
                // A failed bind shows one full-width table row with the no-records message.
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

            // Ceiling division: 40 rows give 40/18 = 2, negated and passed through Abs back to 2,
            // plus 1 for the remainder of 4, so 3 pages; 36 rows give 2, and 0 rows give 0.
            pagecount = Math.Abs(total / inpagesize * -1) + (total % inpagesize == 0 ? 0 : 1);
            string url = "";
            string url2 = "";
            if (year > 0)
            {
                // url uses HTML-escaped separators for the pager markup and url2 raw ones for
                // Fromurl; both carry the same filters in the same order.
                url +="&amp;y=" + year;
                url2 +="&y=" + year;
                if (month > 0)
                {
                    url +="&amp;m=" + month;
                    url2 +="&m=" + month;
                }
            }
            if (qiid > 0)
            {
                url +="&amp;qi=" + qiid;
                url2 +="&qi=" + qiid;
            }

            string keycode;
            if (keyword != "")
            {

                keycode = FeiShareLibrary.Fun.Webcode;
                // The keyword is encoded with the encoding named by Fun.Webcode, which must be a
                // name Encoding.GetEncoding accepts.
                url +="&amp;q=" + HttpUtility.UrlEncode(keyword, Encoding.GetEncoding(keycode));
                url2 +="&q=" + HttpUtility.UrlEncode(keyword, Encoding.GetEncoding(keycode));
            }
            if (url != "")
            {
                // Strips the leading separator: &amp; is five characters and & is one, so
                // &amp;y=2020&amp;m=5 becomes y=2020&amp;m=5.
                url = url.Substring(5, url.Length - 5);
                url2 = url2.Substring(1, url2.Length - 1);
                Fromurl =Server.UrlEncode( FeiShareLibrary.Fun.Webdirectory + FeiShareLibrary.Fun.ManageDirectory + "/Hotmanage.aspx?" + url2 + "");
            }

            Showpage sp = new Showpage();
            Message.Text = sp.morepages("Hotmanage.aspx", pagecount, total, page, inpagesize, url);





        }
        #endregion 数据绑定

        #region 传递参数
        /// <summary>
        /// An empty box shows an alert and steps the browser back; otherwise the typed page goes to
        /// DataToSource, where zero or less falls back to the pg query value.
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

        #region 期内容

        protected string Qiname(int qiid)
        {
            return Mvcbll.E_eachqibll.Eachissuedate(qiid);
        }
        #endregion 期内容


        #region 版内容
        protected string Pagename(int pageid,int ismany)
        {
            return Mvcbll.E_pageclassbll.Classns(pageid, ismany, 0);
        }
        #endregion 版内容

        #region  地图状态
        /// <summary>
        /// A trimmed map shorter than ten characters counts as not added and renders red; anything
        /// longer renders green.
        /// </summary>
        protected string Pagemap_status(string pagemap)
        {
            if (pagemap.Trim().Length < 10)
            {
                return "<span style=\"color:red;\">未添加</span>";

            }
            
                return "<span style=\"color:green;\">已添加</span>";
            

        }
        #endregion




        #region 搜索关键字
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // A search rebinds from page 1, so a narrower filter does not open on a page past its
            // own results.
            DataToSource(1);

        }
        #endregion 搜索关键字


    }
}
