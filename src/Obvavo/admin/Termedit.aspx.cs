/*
 * Edits or deletes one issue record chosen by the id query value. On the first load, Page_Load
 * shows the issue's catalog status link and stores the referring page in a hidden field. It then
 * either deletes the issue when action is del, after the haodel permission check, or fills the
 * form from the e_eachqi row through Showdata. On postback, Edit_Click rebuilds every value from
 * the form the same way the add page does and updates the row by the id kept in id_txt. It then
 * passes the new issue date to the news data, registers the year and month, and sends the browser
 * back to the stored page.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Obvavo.admin
{
    public class Termedit : System.Web.UI.Page
    {
        public int typeid;
        /// <summary>
        /// ispicurl, downpicurl, ispdfurl, downpdf and downpdfurl are filled only by Showdata, so
        /// during a postback they keep their defaults of false and null.
        /// </summary>
        public bool ispicurl;
        public string downpicurl;
        public bool ispdfurl;
        public string downpdf;
        public string downpdfurl;
        public string Upfile = FeiShareLibrary.Fun.Webdirectory + "editors/uploadinc/Upallfiles.aspx?extname=pdf";
        /// <summary>
        /// Id from the query string, set on every load, postbacks included.
        /// </summary>
        public int Qiid;

        protected Literal Literal1;
        protected TextBox startdate_txt;
        protected TextBox enddate_txt;
        protected TextBox totalqi_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected CompareValidator comparevalidator2;
        protected TextBox y_qi_txt;
        protected Obvavo.admin.controls.Yearselect year_txt;
        protected Obvavo.admin.controls.Monthselect month_txt;
        protected Obvavo.admin.controls.Dayselect day_txt;
        protected Literal Literal2;
        protected CheckBox isshow_txt;
        protected TextBox qiname_txt;
        protected Obvavo.admin.controls.Upmappic Upmappic1;
        protected TextBox qilink_txt;
        protected HiddenField downpic_txt;
        protected Obvavo.admin.controls.Upqipdf downpdf_txt;
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected HiddenField fromrefer;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            string webd = FeiShareLibrary.Fun.Webdirectory;
            // Assigned on every request so that, on postback, Edit_Click reads the controls' Map
            // with the directory already set.
            Upmappic1.Webd = webd;
            downpdf_txt.Webd =webd;
            int id = 0;
            // A missing id leaves 0; a non-numeric value makes int.Parse throw FormatException.
            if (Request.QueryString["id"] != null) { id = int.Parse(Request.QueryString["id"].ToString()); }
            Qiid = id;
            if (!IsPostBack)
            {
                Literal1.Text = "期数修改";
                // Catalog status HTML for this id, built by Qiclass.
                Literal2.Text = Qiclass(id);

                string action = ""; if (Request.QueryString["action"] != null) { action = Request.QueryString["action"].ToString(); }
                string fromrefer = "";
                // Captured only on the first load, because on a postback the referrer would be
                // this page itself, and Edit_Click needs the page the admin came from.
                if (Request.UrlReferrer != null)
                {
                    fromrefer = Request.UrlReferrer.ToString();
                }

                this.fromrefer.Value = fromrefer;


                // Deletion runs instead of showing the form; both outcomes end the response, so
                // Showdata is not reached.
                if (action == "del" && id != 0)
                {
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Termmanage.aspx"); 
                    int totalnews = Mvcbll.E_eachqibll.Delqi(id);
                    // A count of 0 is treated as a refused delete, reported as the issue still
                    // having editions or content; any other count is reported as success.
                    if (totalnews == 0)
                    {
                        Response.Write("<script>alert('由于本刊还有版面或者内容数据，刊期没有删除成功！');this.location.href='Termmanage.aspx';</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('刊期删除成功！');this.location.href='Termmanage.aspx';</script>");
                        Response.End();
                    }
                }


                Showdata(id);
            }
        }

        protected void Showdata(int id)
        {
            string strsql = "select startdate,enddate,totalqi,nowyear,nowmonth,nowday,y_qi,issuedate,isshow,qiname,qipic,downpic,ispicurl,downpicurl,downpdf,ispdfurl,downpdfurl,qilink,addtime from e_eachqi where id=" + id.ToString();
            SqlDataReader dr = FeiShareLibrary.DB.DataReader(strsql, null);
            // Only the first row is read; if none matches, for example with id 0, every control
            // keeps its default and id_txt stays empty.
            if (dr.Read())
            {
                // Stores the id in the hidden field, which Edit_Click uses after the postback to
                // choose the row to update.
                id_txt.Value = id.ToString();
                startdate_txt.Text = dr["startdate"].ToString();
                enddate_txt.Text = dr["enddate"].ToString();
                totalqi_txt.Text = dr["totalqi"].ToString();

                y_qi_txt.Text = dr["y_qi"].ToString();
                
                bool isshow = false;
                // A null bit column is shown as unchecked; any other value goes through
                // Convert.ToBoolean.
                if (dr["isshow"] == DBNull.Value) { isshow = false; }
                else
                {
                    isshow = Convert.ToBoolean(dr["isshow"]);
                }
                this.isshow_txt.Checked = isshow;

                year_txt.Year = dr["nowyear"].ToString();
                month_txt.Month = dr["nowmonth"].ToString();
                day_txt.Day = dr["nowday"].ToString();
                qiname_txt.Text = dr["qiname"].ToString();
                Upmappic1.Map = dr["qipic"].ToString();
                // The stored picture path is kept in a hidden field so that option 0 in Edit_Click
                // can write it back unchanged.
                this.downpic_txt.Value = dr["downpic"].ToString();
                ispicurl = false;
                if (dr["ispicurl"] == DBNull.Value) { ispicurl = false; }
                else { ispicurl = Convert.ToBoolean(dr["ispicurl"]); }
                downpicurl = dr["downpicurl"].ToString();

                downpdf = dr["downpdf"].ToString();
                // Preloading the PDF control makes its Map the stored file, which option 0 saves
                // again if no new file is uploaded.
                downpdf_txt.Map = downpdf;
                ispdfurl = false;
                if (dr["ispdfurl"] == DBNull.Value) { ispdfurl = false; }
                else { ispdfurl = Convert.ToBoolean(dr["ispdfurl"]); }
                downpdfurl = dr["downpdfurl"].ToString();
                qilink_txt.Text = dr["qilink"].ToString();
            }
            // Closed and disposed explicitly because the reader is not wrapped in a using block.
            dr.Close();
            dr.Dispose();
        }

        /// <summary>
        /// Casts the base master page to Admin; under a master page of another type, reading this
        /// throws InvalidCastException.
        /// </summary>
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            // Permission check with the haoedit code before any form value is read.
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit");
            string startdate = ""; if (startdate_txt.Text.Trim() != "") { startdate = startdate_txt.Text; }
            string enddate = ""; if (enddate_txt.Text.Trim() != "") { enddate = enddate_txt.Text; }
            // The row id comes from the hidden field filled by Showdata, not from the query
            // string.
            int id = 0; id = FeiShareLibrary.Fun.Toint(this.id_txt.Value);
            int totalqi = 0; if (totalqi_txt.Text.Trim() != "") { totalqi = FeiShareLibrary.Fun.Toint(totalqi_txt.Text); }
            int nowyear = FeiShareLibrary.Fun.Toint(year_txt.Year);
            int nowmonth = FeiShareLibrary.Fun.Toint(month_txt.Month);
            int nowday = FeiShareLibrary.Fun.Toint(day_txt.Day);
            int y_qi = 0; if (y_qi_txt.Text.Trim() != "") { y_qi = FeiShareLibrary.Fun.Toint(y_qi_txt.Text); }

            // Same defaults as the add page: a month or day of 0 becomes 1.
            if (nowday == 0) { nowday = 1; }
            if (nowmonth == 0) { nowmonth = 1; }

            string qiname = qiname_txt.Text;
            // For example, month 4 with day 31 fails because April has 30 days, and the browser
            // goes back to the form.
            if (nowday > DateTime.DaysInMonth(nowyear, nowmonth)) { Response.Write("<script>alert('" + nowmonth + "月没有" + nowday + "日！');window.history.go(-1);</script>"); Response.End(); }
            DateTime issuedate = Convert.ToDateTime(nowyear.ToString() + "-" + nowmonth.ToString() + "-" + nowday.ToString());
            int isshow = 0; if (this.isshow_txt.Checked == true) { isshow = 1; }

            string qipic = Upmappic1.Map;
            // Unlike the add page, option 0 keeps the picture loaded by Showdata, so saving
            // without changes keeps it; option 1 with an empty downpic_txt2 clears it.
            string dpic = downpic_txt.Value;

            string downpic = "";
            int ispicurl = 0;
            string downpicurl = "";

            //得到选择本地还是选择网络地址还是选择fighter的    0本地 1远程 2fighter
            int qradio = 0;
            if (Request.Form["downpic"] != null)
            {
                qradio = FeiShareLibrary.Fun.Toint(Request.Form["downpic"].ToString());
            }
            // Option 2 sets ispicurl to 1 and takes downpicurl_txt, leaving downpic empty.
            switch (qradio)
            {
                case 0:
                    downpic = dpic;
                    break;
                case 1:
                    if (Request.Form["downpic_txt2"].ToString() != "")
                        downpic = Request.Form["downpic_txt2"].ToString();
                    break;
                case 2:
                    ispicurl = 1;
                    downpicurl = Request.Form["downpicurl_txt"].ToString();
                    break;
                default:
                    downpic = dpic;
                    break;
            }

            string pdf="";
            string usepdf = "";
            int ispdfurl = 0;
            string downpdfurl = "";

            //得到选择本地还是选择网络地址还是选择fighter的    0本地 1远程 2fighter
            int qradio2 = 0;
            if (Request.Form["downpdf"] != null)
            {
                qradio2 = FeiShareLibrary.Fun.Toint(Request.Form["downpdf"].ToString());
            }
            // 0 and unknown values use the upload control's Map, preloaded with the stored file; 1
            // takes downpdf_txt2 if it is non-empty; 2 sets ispdfurl and takes downpdfurl_txt.
            switch (qradio2)
            {
                case 0:
                    pdf = downpdf_txt.Map;
                    usepdf = pdf;
                    break;
                case 1:
                    if (Request.Form["downpdf_txt2"].ToString() != "")
                        usepdf = Request.Form["downpdf_txt2"].ToString();
                    break;
                case 2:
                    ispdfurl = 1;
                    downpdfurl = Request.Form["downpdfurl_txt"].ToString();
                    break;
                default:
                    pdf = downpdf_txt.Map;
                    usepdf = pdf;
                    break;
            }
            string qilink = this.qilink_txt.Text;

            // Same argument order as the add page's Insert, with the row id last.
            Mvcbll.E_eachqibll.Update(startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, usepdf, ispdfurl, downpdfurl, qilink, id);
            
            //修改新闻表总揽的发行日期
            Mvcbll.E_newsbll.UpdateIssuedate(issuedate, id);
            //加入年表格与月表
            Mvcbll.E_allyearbll ally = new Mvcbll.E_allyearbll();
            // Registers the year and month again, since the edit may have moved the issue to
            // another year or month.
            ally.Insert(nowyear);
            Mvcbll.E_allmonthbll allm = new Mvcbll.E_allmonthbll();
            allm.Insert(nowyear, nowmonth);

            string fromrefer ="";
            fromrefer = this.fromrefer.Value;
            // Falls back to the management list when no referrer was recorded, for example when
            // the page was opened directly.
            if (fromrefer == "") { fromrefer = "Termmanage.aspx"; }
            // JavaScriptStringEncode escapes quotes and backslashes so the URL stays inside the
            // script's string literal.
            Response.Write("<script>alert('刊期修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(fromrefer) + "';</script>");
        }

        /// <summary>
        /// Returns the same web directory that is given to the upload controls.
        /// </summary>
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }

        /// <summary>
        /// 显示期管理
        /// </summary>
        protected string Qiclass(object id)
        {
            string str = "";
            bool isflag = false;
            // Takes any object, turns it into text, and converts it with Toint before the catalog
            // lookup.
            isflag = Mvcbll.E_qiclassbll.Isqiclass(FeiShareLibrary.Fun.Toint(id.ToString()));
            // With a catalog present, the result is a green link to Qiclassmanage.aspx; otherwise
            // it is a red marker plus a link to Qiclassadd.aspx with parentid=0; both pass the
            // issue id as qi.
            if (isflag)
            {
                str = "<a href=\"Qiclassmanage.aspx?qi="+id+"\" style=\"color:green\">进入管理</a>";
            }
            else
            {
                // &amp; is the HTML-encoded ampersand between the two query values.
                str = "<span style=\"color:red\">未添加目录</span> <a href=\"Qiclassadd.aspx?parentid=0&amp;qi="+id+"\">添加</a>";
            }
            return str;
        }

    }
}
