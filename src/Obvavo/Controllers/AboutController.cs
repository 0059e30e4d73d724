/*
 * Renders content pages stored in mvc_corp and accepts reader submissions from the contribution
 * page. Index and Contribute each load one mvc_corp row: Index by the enname argument, Contribute
 * by the fixed key "contribute". Both then fill ViewData with the page body, left menu, date line,
 * top and footer menus, company info, links and SEO fields, choosing several pieces by the current
 * skin name. The left menu comes from the recursive Menushow, which appends HTML to the shared hb
 * builder that each action reads right after calling it. Tougaosave checks a session captcha, and
 * a login for the "dali" skin, before inserting the submitted article and writing a plain-text
 * status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Data;
using Mvccom;
using System.Text.RegularExpressions;
using System.Text;
using Mvcbll;
using Mvcmode;
using MvcViewEngine;
using FeiShareLibrary;
namespace Obvavo.Controllers
{
    public class AboutController : ApplicationController
    {
        /// <summary>
        /// Collects the HTML written by Menushow across all its recursive calls; nothing in this
        /// class clears it, so an action reads everything appended on this controller instance so
        /// far.
        /// </summary>
        public StringBuilder hb = new StringBuilder();
        /// <summary>
        /// Output is cached for 1200 seconds (20 minutes), one copy per value of the custom
        /// "skincache" key; VaryByParam none means query-string and form values do not split the
        /// cache.
        /// </summary>
        [LoginFilter(Order = 1)]
        [OutputCache(Duration = 1200, VaryByParam = "none", VaryByCustom = "skincache")]
        public ActionResult Index(string enname)
        {
            // Stops ASP.NET from sending a "Vary: *" header, which would otherwise keep proxies
            // and browsers from reusing the cached page.
            Response.Cache.SetOmitVaryStar(true);
            // The skin name drives every switch below; skins not named in a switch take its
            // default branch.
            string selectskin = HttpContext.GetSelectSkinName();
            #region 专用皮肤登录判断
            // Only the "dali" skin exposes login state to the view: userlogin is 1 when Usercheck
            // succeeds and 0 otherwise, and unlike Contribute a visitor who is not logged in still
            // sees the page.
            switch (selectskin)
            {
                case "dali":
                    Checklogin chklogin = new Checklogin();
                    bool chklog = chklogin.Usercheck();
                    int userlogin = 0;
                    if (chklog)
                    {
                        userlogin = 1;
                    }
                    ViewData["userlogin"] = userlogin;
                    break;
                default:
                    break;
            }
            #endregion
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            int classid = 0;
            string classname = "";
            string classkey = "";
            string classdes = "";
            string content = "";
            // Parameterised lookup by the English key; if no row matches, classid stays 0 and the
            // name, keywords, description and content stay empty strings, so the page renders with
            // blank text.
            string sql = "SELECT id,classname,classkey,classdes,[content] FROM mvc_corp WHERE classen = @classen ";

            SqlParameter[] parameters = {
					new SqlParameter("@classen", SqlDbType.VarChar,50)
					};
            parameters[0].Value = enname;
            System.Data.SqlClient.SqlDataReader dr;
            dr = FeiShareLibrary.DB.DataReader(sql, parameters);
            // Only the first matching row is used; any further rows with the same key are ignored.
            if (dr.Read())
            {
                // Fun.Toint turns the id text into the number Menushow uses to find the path to
                // highlight.
                classid = Fun.Toint(dr[0].ToString());
                classname = dr[1].ToString();
                classkey = dr[2].ToString();
                classdes = dr[3].ToString();
                content = dr[4].ToString();

            }
            dr.Close();
            dr.Dispose();
            ViewData["classname"] = classname;
            ViewData["content"] = content;
            string corpleft = "";
            //栏目与内容页左栏菜单判断
            Menushow(0, 0, classid);
            corpleft = hb.ToString();
            ViewData["corpleft"] = corpleft;
            // Breadcrumb fragment: a ">" separator span followed by the page name.
            ViewData["path"] = "<span>&gt;</span>" + classname;
            Datetimeshow lunar = new Datetimeshow();
            // The "blue" skin gets date format 0 from nowstr and every other skin gets format 1.
            switch (selectskin)
            {
                case "blue":
                    ViewData["today"] = lunar.nowstr(0);
                    break;
                default:
                    ViewData["today"] = lunar.nowstr(1);
                    break;
            }

            string pid = "0";
            string classlevel = "0";
            string classstr = "";
            // The top menu is only built when Fun.Isnews is "1"; otherwise topmenu is an empty
            // string. The blue skin calls Con(2, "0", 0) and the others Con(0, "0", 0), since pid
            // and classlevel are fixed at "0" here.
            switch (selectskin)
            {
                case "blue":
                    classstr = "";
                    if (Fun.Isnews == "1")
                    {
                        var mvc_class = new E_classbll();
                        classstr = mvc_class.Con(2, "0", 0);
                    }
                    ViewData["topmenu"] = classstr;
                    break;
                default:
                    classstr = "";
                    if (Fun.Isnews == "1")
                    {
                        var mvc_class = new E_classbll();
                        classstr = mvc_class.Con(0, pid, Fun.Toint(classlevel));
                    }
                    ViewData["topmenu"] = classstr;
                    break;
            }
            //footmenu  
            string footinfo = "";
            //主站信息
            Mvc_companyinfobll mvc_companyinfo = new Mvc_companyinfobll();
            ViewData["mvc_companyinfo"] = mvc_companyinfo.Mvc_companyinfo(1);
            //主站信息
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a href=\"http://www.vendor.example/\" title=\"数字报刊解决方案提供商\" target=\"blank\">vendor.example</a></span>";
            // Only the "blue" and "hniu" skins get a footer menu from Mvc_corp.Con_About(0); for
            // any other skin footmenu is never set in ViewData.
            switch (selectskin)
            {
                case "blue":
                    footinfo = Mvc_corp.Con_About(0);
                    ViewData["footmenu"] = footinfo;
                    break;
                case "hniu":
                    footinfo = Mvc_corp.Con_About(0);
                    ViewData["footmenu"] = footinfo;
                    break;
                default:
                    break;
            }
            E_linkbll e_linkbll = new E_linkbll();
            List<E_link> links = new List<E_link>();
            links = e_linkbll.linklist(100, 0, 0);
            ViewData["links"] = links;
            string title = classname;
            string keywords = classkey;
            // Empty keywords or description fall back to the page name, so these meta values are
            // not blank for a page that has a name.
            if (keywords == "")
                keywords = title;
            string description = classdes;
            if (description == "")
                description = title;
            // Prepends the page values to whatever ViewData already holds for these keys; e.g.
            // title "Contact" with an existing Title "News" gives "Contact_News", while keywords
            // and description are joined with a comma instead.
            ViewData["Title"] = title + "_" + ViewData["Title"];
            ViewData["Keywords"] = keywords + "," + ViewData["Keywords"];
            ViewData["Description"] = description + "," + ViewData["Description"];
            return View();
        }
        //投稿指南
        [LoginFilter(Order = 1)]
        [OutputCache(Duration = 1500, VaryByParam = "none", VaryByCustom = "skincache", Location = System.Web.UI.OutputCacheLocation.None)]
        public ActionResult Contribute()
        {
            // With OutputCacheLocation.None on this action, the response is not stored by the
            // output cache, so the session flag and login check below run on every request.
            Response.Cache.SetOmitVaryStar(true);
            string selectskin = HttpContext.GetSelectSkinName();
            // Sets the "updoc" session flag on each visit, before any redirect can happen.
            Session["updoc"] = "1";
            switch (selectskin)
            {
                case "dali":
                    Checklogin chklogin = new Checklogin();
                    bool chklog = chklogin.Usercheck();
                    int userlogin = 0;
                    if (chklog)
                    {
                        userlogin = 1;
                    }
                    ViewData["userlogin"] = userlogin;
                    // For the "dali" skin, a visitor who is not logged in is sent to account/login
                    // with fromurl pointing back here. Fun.IsLinux equal to 1 takes the base from
                    // Fun.PaperWebUrl; any other value takes it from Fun.GetWeburl.
                    if (userlogin == 0)
                    {
                        if (FeiShareLibrary.Fun.IsLinux == 1)
                            return Redirect(FeiShareLibrary.Fun.Webdirectory + "account/login?fromurl=" + Fun.PaperWebUrl + "about/contribute");
                        else
                            return Redirect(FeiShareLibrary.Fun.Webdirectory + "account/login?fromurl=" + Fun.GetWeburl + "about/contribute");
                    }
                    break;
                default:
                    break;
            }
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            // Same lookup as Index but with the fixed key "contribute", so this page's text lives
            // in the same mvc_corp table.
            string classen = "contribute";
            int classid = 0;
            string classname = "";
            string classkey = "";
            string classdes = "";
            string content = "";
            string sql = "SELECT id,classname,classkey,classdes,[content] FROM mvc_corp WHERE classen =@classen ";
            SqlParameter[] parameters = {
					new SqlParameter("@classen", SqlDbType.VarChar,50)
					};
            parameters[0].Value = classen;
            System.Data.SqlClient.SqlDataReader dr;
            dr = FeiShareLibrary.DB.DataReader(sql, parameters);
            if (dr.Read())
            {
                classid = Fun.Toint(dr[0].ToString());
                classname = dr[1].ToString();
                classkey = dr[2].ToString();
                classdes = dr[3].ToString();
                content = dr[4].ToString();

            }
            dr.Close();
            dr.Dispose();
            ViewData["classname"] = classname;
            ViewData["content"] = content;
            // fromurl for the view is built from Fun.Webdirectory alone, whereas the redirect
            // above prefixes a full base URL.
            ViewData["fromurl"] = FeiShareLibrary.Fun.Webdirectory + "about/contribute";
            string corpleft = "";
            //栏目与内容页左栏菜单判断
            Menushow(0, 0, classid);
            corpleft = hb.ToString();
            ViewData["corpleft"] = corpleft;
            ViewData["path"] = "<span>&gt;</span>" + classname;
            Datetimeshow lunar = new Datetimeshow();
            switch (selectskin)
            {
                case "blue":
                    ViewData["today"] = lunar.nowstr(0);
                    break;
                default:
                    ViewData["today"] = lunar.nowstr(1);
                    break;
            }

            string pid = "0";
            string classlevel = "0";
            string classstr = "";
            switch (selectskin)
            {
                case "blue":
                    classstr = "";
                    if (Fun.Isnews == "1")
                    {
                        var mvc_class = new E_classbll();
                        classstr = mvc_class.Con(2, "0", 0);
                    }
                    ViewData["topmenu"] = classstr;
                    break;
                default:
                    if (Fun.Isnews == "1")
                    {
                        var mvc_class = new E_classbll();
                        classstr = mvc_class.Con(0, pid, Fun.Toint(classlevel));
                    }
                    ViewData["topmenu"] = classstr;
                    break;
            }
            //footmenu
            string footinfo = "";
            //主站信息
            Mvc_companyinfobll mvc_companyinfo = new Mvc_companyinfobll();
            ViewData["mvc_companyinfo"] = mvc_companyinfo.Mvc_companyinfo(1);
            //主站信息
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a href=\"http://www.vendor.example/\" title=\"数字报刊解决方案提供商\" target=\"blank\">vendor.example</a></span>";
            switch (selectskin)
            {
                case "blue":
                    footinfo = Mvc_corp.Con_About(0);
                    ViewData["footmenu"] = footinfo;
                    break;
                case "hniu":
                    footinfo = Mvc_corp.Con_About(0);
                    ViewData["footmenu"] = footinfo;
                    break;
                default:
                    break;
            }
            E_linkbll e_linkbll = new E_linkbll();
            List<E_link> links = new List<E_link>();
            links = e_linkbll.linklist(100, 0, 0);
            ViewData["links"] = links;
            string title = classname;
            string keywords = classkey;
            if (keywords == "")
                keywords = title;
            string description = classdes;
            if (description == "")
                description = title;
            ViewData["Title"] = title + "_" + ViewData["Title"];
            ViewData["Keywords"] = keywords + "," + ViewData["Keywords"];
            ViewData["Description"] = description + "," + ViewData["Description"];
            return View();
        }

        /// <summary>
        /// True only for 4 to 20 word characters (letters, digits, underscore) with nothing else;
        /// e.g. "abc" fails on length and "user_01" passes.
        /// </summary>
        private bool IsValidUser(string str)
        {
            var r = new Regex("^[\\w]{4,20}$");
            return r.IsMatch(str);
        }

        //投稿顾问添加
        [ValidateInput(false)]
        [LoginFilter(Order = 1)]
        public void Tougaosave(FormCollection form)
        {
            #region URL判断
            string webdir = FeiShareLibrary.Fun.Webdirectory;
            string baseurl = webdir + "about/contribute";
            Uri refer = Request.UrlReferrer;
            if (refer != null)
            {
                var uri = refer.ToString();
            }
            // chkurl ends true only when the form carries checkcode, the session holds CheckCode,
            // and the two match ignoring case (e.g. "aB3x" matches "AB3X").
            bool chkurl = true;
            if (Request.Form["checkcode"] == null)
            {
                chkurl = false;
            }
            if (Session["CheckCode"] != null && Request.Form["checkcode"] != null)
            {
                if (string.Compare(Session["CheckCode"].ToString(), Request.Form["checkcode"].ToString(), true) != 0)//不区分大小写判断
                {
                    chkurl = false;
                }
            }
            else
            {
                chkurl = false;
            }
            // The stored code is cleared whether or not it matched, so each captcha allows one
            // attempt and a retry needs a fresh code.
            Session["CheckCode"] = null;
            // Response.End stops the request here, so nothing below runs after a failed check.
            if (!chkurl)
            {
                Response.Write("请输入正确的验证码! ");
                Response.End();
            }
            #endregion
            string selectskin = HttpContext.GetSelectSkinName();
            switch (selectskin)
            {
                case "dali":
                    Checklogin chklogin = new Checklogin();
                    bool chklog = chklogin.Usercheck();
                    int userlogin = 0;
                    if (chklog)
                    {
                        userlogin = 1;
                    }
                    ViewData["userlogin"] = userlogin;
                    // A "dali" submitter who is not logged in is redirected to the login page, and
                    // the request ends before any field is read.
                    if (userlogin == 0)
                    {
                        Response.Redirect(FeiShareLibrary.Fun.Webdirectory + "account/login?fromurl=" + Fun.GetWeburl + "about/contribute");
                        Response.End();
                    }
                    break;
                default:
                    break;
            }
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            // Requires ViewData["E_type"] to hold a value by this point; a missing entry makes
            // ToString throw.
            int E_type = FeiShareLibrary.Fun.Toint(ViewData["E_type"].ToString());
            string title = "";
            // Each field defaults to an empty string when absent. Title, contact name and phone
            // are URL-decoded and then passed through Fun.rep, while detail, the document name and
            // email go through Fun.haorep.
            if (form["title"] != null)
            {
                title = FeiShareLibrary.Fun.rep(FeiShareLibrary.Fun.Urldecode(form["title"]));
            }
            string detail = "";
            if (form["detail"] != null)
            {
                // The literal text "chr(13)" in the submitted detail becomes a CRLF line break.
                detail = FeiShareLibrary.Fun.haorep(FeiShareLibrary.Fun.Urldecode(form["detail"])).Replace("chr(13)", "\r\n");
            }
            string newsfilename = "";
            if (form["doc"] != null)
            {
                newsfilename = FeiShareLibrary.Fun.haorep(Fun.Urldecode(form["doc"]));
            }
            string contactman = "";
            if (form["contactman"] != null)
            {
                contactman = FeiShareLibrary.Fun.rep(FeiShareLibrary.Fun.Urldecode(form["contactman"]));
            }
            string tel = "";
            if (form["tel"] != null)
            {
                tel = FeiShareLibrary.Fun.rep(FeiShareLibrary.Fun.Urldecode(form["tel"]));
            }
            string email = "";
            if (form["email"] != null)
            {
                email = FeiShareLibrary.Fun.haorep(FeiShareLibrary.Fun.Urldecode(form["email"]));
            }
            // Title, detail and email are required. Each empty one writes a short code such as
            // "empty title" and ends the request, checked in that order, so only the first missing
            // field is reported.
            if (title == "")
            {
                Response.Write("empty title");
                Response.End();
            }
            if (detail == "")
            {
                Response.Write("empty con");
                Response.End();
            }
            if (email == "")
            {
                Response.Write("empty email");
                Response.End();
            }

            int returnid = 0;
            int sendmail = 0;
            E_articlebll e_article = new E_articlebll();
            // Insert's result decides the reply: exactly 1 writes "success" and any other value
            // writes "have save"; sendmail is passed as 0.
            returnid = e_article.Insert(title, detail, newsfilename, contactman, tel, email, sendmail);
            if (returnid == 1)
            {
                Response.Write("success");
                Response.End();
            }
            else
            {
                Response.Write("have save");
                Response.End();
            }
        }

        /// <summary>
        /// Recursively appends the menu tree under parent pid to hb. level is the depth (0 for the
        /// top) and nowid is the page whose ancestor path is highlighted. The top level is a ul of
        /// li items; every deeper level is a dl of dd items nested inside its parent's item. Each
        /// row recurses with its own id as the new parent, so the tree is walked depth-first and a
        /// node with no children adds nothing.
        /// </summary>
        protected void Menushow(int level, int pid, int nowid)
        {
            Mvc_corp classbll = new Mvc_corp();
            // Classpath returns a comma-separated id list whose entry at index level is the id to
            // highlight at that depth. E.g. "3,7" marks id 3 at level 0 and id 7 at level 1; at
            // level 2 or deeper the length check skips highlighting.
            string classlevelstr = classbll.Classpath(nowid);
            string[] classlevellist = classlevelstr.Split(',');
            int classlistlen = classlevellist.Length;
            int ii = 0;
            string classsql = "select id,classname,referurl,isrefer,classen from mvc_corp where parentid= @parentid  order by sortid ";
            SqlParameter[] parameters = {
					new SqlParameter("@parentid", SqlDbType.Int,0)};
            parameters[0].Value = pid;
            // Rows come ordered by sortid, and the table is disposed in finally even if building
            // the HTML throws.
            DataTable dt = FeiShareLibrary.DB.ExecuteReader(classsql, parameters);
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    int rowcount = dt.Rows.Count;

                    int nid = 0;
                    string nsortname = "";
                    string burl = "";
                    string current = "";
                    int i = 0;
                    string isrefer = "False";
                    string classlink = "";
                    string nway = "";
                    string targetway = "";
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        nid = Int32.Parse(dr.ItemArray[0].ToString());
                        nsortname = dr.ItemArray[1].ToString();
                        burl = dr.ItemArray[2].ToString();
                        isrefer = dr.ItemArray[3].ToString();
                        classlink = dr.ItemArray[4].ToString();
                        // Per-row values are reset so a highlight or target from the previous row
                        // does not carry over.
                        ii = 0;
                        current = "";
                        nway = "";
                        targetway = "";
                        // Relative URLs are prefixed with Fun.Webdirectory and any "//" collapsed
                        // to "/"; e.g. "/" + "/page" gives "//page", which becomes "/page".
                        if (burl.Length > 0 && !burl.Contains("http://"))
                        {
                            burl = (Fun.Webdirectory + burl).Replace("//", "/");
                        }
                        if (isrefer == "False")//非外部连接
                        {
                            burl = Linkurl.about_link(classlink);
                        }
                        else
                        {
                            if (burl.Length > 0 && burl.Contains("http://"))
                            {
                                targetway = " target=\"_blank\" ";
                            }
                        }
                        switch (level)
                        {
                            case 0:
                                // Highlight the row whose id matches this depth's entry in the
                                // path.
                                if (level <= classlistlen - 1)
                                {
                                    ii = FeiShareLibrary.Fun.Toint(classlevellist[level]);
                                    if (nid == ii)
                                    {
                                        current = " class=\"hover\" ";
                                    }
                                }
                                // The first row opens the list and gets class "ff" and the last
                                // row gets "ll", each combined with "hover" when highlighted. With
                                // a single row both tests pass, so "ff" is set first and then
                                // overwritten by "ll" (or "hover ff" by "hover ll").
                                if (i == 0)
                                {
                                    hb.Append("<ul>");
                                    if (current != "")
                                    {
                                        current = " class=\"hover ff\" ";
                                    }
                                    else
                                    {
                                        current = " class=\"ff\" ";
                                    }
                                }
                                if (i == rowcount - 1)
                                {
                                    if (current != "")
                                    {
                                        current = " class=\"hover ll\" ";
                                    }
                                    else
                                    {
                                        current = " class=\"ll\" ";
                                    }
                                }
                                hb.Append("<li");
                                hb.Append(current);
                                hb.Append("><a href=\"");
                                hb.Append(burl);
                                hb.Append("\"");
                                hb.Append(targetway);
                                hb.Append(nway);
                                hb.Append("><span>");
                                hb.Append(nsortname);
                                hb.Append("</span></a>");
                                // The child list is written inside this li before it is closed,
                                // which nests submenus within their parent item.
                                Menushow(level + 1, nid, nowid);
                                hb.Append("</li>");
                                // The closing tag is written on reaching rowcount - 1, matching
                                // the opening tag written at i == 0.
                                if (i == rowcount - 1)
                                {
                                    hb.Append("</ul>");
                                }
                                break;
                            // Level 1 and every deeper level use the same dl/dd markup, without
                            // first/last classes.
                            case 1:
                                if (level <= classlistlen - 1)
                                {
                                    ii = FeiShareLibrary.Fun.Toint(classlevellist[level]);
                                    if (nid == ii)
                                    {
                                        current = " class=\"hover\" ";
                                    }
                                }
                                if (i == 0)
                                {
                                    hb.Append("<dl>");
                                }
                                hb.Append("<dd");
                                hb.Append(current);
                                hb.Append("><a href=\"");
                                hb.Append(burl);
                                hb.Append("\"");
                                hb.Append(targetway);
                                hb.Append(">");
                                hb.Append(nsortname);
                                hb.Append("</a>");
                                Menushow(level + 1, nid, nowid);
                                hb.Append("</dd>");
                                if (i == rowcount - 1)
                                {
                                    hb.Append("</dl>");
                                }
                                break;
                            default:
                                if (level <= classlistlen - 1)
                                {
                                    ii = FeiShareLibrary.Fun.Toint(classlevellist[level]);
                                    if (nid == ii)
                                    {
                                        current = " class=\"hover\" ";
                                    }
                                }
                                if (i == 0)
                                {
                                    hb.Append("<dl>");
                                }
                                hb.Append("<dd");
                                hb.Append(current);
                                hb.Append("><a href=\"");
                                hb.Append(burl);
                                hb.Append("\"");
                                hb.Append(targetway);
                                hb.Append(">");
                                hb.Append(nsortname);
                                hb.Append("</a>");
                                Menushow(level + 1, nid, nowid);
                                hb.Append("</dd>");
                                if (i == rowcount - 1)
                                {
                                    hb.Append("</dl>");
                                }
                                break;
                        }
                        i++;
                    }
                }
            }
            finally
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
            }

        }
    }
}
