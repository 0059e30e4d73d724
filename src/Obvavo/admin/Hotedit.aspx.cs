/*
 * Admin page for editing the hotspot map drawn over a page edition's image. On first load it works
 * out where to return after saving and reads the edition row. It then puts into the editor either
 * a fresh img tag or the stored map with its image source rewritten. On save, Edit_Click
 * normalises link hrefs and tags each article link with an "area_list_" id taken from its URL. It
 * also adds a name attribute to the map element, stores the result and redirects back. The return
 * URL travels between the two steps in the fromrefer hidden field.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.IO;
using System.Data.SqlClient;
using Mvccom;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin {
    public class Hotedit : System.Web.UI.Page {
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.Literal pagetitle_txt;
        protected System.Web.UI.WebControls.Literal editionname_txt;
        protected System.Web.UI.WebControls.Literal numberid_txt;
        protected tinyMCE_imgmap content_txt;
        protected System.Web.UI.WebControls.HiddenField action_txt;
        protected System.Web.UI.WebControls.HiddenField id_txt;
        protected System.Web.UI.WebControls.HiddenField fromrefer;
        protected System.Web.UI.WebControls.Button Add;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        public int typeid;
        /// <summary>
        /// Typed access to the master page; the cast throws if the page runs under a different
        /// master type.
        /// </summary>
        public Admin Master {
            get {
                return ((Admin)base.Master);
            }
        }
        protected void Page_Load(object sender, EventArgs e) {
            // Version limit check runs before anything else on every request, postbacks included.
            VersionLimit.FreeLimit("Editionmanage.aspx", "", "84");
            Webd();
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            // Editor size is set on every load, so it also holds after postbacks.
            content_txt.Width = Unit.Percentage(85);
            content_txt.Heightpx = "652";


            if (!IsPostBack) {
                // checkform runs in the browser first; returning false cancels the postback.
                Add.Attributes.Add("onclick", "return checkform();");

                Literal1.Text = "热点编辑";
                string action = "";

                if (Request.QueryString["action"] != null) {
                    action = Request.QueryString["action"].ToString();
                }
                //来源方式控制返回
                string fromurl = "Hotmanage.aspx";
                if (Request.UrlReferrer != null) {
                    fromurl = Request.UrlReferrer.ToString();
                }
                if (Request.QueryString["fromurl"] != null && Request.QueryString["fromurl"].Trim() != "" && Fun.Islocalurl(Request.QueryString["fromurl"].Trim())) {
                    fromurl = Request.QueryString["fromurl"].Trim();
                }
                fromrefer.Value = fromurl;
                
                
                int id = 0;
                if (Request.QueryString["id"] != null) {
                    // int.Parse throws on a non-numeric id; with no id the row lookup uses 0.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                Showdata(id);
            }
        }
        //显示数据
        protected void Showdata(int id) {
            string sqlRead = "select qiid,pageid,numberid,pagetitle,pagepic,pagemap,ismany from E_eachedition where id=" + id.ToString();

            SqlDataReader dr = DB.DataReader(sqlRead);
            int qiid = 0, pageid = 0;
            string pagepic, pagemap;
            bool pagepicexist = false;
            pagepic = "";
            pagemap = "";
            string pagetitle = "";
            int ismany = 0;
            // When no row matches, qiid, pageid and ismany stay 0 and pagepic and pagemap stay
            // empty.
            if (dr.Read()) {
                id_txt.Value = id.ToString();
                qiid = Fun.Toint(dr["qiid"].ToString());

                pageid = Fun.Toint(dr["pageid"].ToString());

                numberid_txt.Text = dr["numberid"].ToString();

                pagetitle = dr["pagetitle"].ToString();
                pagetitle_txt.Text = pagetitle;

                // Prefixing the web directory makes the value a site path that Server.MapPath can
                // resolve below.
                pagepic = Fun.Webdirectory + dr["pagepic"].ToString();
                pagemap = dr["pagemap"].ToString();
                ismany = Fun.Toint(dr["ismany"].ToString());
            }

            // The reader is closed before Qiname and Classns make their own database calls.
            dr.Close();
            dr.Dispose();
            editionname_txt.Text = Qiname(qiid) + "-" + Mvcbll.E_pageclassbll.Classns(pageid, ismany, 3);

            if (File.Exists(Server.MapPath(pagepic)))
                pagepicexist = true;
            if (pagepicexist) {
                // The edition id is appended as a query value, e.g. "<pic>?editionid=5".
                pagepic = pagepic + "?editionid=" + id.ToString();
                // A stored map shorter than 36 characters is treated as empty and replaced with a
                // plain img tag. A longer one keeps its areas and only has the src of the
                // "editionimg" tag rewritten.
                if (pagemap.Length < 36) {
                    pagemap = "<img id=\"editionimg\" src=\"" + pagepic + "\" border=\"0\" alt=\"" + Mvcbll.E_settingbll.Sitesetting.Sitename + pagetitle + "\" />";
                }
                else {
                    Regex reg = new Regex("id=\"editionimg\" src=\"(.*?)\"", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    pagemap = reg.Replace(pagemap, "id=\"editionimg\" src=\"" + pagepic + "\"");
                }
            }
            else {
                // Without the image file, the admin is sent to the edition editor for this id to
                // upload it first.
                Fun.Outscript("alert('请先上传版面图片');this.location.href='Editionedit.aspx?id=" + id.ToString() + "';");
            }
            content_txt.Text = pagemap;

        }
        protected void Edit_Click(object sender, EventArgs e) {
            // The "haoadd" permission is verified before anything is read or saved.
            Mvc_adminjbbll.Verifi("haoadd");
            int id = 0;
            id = Fun.Toint(id_txt.Value);
            string pagemap = "";
            pagemap = content_txt.Text;

            Regex re = new Regex("href=\"(.*?)\"", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // Strips an id that directly follows an href so that ids added by an earlier save are
            // not doubled when re-added below.
            Regex r = new Regex("href=\"(.*?)\" id=\"(.*?)\"", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            pagemap = r.Replace(pagemap, "href=\"$1\"");

            // Links pointing at the manage directory root, with or without "#", become "#".
            pagemap = Regex.Replace(pagemap, "href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\"", "href=\"#\"", RegexOptions.IgnoreCase);
            pagemap = Regex.Replace(pagemap, "href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/#\"", "href=\"#\"", RegexOptions.IgnoreCase);

            // Matches come from pagemap as it stood before the loop, while each Replace edits the
            // current string.
            Match m = re.Match(pagemap);
            string porder = "";
            string pid = "";
            string reval = "";
            string rev = "";



            string[] temArr;
            string[] temad;
            while (m.Success) {
                porder = m.Groups[1].ToString().Trim();
                // Example: href "/x/content/a/b/123456_1.htm" splits on "content" into "/x/" and
                // "/a/b/123456_1.htm". Splitting the second part on '/' gives four parts, and the
                // first six characters of the fourth, "123456", give id "area_list_123456".
                temArr = Regex.Split(porder, "content", RegexOptions.IgnoreCase);
                if (temArr.Length > 1) {
                    reval = temArr[1];
                    temad = reval.Split('/');
                    if (temad.Length > 3) {
                        // Substring(0, 6) needs a fourth segment of at least six characters; a
                        // shorter one throws.
                        reval = Fun.Toint(temad[3].Substring(0, 6)).ToString();
                        pid = " id=\"area_list_" + reval + "\"";
                        rev = "href=\"" + porder + "\"";
                        pagemap = pagemap.Replace(rev, (rev + pid));
                    }
                }
                m = m.NextMatch();
            }

            Regex rr = new Regex("<map id=\"usemap\">", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // Adds name="usemap" next to the id so the map element carries both attributes.
            pagemap = rr.Replace(pagemap, "<map id=\"usemap\" name=\"usemap\">");
            E_eacheditionbll.Update_pagemap(pagemap, id);

            string tempstr = "";
            tempstr = fromrefer.Value;
            // An empty return field falls back to the hotspot list.
            if (tempstr == "") {
                tempstr = "Hotmanage.aspx";
            }
            // JavaScriptStringEncode escapes the URL so it cannot break out of the quoted script
            // string.
            Response.Write("<script>alert('版面热点修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(tempstr) + "';</script>");
        }

        protected string Webd() {
            return Fun.Webdirectory;
        }
        protected string Qiname(int qiid) {
            // Turns an issue id into its issue date string for the edition label.
            return E_eachqibll.Eachissuedate(qiid);
        }
    }
}
