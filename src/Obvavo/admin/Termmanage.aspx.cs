/*
 * Lists issue records from e_eachqi in pages of 31, with year and month filters, a sort order and
 * a page jump box. DataToSource reads the page, cached total, order and direction from the query
 * string and the filters from the posted form. It binds one page from DB.bigpagedr to Repeater1,
 * counts rows unless tl supplies the total, and renders pager links. Page_Load calls it on first
 * load; the search and jump buttons call it with page 1 or the typed page. State, Cndate, Qiclass
 * and leftmore format each repeater row.
 */
using Obvavo.admin.controls;
using Mvcbll;
using Mvccom;
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using System.Data.SqlClient;

namespace Obvavo.admin
{
    public partial class Termmanage : System.Web.UI.Page
    {

        /// <summary>
        /// typeid is refreshed from the site settings on every load.
        /// </summary>
        public  int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {
                // The jump button runs val_num on the page box before posting back.
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
        }

        private void DataToSource(int inp)
        {
            int pg = 1;
            string qi = "";
            int tl = 0;
            if (Request.QueryString["pg"] != null)
            {
                // short.Parse caps the page at 32767 and throws on non-numeric input. A positive
                // inp from a button then overrides it.
                pg = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
                pg = inp;
            if (Request.QueryString["tl"] != null)
                tl = int.Parse(Request.QueryString["tl"].ToString());
            int year = 0;
            int month = 0;
            // Missing or empty form fields mean no year or month filter.
            if (Request.Form["qi_year"]!=null && Request.Form["qi_year"]!="")
                year =int.Parse(Request.Form["qi_year"].ToString());
            if (Request.Form["qi_month"]!=null && Request.Form["qi_month"]!="")
                month =int.Parse(Request.Form["qi_month"].ToString());

            string bynameid = "totalqi";
            string bynameshow = "qi";
            // The display order defaults to "qi", or to "date" when Isdatesort is 1, and a query
            // "order" overrides both. Only "id", "qi" and "date" change the column; any other
            // value keeps totalqi.
            if (Mvcbll.E_settingbll.Sitesetting.Isdatesort==1) {
                bynameshow="date";
            }
            if (Request.QueryString["order"] != null)
                bynameshow = Request.QueryString["order"].ToString();

            // Descending (1) is the default; only sort=up gives ascending (0).
            int sort = 1;
            string sorto = "down";
            if (Request.QueryString["sort"] != null)
                sorto = Request.QueryString["sort"].ToString();

            if (sorto == "up")
                sort = 0;

            switch (bynameshow)
            {
                case "id":
                    bynameid = "id";
                    break;
                case "qi":
                    bynameid = "totalqi";
                    break;
                case "date":
                    bynameid = "issuedate";
                    break;
            }

            string tbname = " e_eachqi";


            string tbfield = "id,totalqi,nowyear,nowmonth,nowday,y_qi,isshow,issuedate,qiname,addtime";
            int pagesize = 31;
            string tbwhere = " 1=1 ";
            if (qi != null && qi != "")
            { tbwhere += " and totalqi =" + qi + " "; }
            if (year > 0)
            { tbwhere += " and nowyear =" + year + " "; }
            if (month > 0)
            { tbwhere += " and nowmonth =" + month + " "; }

            SqlDataReader dr = DB.bigpagedr(tbname, tbfield, bynameid, pagesize, pg, sort, tbwhere);

            try
            {
                // If binding fails, the "no records" row is shown in noms instead.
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
            // A nonzero tl from the query is used as the total without counting; otherwise the
            // rows are counted with the same where clause as the page query.
            if (tl != 0)
            {
                total = int.Parse(tl.ToString());
            }
            else
            {
                string cmdtxt = "";
                cmdtxt += "select count(" + bynameid + ") from " + tbname + " where " + tbwhere;
                total = DB.ExecuteScalar(cmdtxt, null);
            }
            // This is a ceiling division: for a non-negative total, Math.Abs(-(total/31)) is
            // total/31, and one page is added when a remainder exists. With 70 rows, 70/31=2 and
            // 70%31=8, giving 3 pages; with 62 rows, 2 pages.
            pagecount = Math.Abs(total / pagesize * -1) + (total % pagesize == 0 ? 0 : 1);
            string parms = "";
            // Only a non-default order or sort is carried into the pager links, already
            // &amp;-escaped for HTML.
            if (bynameshow != "qi")
            { parms += "&amp;order=" + bynameshow; }
            if (sorto != "down")
            { parms += "&amp;sort=" + sorto; }

            Mvccom.Showpage show = new Mvccom.Showpage();
            Message.Text = show.morepages("Termmanage.aspx", pagecount, total, pg, pagesize, parms);
        }
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string goto_p = "";
            goto_p = gopage.Text.ToString();
            // An empty box shows an alert and goes back. Otherwise Fun.Toint converts the text,
            // and the result only overrides the query page when it is greater than 0.
            if (goto_p.Length > 0)
            {
                int pg = Fun.Toint(goto_p);

                DataToSource(pg);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }


        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        /// <summary>
        /// Null or false shows red "不显示", true shows green "显示". Convert.ToBoolean throws on values
        /// it cannot convert, such as the string "yes".
        /// </summary>
        protected string State(object isshow)
        {
            string show = "";
            bool isshow1 = false;
            if (isshow == null)
                isshow1 = false;
            else
                isshow1 = Convert.ToBoolean(isshow);
            if (isshow1)
            {
                show = "<span style=\"color:green\">显示</span>";
            }
            else
            {
                show = "<span style=\"color:red\">不显示</span>";
            }
            return show;
        }
        protected string Cndate(object datetime)
        {
            string t = "";
            t = Mvccom.Datetimeshow.Dateshow(Fun.Totime(datetime.ToString()), 5);
            return t;
        }
        /// <summary>
        /// Issues with a catalogue get manage and copy links; issues without one get an add link
        /// with parentid 0.
        /// </summary>
        protected string Qiclass(object id)
        {
            string show = "";
            bool isqi = false;
            isqi = E_qiclassbll.Isqiclass(Fun.Toint(id.ToString()));
            if (isqi)
            {
                show = "<a href=\"Qiclassmanage.aspx?qi=" + id + "\" style=\"color:green\">目录管理</a> <a  href=\"javascript:Win_open('Copyqiclass.aspx?qi=" + id + "');\"><span>复制</span></a>";
            }
            else
            {
                show = "<span style=\"color:red\">未添加目录</span> <a href=\"Qiclassadd.aspx?parentid=0&amp;qi=" + id + "\">添加</a>";
            }
            return show;
        }

        /// <summary>
        /// Searching restarts at page 1 using the posted year and month filters.
        /// </summary>
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(1);
        }
    }
}
