/*
 * Lists admin log entries 32 to a page. DataToSource reads the page number, total and log type
 * from the query string, fills Repeater1 from Mvc_logbll.Pagelist and writes the pager into
 * Message. The first GET request loads the page named in the query string, the jump button loads
 * the typed page number and the search button reloads page one. Con and Msg are row helpers for
 * the markup: Con cuts a log text to its first sentence and adds a detail link, and Msg picks the
 * tip or the user name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.Collections.Generic;
using Mvcbll;
using Mvcmode;
using FeiShareLibrary;
using Mvccom;
namespace Obvavo.admin
{
    /*====类说明========
    * 类名： Logmanage
    * 功能： 日志管理
    * 修改日期：2013-04-26
    *================*/
    public partial class Logmanage : System.Web.UI.Page
    {

        public Admin Master
        {
            // Casts the page's master to Admin, so a master page of any other type throws
            // InvalidCastException when this is read.
            get { return (Admin)base.Master; }
        }
        public string keyword = "";
        public string pagemsg = "";
        public string Logtype = "";
        public int total;
        #region 初始化,绑定及各方法事件
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Hooks the jump button to the client-side val_num check on the page-number box;
                // returning its result lets a false value cancel the postback.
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
            if (Request.QueryString["pg"] != null)
            {
                // Parsed as short, so a pg value that is not a number or is above 32767 throws.
                pgap = short.Parse(Request.QueryString["pg"].ToString());
            }
            // A positive page from a button handler wins over the query string; 0 keeps the
            // query-string page.
            if (inp > 0)
            {
                pgap = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                // The total goes to Pagelist by ref, and whatever it holds afterwards drives the
                // page count and pager.
                this.total = int.Parse(Request.QueryString["tl"].ToString());
            }
            string logtype = "1";           
            if (Request.QueryString["logtype"] != null)
            {
                // Defaults to "1" when absent; a supplied value passes through Fun.haorep before
                // it reaches Pagelist and the pager link.
                logtype = Fun.haorep(Request.QueryString["logtype"].ToString());
            }
            this.Logtype = logtype;





            int pgSize = 32;


            List<Mvc_log> li = new List<Mvc_log>();


            string getfile = "Logmanage.aspx";

            // Fills li, total and pagemsg by reference for the requested page and log type.
            Mvc_logbll.Pagelist(pgap, getfile, logtype, ref li, ref this.total, ref pagemsg);

  




            //绑定        
            try
            {
                this.Repeater1.DataSource = li;
                this.Repeater1.DataBind();

            }
            catch
            {
                // If binding throws, a single full-width table row with a no-records message is
                // written into noms instead.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }



            int pagecount = 0;

            // Ceiling division: total/pgSize is integer division, the *-1 and Math.Abs cancel out,
            // and one page is added for any remainder. A total of 70 gives 70/32 = 2, plus 1 for
            // the remainder 6, so 3 pages.
            pagecount = Math.Abs(this.total / pgSize * -1) + ((this.total % pgSize == 0) ? 0 : 1);//求总页数

            //获取更多参数供分页获取             
            string reurl = "";

            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                reurl = reurl + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }

            if (logtype != "")
            {

                reurl = reurl + "&amp;logtype=" + logtype;

            }

            if (reurl != "")
            {
                // Each part was added with a leading "&amp;" (5 characters), and this drops the
                // first one, so "&amp;logtype=1" becomes "logtype=1".
                reurl = reurl.Substring(5, reurl.Length - 5);
            }


            Showpage sp = new Showpage();
            // Builds the pager HTML for Logmanage.aspx from the page count, total, current page,
            // page size and extra query.
            this.Message.Text = sp.morepages("Logmanage.aspx", pagecount, this.total, pgap, pgSize, reurl);
        }
        #endregion

        #region 分页页码
        protected void Submithao_Click(object sender, EventArgs e)
        {
            // Adds the val_num client check to the jump button again while handling the postback.
            this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");


            string getpg = "";
            getpg = this.gopage.Text.ToString();
            // An empty box writes an alert and sends the browser back one history step. Any other
            // text goes through Fun.Toint, and a result of 0 or less makes DataToSource fall back
            // to the pg query value.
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
        #region 左截取加...
        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        #endregion
        #region 处理内容
        /// <summary>
        /// 处理附加内容
        /// </summary>
        /// <param name="log"></param>
        /// <param name="logid"></param>
        /// <returns></returns>
        protected string Con(object log, object logid)
        {
            string re = "";
            // Splits on the full-width Chinese full stop. With two or more pieces, only the text
            // before the first stop is shown, so "A。B" renders as "A" plus the link.
            string[] pp = log.ToString().Split('。');
            string page = "";
            // Link that calls the page script show() with the row's log id.
            page = " <a href=\"javascript:void(0);\" class=\"showfapiao\" onclick=\"show(" + logid.ToString() + ");\"><strong>详细</strong></a>";
            if (pp.Length > 1)
            {
                re = log.ToString().Split('。')[0] + " " + page;
            }
            else
            {
                re = log.ToString() + " " + page;
            }
            return re;
        }
        /// <summary>
        /// 附加内容提示
        /// </summary>
        /// <param name="username"></param>
        /// <param name="tip"></param>
        /// <returns></returns>
        protected string Msg(object username, object tip)
        {
            string re = "";
            // Returns the tip when it is non-empty and the user name otherwise. Both arguments
            // need to be non-null because ToString is called on them.
            if (tip.ToString() != "")
            {
                re = tip.ToString();
            }
            else
            {
                re = username.ToString();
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
            // Reloads the list from page one.
            this.DataToSource(1);
        }

        #endregion 按钮事件

    }
}
