/*
 * Runs the reader comment feature: a full comment page, two partial comment forms, a per-page
 * comment list, and POST handlers that store new comments and replies. Every action first reads
 * the site-wide Isping setting and returns an empty result when it is 0. Issue, edition and news
 * ids come from the query string or the posted form and go through Fun.Toint. They pick which
 * comments the business layer returns, or which target a new comment is tied to. The save actions
 * render no view; they emit a script that shows an alert and sends the browser back to the
 * referring page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Mvc;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using Mvcmode;
namespace Obvavo.Controllers
{
    /// <summary>
    /// Every action reads ViewData["E_type"] and calls ToString on it, so that entry must already
    /// be set when an action runs.
    /// </summary>
    public class CommentController : ApplicationController
    {
        /// <summary>
        /// Builds the full comment page. It resolves a link title for the commented item, loads the
        /// comment list, then fills the top menu, date line, footer and link list.
        /// </summary>
        public ActionResult Index()
        {
            int Etype = Fun.Toint(ViewData["E_type"].ToString());
            // When comments are switched off, nothing is rendered, not even the layout.
            if (E_settingbll.Sitesetting.Isping == 0)
            {
                return new EmptyResult();
            }
            string Rootpath = Fun.Webdirectory;
            int Qiid = 0;
            int Editionid = 0;
            int Newsid = 0;
            // An absent parameter leaves its id at 0, and the lookups below for that item are then
            // skipped.
            if (Request.QueryString["qi"] != null)
            {
                Qiid = Fun.Toint(Fun.rep(Request.QueryString["qi"]));
            }
            if (Request.QueryString["pi"] != null)
            {
                Editionid = Fun.Toint(Fun.rep(Request.QueryString["pi"]));
            }
            if (Request.QueryString["ns"] != null)
            {
                Newsid = Fun.Toint(Fun.rep(Request.QueryString["ns"]));
            }
            int Pinglevel = 0;
            string Eachclass_en = "";
            string Eachclass_edition = "";
            string Eachclass_issuedate = "";
            string Linktitle = "";
            string linktmp = "";
            string eachqihref = "";
            string linknews = "";
            string linktitle_news = "";
            if (Qiid > 0)
            {
                // The issue name is returned and the issue date comes back by ref. The news and
                // edition links below reuse that date, so it stays empty when no qi is given.
                Eachclass_en = E_eachqibll.Eachqin_year(Qiid, ref Eachclass_issuedate);
                ViewData["issuedate"] = Eachclass_issuedate;
                // The final argument is 0 here, while the news link below passes 1 then 0.
                eachqihref = Linkeachqi.eachqi(Eachclass_issuedate, 0);
                Linktitle = "<a href=\"" + eachqihref + "\">" + Data.Bkname + Eachclass_en + "</a>";
                //每期导航栏信息
                string preqihref = "";
                string nextqihref = "";
                E_eachqibll.QiNext(Qiid, ref preqihref, ref nextqihref);
                ViewData["preqihref"] = preqihref;
                ViewData["nextqihref"] = nextqihref;
                //每期导航栏信息
            }
            // The news link wins over the edition link. With ns=5 and pi=3, the title links to
            // news 5 and the edition is not looked up.
            if (Newsid > 0)
            {
                linktitle_news = E_newsbll.Newstitle(Newsid);
                linknews = Linknews.detail(Newsid, Eachclass_issuedate, 1, 0);
                Linktitle = "<a href=\"" + linknews + "\">" + linktitle_news + "</a>";
            }
            else if (Editionid > 0)
            {
                Eachclass_edition = E_pageclassbll.Classn_edition(Editionid);
                // The edition key joins the id and the edition name with an underscore, e.g. id 3
                // and name "A" give "3_A".
                string classedition_no = Editionid + "_" + Eachclass_edition;
                linktmp = Linkeachedition.eachedition_d(Eachclass_issuedate, classedition_no, 0);
                Linktitle = "<a href=\"" + linktmp + "\">" + Data.Bkname + Eachclass_en + " " + Eachclass_edition + "版</a>";
            }

            ViewData["qiid"] = Qiid;
            ViewData["editionid"] = Editionid;
            ViewData["newsid"] = Newsid;
            ViewData["linktitle"] = Linktitle;
            // A returned string longer than 5 characters is written to the response as is, and the
            // page stops there. A shorter one, such as an empty string, lets the page continue.
            string returnstr =Mvcbll.VersionLimit.TrialFinish();
            if(returnstr.Length>5){
                Response.Write(returnstr);
                return new EmptyResult();
            }
            // The comment source path is the web root plus "comment", and it is handed to the list
            // query.
            string xmlpath = Rootpath + "comment";
            E_pingbll pingbll = new E_pingbll();
            int Userid = 0;
            int totalR = 0;
            string pagemsg = "";
            E_pingviewlist pingview = new E_pingviewlist();
            // Userid and Pinglevel are both 0 here. The total count and the paging text come back
            // by ref and are exposed as "total" and "pagemsg". E_pingTotal counts only the items
            // returned, so it can differ from totalR.
            List<E_ping> pingitems = pingbll.pinglistmorepage(xmlpath, Qiid, Editionid, Newsid, Pinglevel, Userid, 0, ref totalR, ref pagemsg);
            pingview.E_pingItems = pingitems;
            pingview.E_pingTotal = pingitems.Count;
            //菜单栏Start
            string tabid = "0";
            string Tlink = "";
            // The top menu is built only when Fun.Isnews is "1"; otherwise "topmenu" is an empty
            // string.
            if (Fun.Isnews == "1")
            {
                E_classbll classbll = new E_classbll();

                Tlink = classbll.Con(0, tabid, 0);
            }
            ViewData["topmenu"] = Tlink;
            ViewData["ishome"] = tabid;
            Datetimeshow dts = new Datetimeshow();
            ViewData["today"] = dts.nowstr(0);
            // The Chinese date line is built from the issue date found above, which is empty when
            // no issue id was given.
            ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(Eachclass_issuedate), 2) + " " + dts.weekday(Fun.Totime(Eachclass_issuedate));
            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);
            E_linkbll linkbll = new E_linkbll();
            List<E_link> linkitems = new List<E_link>();
            int topnum = 100;

            // Loads up to topnum (100) links for the footer link list.
            linkitems = linkbll.linklist(topnum, 0, 0);

            ViewData["links"] = linkitems;
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            ViewData["total"] = totalR;
            ViewData["pagemsg"] = pagemsg;
            return View(pingview);
        }

        /// <summary>
        /// Renders the comment form partial. The three ids are passed to it as the raw strings
        /// received, without numeric conversion.
        /// </summary>
        public ActionResult AddComment(string qiid, string editionid, string newsid)
        {
            if (E_settingbll.Sitesetting.Isping == 0)
            {
                return new EmptyResult();
            }
            int Etype = Fun.Toint(ViewData["E_type"].ToString());
            string Rootpath = Fun.Webdirectory;

            ViewData["qiid"] = qiid;
            ViewData["editionid"] = editionid;
            ViewData["newsid"] = newsid;


            return PartialView();
        }
        /// <summary>
        /// Same as AddComment but renders its own partial view, used where comments are shown in a
        /// list.
        /// </summary>
        public ActionResult AddCommentforlist(string qiid, string editionid, string newsid)
        {
            if (E_settingbll.Sitesetting.Isping == 0)
            {
                return new EmptyResult();
            }
            int Etype = Fun.Toint(ViewData["E_type"].ToString());
            string Rootpath = Fun.Webdirectory;

            ViewData["qiid"] = qiid;
            ViewData["editionid"] = editionid;
            ViewData["newsid"] = newsid;


            return PartialView();
        }


        /// <summary>
        /// Renders the comment list for one item. It reads qiid/editionid/newsid, unlike the
        /// qi/pi/ns names Index uses, and does not pass them through Fun.rep first.
        /// </summary>
        public ActionResult PageComment()
        {
            if (E_settingbll.Sitesetting.Isping == 0)
            {
                return new EmptyResult();
            }
            int Etype = Fun.Toint(ViewData["E_type"].ToString());
            string Rootpath = Fun.Webdirectory;
            List<E_ping> pingitems = new List<E_ping>();
            int xStart = 0;
            int xEnd = 1000;
            int Qiid = 0;
            int Editionid = 0;
            int Newsid = 0;
            if (Request.QueryString["qiid"] != null)
            {
                Qiid = Fun.Toint(Request.QueryString["qiid"]);
            }
            if (Request.QueryString["editionid"] != null)
            {
                Editionid = Fun.Toint(Request.QueryString["editionid"]);
            }
            if (Request.QueryString["newsid"] != null)
            {
                Newsid = Fun.Toint(Request.QueryString["newsid"]);
            }
            int Pinglevel = 0;
            ViewData["qiid"] = Qiid;
            ViewData["editionid"] = Editionid;
            ViewData["newsid"] = Newsid;

            E_pingbll pingbll = new E_pingbll();
            E_pingviewlist pingview = new E_pingviewlist();
            // The business call takes xEnd (1000) before xStart (0) in its argument order.
            pingitems = pingbll.pagepinglist(Qiid, Editionid, Newsid, Pinglevel, xEnd, xStart, 0);
            pingview.E_pingItems = pingitems;
            pingview.E_pingTotal = pingitems.Count;
            // A score summary is loaded only for news comments; for issue or edition comments
            // "newsfen" is never set.
            if (Newsid > 0)
            {
                E_pinfonews newsfen = new E_pinfonews();
                newsfen = E_pinfonewsbll.GetNewsFen(Newsid);
                ViewData["newsfen"] = newsfen;
            }
            // pingtotals is a separate count from the business layer, not the number of items in
            // pingitems.
            ViewData["pingtotals"] = pingbll.pingtotals(Qiid,Editionid,Newsid);
            return View(pingview);
        }
        [HttpPost]
        public ActionResult Addcommentsave(FormCollection form)
        {
            if (E_settingbll.Sitesetting.Isping == 0)
            {
                return new EmptyResult();
            }
            Request.ContentEncoding = Encoding.GetEncoding("utf-8");
            string Rootpath = Fun.Webdirectory;
            // Without a Referer header the user is sent back to the web root. The URL is
            // JavaScript-string-encoded because it is embedded in the single-quoted script below.
            string backurl = Rootpath;
            if (Request.UrlReferrer != null)
            {
                backurl = Request.UrlReferrer.ToString();
            }
            backurl = HttpUtility.JavaScriptStringEncode(backurl);
            string author = Fun.rep(Fun.Urldecode(form["author1"]));
            string content = Fun.rep(Fun.Urldecode(form["content1"])).Replace("chr(13)", "\r\n");
            int qiid = Fun.Toint(Fun.Urldecode(form["qiid"]));
            int editionid = Fun.Toint(Fun.Urldecode(form["editionid"]));
            int newsid = Fun.Toint(Fun.Urldecode(form["newsid"]));
            int pinglevel = 0;
            int point = 0;
            if (Request.QueryString["point"] != null)
            {
                point = Fun.Toint(Request.QueryString["point"].ToString());
            }
            // When point appears in both the query string and the form, the form value wins
            // because it is read last.
            if (Request.Form["point"] != null)
            {
                point = Fun.Toint(Request.Form["point"].ToString());
            }

            // Rejects empty content. The next check also rejects whitespace-only content, e.g. "
            // " trims to length 0.
            if (content == "")
            {
                Fun.Outscriptmvc("alert(\"评论内容不能为空！\");window.location.href='" + backurl + "';");
                return new EmptyResult();
            }
            if (content.Trim().Length < 1)
            {
                Fun.Outscriptmvc("alert(\"评论内容太少！\");window.location.href='" + backurl + "';");
                return new EmptyResult();
            }

            E_pingbll pingbll = new E_pingbll();
            string ip = Fun.GetIP();
            string sessionid = Session.SessionID;
            int lv = 0;
            string strsql_img = "";
            int typeid = 0;
            string classn_edition = "";
            string Newstitle = "";
            string issuedate = "";
            // Edition name, news title and issue date are stored with the comment, but are looked
            // up only for ids above 0; otherwise they stay empty.
            if (editionid > 0)
            {
                classn_edition = E_pageclassbll.Classn_edition(editionid);
            }
            if (newsid > 0)
            {
                Newstitle = E_newsbll.Newstitle(newsid);
            }
            if (qiid > 0)
            {
                issuedate = E_eachqibll.Issuedate(qiid);
            }
            // The author may be empty for a comment, unlike a reply. A return value of 1 means
            // stored; any other value is reported to the user as a duplicate or too-early post.
            int i = pingbll.Insert(qiid, editionid, newsid, lv, author, strsql_img, content, ip, "", classn_edition, Newstitle, issuedate, 0, 0, 0, typeid, point);

            if (i == 1)
            {

                // Only a news comment carrying a positive rating updates the news score. The
                // average and read count returned by ref are not used afterwards.
                if (newsid > 0 && point > 0)
                {
                    decimal Average = 0;
                    int Reads=0;
                    E_sconewsbll sconewsbll = new E_sconewsbll();

                    sconewsbll.addAverage_news(newsid, ref Average, ref Reads);
                }


                Fun.Outscriptmvc("alert(\"评论发表成功!\");window.location.href='" + backurl + "';");
                return new EmptyResult();

            }
            else
            {
                Fun.Outscriptmvc("alert(\"请不要发表重复评论，或者稍后发表!\");window.location.href='" + backurl + "';");
                return new EmptyResult();
            }



        }
        [HttpPost]
        public ActionResult Addreplysave(FormCollection form)
        {
            if (E_settingbll.Sitesetting.Isping == 0)
            {
                return new EmptyResult();
            }
            Request.ContentEncoding = Encoding.GetEncoding("utf-8");
            string Rootpath = Fun.Webdirectory;
            string backurl = Rootpath;
            if (Request.UrlReferrer != null)
            {
                backurl = Request.UrlReferrer.ToString();
            }
            backurl = HttpUtility.JavaScriptStringEncode(backurl);
            string author = Fun.rep(Fun.Urldecode(form["author1"]));
            string content = Fun.rep(Fun.Urldecode(form["content1"])).Replace("chr(13)", "\r\n");
            int qiid = Fun.Toint(Fun.Urldecode(form["qiid"]));
            int editionid = Fun.Toint(Fun.Urldecode(form["editionid"]));
            int newsid = Fun.Toint(Fun.Urldecode(form["newsid"]));
            int pingid = Fun.Toint(Fun.Urldecode(form["pingid"]));


            if (author == "")
            {
                Fun.Outscriptmvc("alert(\"署名不能为空！\");window.location.href='" + backurl + "';");
                return new EmptyResult();
            }

            if (content == "")
            {
                Fun.Outscriptmvc("alert(\"回复内容不能为空！\");window.location.href='" + backurl + "';");
                return new EmptyResult();
            }
            if (content.Trim().Length < 1)
            {
                Fun.Outscriptmvc("alert(\"回复内容太少！\");window.location.href='" + backurl + "';");
                return new EmptyResult();
            }

            E_pingbll pingbll = new E_pingbll();
            string ip = Fun.GetIP();
            string sessionid = Session.SessionID;
            int lv = 0;
            int lv_replyid = pingid;
            string classn_edition = "";
            string Newstitle = "";
            string issuedate = "";
            if (editionid > 0)
            {
                classn_edition = E_pageclassbll.Classn_edition(editionid);
            }
            if (newsid > 0)
            {
                Newstitle = E_newsbll.Newstitle(newsid);
            }
            if (qiid > 0)
            {
                issuedate = E_eachqibll.Issuedate(qiid);
            }
            // Replies carry no rating, so the news score is never updated here.
            int point = 0;
            int i = pingbll.Insert(qiid, editionid, newsid, lv, author, "", content, ip, "", classn_edition, Newstitle, issuedate, 0, 0, 0, lv_replyid, point);

            if (i == 1)
            {
                Fun.Outscriptmvc("alert(\"回复发表成功!\");window.location.href='" + backurl + "';");
                return new EmptyResult();

            }
            else
            {
                Fun.Outscriptmvc("alert(\"请不要发表重复回复，或者稍后发表!\");window.location.href='" + backurl + "';");

                return new EmptyResult();

            }


        }
        private bool IsValidEmail(string strIn)
        {
            // Return true if strIn is in valid e-mail format.
            return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }


    }
}
