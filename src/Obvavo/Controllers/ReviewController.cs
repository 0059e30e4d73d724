/*
 * Renders the public archive of published issues and a second page driven by the latest issue's
 * editions. Index stops early with the trial message when one is returned, then fills ViewData
 * from several sources. Those sources are a ten-per-page issue list keyed by the y query value,
 * the latest issue and its date, optional news menus, footer links and title prefixes. Paper takes
 * an issue list from qilist(20, 3) and the edition list of the latest edition's issue. Both
 * actions are output cached per skin, so their ViewData is rebuilt only when a cache entry
 * expires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using System.Web.Routing;
using System.Data.SqlClient;

using Mvccom;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using MvcViewEngine;


namespace Obvavo.Controllers {
    public class ReviewController : ApplicationController {

         [LoginFilter(Order = 2)]
        [OutputCache(Duration = 4580, VaryByParam = "pg;tl;sort;y", VaryByCustom = "skincache", Order = 1)]
        public ActionResult Index() {
            // Omitting the "Vary: *" header lets the cached response be stored and reused by
            // downstream caches.
            Response.Cache.SetOmitVaryStar(true);
            //版本权限分析
            string trialstr=VersionLimit.TrialFinish();
            // TrialFinish returns a message when the trial is over; anything longer than five
            // characters is written out as-is and the view is skipped.
            if (trialstr.Length > 5) { //试用结束
                Response.Write(trialstr);
                return new EmptyResult();
            }


            // ViewData entries read here must already be filled before the action runs; a missing
            // entry throws on ToString.
            int E_type = Fun.Toint(ViewData["E_type"].ToString());

            string webd = ViewData["Webd"].ToString();
            string jtitle = Data.Bkname + " | 出版刊期";
            // When Fun.Isen is "1", the English title replaces the Chinese one.
            if (Fun.Isen == "1") {
                jtitle = Data.Bkname + " | BROWSE ALL ISSUES";
            }
            StringBuilder path = new StringBuilder();
            // Breadcrumb: a link to the site root labelled with the site name, followed by a
            // separator.
            path.Append("<a href=\""); path.Append(ViewData["webd"].ToString()); path.Append("\" >"); path.Append(ViewData["Sitename"].ToString()); path.Append("</a>");
            path.Append("<span>&gt;</span>");
            ViewData["path"] = path.ToString();
            string pagepath = webd + "review";

            List<E_eachqi> list = new List<E_eachqi>();
            string pagemsg = "";
            int total = 0;
            // Passed to Qipagelist as its ordering argument; the "kailin" skin sends 0 and every
            // other skin sends 1.
            int natimeorder = 1;
            string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext);
            switch (skinname) {
                case "kailin":
                    natimeorder = 0;
                    break;
                default:
                    break;
            }
            int pagesize = 10;
            int pageindex = 0;
            if (Request.QueryString["y"] != null) {
                // With no y value the page index stays 0. Because y is in VaryByParam, each page
                // index gets its own cache entry.
                pageindex = Fun.Toint(Fun.rep(Request.QueryString["y"].Trim()));
            }
            // Qipagelist fills the page of issues, the total count and the pager HTML through out
            // parameters, building page links from pagepath.
            E_eachqibll.Qipagelist(0, pagesize, pagepath, pageindex, natimeorder, out list, out total, out pagemsg);
            ViewData["pagemsg"] = pagemsg;
            ViewData["total"] = total;

            E_eachqi qimodel = E_eachqibll.Lastqi(1);
            ViewData["lastqi"] = qimodel;
            if (qimodel == null) {
                // Without any issue there is no date to show, so the admin hint is written and the
                // view is not rendered.
                Response.Write("没有找到出版刊期，请在后台发布数字报刊，再重启刷新访问！"); return new EmptyResult();
            }
            if (qimodel != null) {
                ViewData["issuedate"] = qimodel.Issuedate;
            }

     
            string ishome = "0";
            // Safe to read here because the null case already returned above.
            string strissuedate = ViewData["issuedate"].ToString();
            string topmenu = "";
            // Top menu HTML is built only when Fun.Isnews is "1"; otherwise it stays empty.
            if (Fun.Isnews == "1") {
                E_classbll newsclass = new E_classbll();
                topmenu = newsclass.Con(0, ishome, 0);
            }

            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;

            Datetimeshow ds = new Datetimeshow();
            ViewData["today"] = ds.nowstr(0);
            // The latest issue date string is parsed back into a DateTime and formatted with
            // Dateshow mode 2.
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(strissuedate), 2);

            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);//菜单
            E_linkbll links = new E_linkbll();
            List<E_link> linklist = new List<E_link>();
            linklist = links.linklist(100, 0, 0);
            ViewData["links"] = linklist;

            ViewData["footmenu"] = footmenu;


            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.epaper-vendor.example/\" target=\"blank\">epaper-vendor.example</a></span>";

            string jspath = webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + jspath + "\"></script>";


            // The page-specific title goes in front of any Title, Keywords or Description values
            // already in ViewData.
            ViewData["Title"] = jtitle + "_" + ViewData["Title"];
            ViewData["Keywords"] = jtitle + "," + ViewData["Keywords"];
            ViewData["Description"] = jtitle + "," + ViewData["Description"];
            return View(list);
        }


        /// <summary>
        /// VaryByParam "none" means query strings do not split the cache; only the skin does.
        /// </summary>
        [OutputCache(Duration = 8100, VaryByParam = "none", VaryByCustom = "skincache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Paper() {
            Response.Cache.SetOmitVaryStar(true);
            List<E_eachqi> list = new List<E_eachqi>();
            list = E_eachqibll.qilist(20, 3);
            E_eachqi qimodel = new E_eachqi();
            E_eachedition pagemodel = new E_eachedition();
            // Lastedition fills both models through ref, so the empty instances above are replaced
            // or populated by the call.
            E_eacheditionbll.Lastedition(ref qimodel, ref pagemodel);
            int qiid = qimodel.Totalqi;
            string issuedate = qimodel.Issuedate.ToString();
            // The edition list is looked up by the latest issue's Id together with its issue date
            // string.
            ViewData["editionlist"] = E_eacheditionbll.Editionlist(qimodel.Id, issuedate);
            ViewData["Title"] = Data.Bkname + "动画_" + ViewData["Title"];
            ViewData["Keywords"] = Data.Bkname + "动画," + ViewData["Keywords"];
            ViewData["Description"] = Data.Bkname + "动画," + ViewData["Description"];
            return View(list);
        }



        /// <summary>
        /// Formats a date as Dateshow mode 4, a space, then the weekday, e.g. "&lt;date&gt;
        /// &lt;weekday&gt;".
        /// </summary>
        protected string nowstr(DateTime qitime) {
            StringBuilder sb = new StringBuilder();
            Datetimeshow dss = new Datetimeshow();
            sb.Append(Datetimeshow.Dateshow(qitime, 4)); sb.Append(" "); sb.Append(dss.weekday(qitime));
            return sb.ToString();
        }

    }
}
