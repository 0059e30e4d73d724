/*
 * Builds and saves a new issue record from an admin form. Page_Load gives both upload controls the
 * web directory on every request and, on the first load only, proposes the next total issue
 * number. Add_Click then checks the haoadd permission and a version limit, rejects a total number
 * that already exists, normalises the date parts, picks picture and PDF sources from the posted
 * radio values, and hands everything to Mvcbll.E_eachqibll.Insert. After the insert it registers
 * the year and month, clears the session's qiid and editionid and reloads a blank form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Obvavo.admin
{
    public class Termadd : System.Web.UI.Page
    {
        /// <summary>
        /// Set on every load from the site settings.
        /// </summary>
        public int typeid;
        /// <summary>
        /// Upload page URL built from the web directory, with extname=pdf in its query.
        /// </summary>
        public string Upfile = FeiShareLibrary.Fun.Webdirectory + "editors/uploadinc/Upallfiles.aspx?extname=pdf";

        protected Literal Literal1;
        protected TextBox startdate_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox enddate_txt;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox totalqi_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected CompareValidator comparevalidator2;
        protected TextBox y_qi_txt;
        protected Obvavo.admin.controls.Yearselect year_txt;
        protected Obvavo.admin.controls.Monthselect month_txt;
        protected Obvavo.admin.controls.Dayselect day_txt;
        protected CheckBox isshow_txt;
        protected TextBox qiname_txt;
        protected Obvavo.admin.controls.Upmappic Upmappic1;
        protected TextBox qilink_txt;
        protected Obvavo.admin.controls.Upqipdf downpdf_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// Casts the base master page to Admin; under a master page of another type, reading this
        /// throws InvalidCastException.
        /// </summary>
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Reset on every request, including postbacks, so the form carries id 0 for a new
            // record.
            this.id_txt.Value = "0";
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            Response.Cache.SetOmitVaryStar(true);
            string webd = FeiShareLibrary.Fun.Webdirectory;
            // Set before the IsPostBack check so the upload controls also have the directory on
            // postbacks, when Add_Click reads their Map values.
            Upmappic1.Webd = webd;
            downpdf_txt.Webd = webd;
            if (!IsPostBack)
            {
                Literal1.Text = "期数添加";

                int maxqi = Mvcbll.E_eachqibll.Totalqi;
                // Suggests the next number: if Totalqi returns 12 the box shows 13; the admin may
                // overwrite it, and Add_Click rechecks for duplicates.
                totalqi_txt.Text = (maxqi + 1).ToString();

            }
        }

        protected void Add_Click(object sender, EventArgs e)
        {
             /*检测版本和权限
            /// 检测是否有删加权限
              权限代码:haodel 删除 haoadd 添加 haoedit 修改
            */
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd");

            //检测版本
            string strver = Mvcbll.VersionLimit.ForYearFinish();

            // A returned message longer than five characters stops the add and becomes the whole
            // response; an empty or short string lets it continue.
            if (strver.Length > 5) { Response.Write(strver); Response.End(); }

            string startdate = ""; if (startdate_txt.Text.Trim() != "") { startdate = startdate_txt.Text; }
            string enddate = ""; if (enddate_txt.Text.Trim() != "") { enddate = enddate_txt.Text; }
            // Blank fields fall back to empty strings or 0 instead of going through Toint.
            int totalqi = 0; if (totalqi_txt.Text.Trim() != "") { totalqi = FeiShareLibrary.Fun.Toint(totalqi_txt.Text); }
            //检测期数是否添加过
            if (Mvcbll.E_eachqibll.IsQiTotalqi(totalqi))
            {
                // The alert reloads a fresh Termadd.aspx, so entered values are lost; Response.End
                // keeps the insert below from running.
                Response.Write("<script>alert('第" + totalqi + "期已经添加，请不要重复添加刊期！');this.location.href='Termadd.aspx';</script>");
                Response.End();
            }
            int nowyear = FeiShareLibrary.Fun.Toint(year_txt.Year);
            int nowmonth = FeiShareLibrary.Fun.Toint(month_txt.Month);
            int nowday = FeiShareLibrary.Fun.Toint(day_txt.Day);
            int y_qi = 0; if (y_qi_txt.Text.Trim() != "") { y_qi = FeiShareLibrary.Fun.Toint(y_qi_txt.Text); }

            // Selectors left at 0 default to the first day or month: year 2024, month 0, day 0
            // gives 2024-01-01.
            if (nowday == 0) { nowday = 1; }
            if (nowmonth == 0) { nowmonth = 1; }

            string qiname = qiname_txt.Text;
            
            // Rejects impossible days before the DateTime conversion: month 2, day 30 exceeds
            // DaysInMonth(2023, 2) = 28, so the browser goes back to the filled form.
            if (nowday > DateTime.DaysInMonth(nowyear, nowmonth)) { Response.Write("<script>alert('" + nowmonth + "月没有" + nowday + "日！');window.history.go(-1);</script>"); Response.End(); }
            // Built as a year-month-day string such as 2023-3-5, which Convert.ToDateTime parses
            // with the current culture.
            DateTime issuedate = Convert.ToDateTime(nowyear.ToString() + "-" + nowmonth.ToString() + "-" + nowday.ToString());
            int isshow = 0; if (this.isshow_txt.Checked == true) { isshow = 1; }

            string qipic = Upmappic1.Map;
            // This form has no stored local picture, so option 0 and unknown options save an empty
            // downpic.
            string dpic = "";

            string downpic = "";
            int ispicurl = 0;
            string downpicurl = "";

            //得到选择本地还是选择网络地址还是选择fighter的    0本地 1远程 2fighter
            int qradio = 0;
            if (Request.Form["downpic"] != null)
            {
                qradio = FeiShareLibrary.Fun.Toint(Request.Form["downpic"].ToString());
            }
            // 0 keeps the local value, 1 takes the posted downpic_txt2 text only when it is
            // non-empty, and 2 sets ispicurl and stores the posted downpicurl_txt; fields the
            // chosen option does not use stay empty or 0.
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
            // Same three-way choice for the PDF: 0 and unknown values use the file uploaded
            // through downpdf_txt, 1 the posted downpdf_txt2 text, and 2 the flag plus the posted
            // downpdfurl_txt; pdf itself is only an intermediate.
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
            // Argument order must match Insert's parameter list; Termedit's Update passes the same
            // values in the same order with the id appended.
            Mvcbll.E_eachqibll.Insert(startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, usepdf, ispdfurl, downpdfurl, qilink);
            //加入年表格与月表
            Mvcbll.E_allyearbll ally = new Mvcbll.E_allyearbll();
            // Registers the issue's year and month in their own tables after each add.
            ally.Insert(nowyear);
            Mvcbll.E_allmonthbll allm = new Mvcbll.E_allmonthbll();
            allm.Insert(nowyear, nowmonth);

            //将期ID和版面ID均清空
            Session["qiid"] = null;
            // Drops any issue and edition previously selected in the session.
            Session["editionid"] = null;
            Response.Write("<script>alert('刊期添加成功！');this.location.href='Termadd.aspx';</script>");
        }

        /// <summary>
        /// Returns the same web directory that is given to the upload controls.
        /// </summary>
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }
    }
}
