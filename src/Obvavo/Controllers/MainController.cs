/*
 * Serves the public home page for the newest issue, plus small skin, error and not-found pages.
 * Index first runs gate checks: a cache key sync, a day cutoff for one site name, the trial
 * status, and a template-versus-product check. If a check fails, it writes a message and returns
 * an empty result. Otherwise it loads the latest issue and its edition and fixes up the PDF and
 * neighbour links. It fills ViewData with lists, menus, footer and script tags, records the issue
 * id in the runtime cache, and renders IndexMany or the default view with the home SEO model.
 */
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using Mvcmode;
using MvcViewEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.UI;
using Newtonsoft.Json;
using System.Web.SessionState;
using System.Text;
using PdfCode;

namespace Obvavo.Controllers
{
    public class MainController : ApplicationController
    {
        /// <summary>
        /// The output is cached for 3800 seconds and varies only by the custom "usercache" key, not
        /// by query parameters, so the body below runs only on a cache miss for that key. The Order
        /// values set the sequence in which the filters run.
        /// </summary>
        [OutputCache(Duration = 3800, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        [ValidateInput(false)]
        [SetupFilter(Order = 1)]
        public ActionResult Index()
        {
            // When a product entry is cached and Key differs from KeyReal, the entry is swapped
            // for KeyReal with a one-month absolute expiry.
            if ((System.Web.HttpRuntime.Cache[FeiShareLibrary.Data.ProductCachename] != null) && (FeiShareLibrary.Data.Key != FeiShareLibrary.Data.KeyReal))
            {
                System.Web.HttpRuntime.Cache.Remove(FeiShareLibrary.Data.ProductCachename);
                System.Web.HttpRuntime.Cache.Insert(FeiShareLibrary.Data.ProductCachename, FeiShareLibrary.Data.KeyReal, null, System.DateTime.Now.AddMonths(1), System.Web.Caching.Cache.NoSlidingExpiration);
            }

            // For one configured back-end name, nothing is rendered once more than one whole day
            // has passed since a fixed start date. p.Days counts whole days only, so a gap of 1
            // day 23 hours still passes.
            if (FeiShareLibrary.Data.Bkname == "talvera_hao")
            {
                // Date plus TimeOfDay rebuilds the current local time.
                DateTime timeNow = DateTime.Now.Date + DateTime.Now.TimeOfDay;
                DateTime startTime = DateTime.Parse("2023-01-01");
                TimeSpan p = timeNow - startTime;
                int ts = p.Days;
                if (ts > 1)
                {
                    return new EmptyResult();
                }
            }

            // A trial message longer than five characters is written as is and ends the request.
            // Shorter strings, including an empty one, let the page continue.
            string trialFinish = VersionLimit.TrialFinish();
            if (trialFinish.Length > 5)
            {
                Response.Write(trialFinish);
                return new EmptyResult();
            }

            // The selected skin name drives both the product/template check below and the
            // skin-specific news list further down.
            string skinnaxme = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext);
            int version = FeiShareLibrary.Data.PriceType;
            
            // Each PriceType requires a matching template name: 1 rejects names containing
            // "mobile", 2 requires "mobile", 5 requires "zazhi" and 6 requires "zmobile". Any
            // other value skips the check. Matching is a case-insensitive substring test, so
            // "RedMobile" passes type 2 and fails type 1.
            switch (version)
            {
                case 1:
                    if (skinnaxme.ToLower().Contains("mobile"))
                    {
                        // The admin link base depends on the host: PaperWebUrl when IsLinux is 1,
                        // otherwise Webdirectory. The same split repeats in every case below.
                        if (Fun.IsLinux == 1)
                        {
                            Response.Write("当前模板名称：<strong>\"" + skinnaxme + "\"</strong>。当前程序版本为数字报纸电脑端程序，请在后台选择数字报纸电脑端模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        }
                        else
                        {
                            Response.Write("当前模板名称：<strong>\"" + skinnaxme + "\"</strong>。当前程序版本为数字报纸电脑端程序，请在后台选择数字报纸电脑端模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        }
                        return new EmptyResult();
                    }
                    break;
                case 2:
                    if (!skinnaxme.ToLower().Contains("mobile"))
                    {
                        if (Fun.IsLinux == 1)
                        {
                            Response.Write("当前模板名称：<strong>\"" + skinnaxme + "\"</strong>。当前程序版本为数字报纸手机版本程序，请在后台选择数字报纸手机版模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        }
                        else
                        {
                            Response.Write("当前模板名称：<strong>\"" + skinnaxme + "\"</strong>。当前程序版本为数字报纸手机版本程序，请在后台选择数字报纸手机版模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        }
                        return new EmptyResult();
                    }
                    break;
                case 5:
                    if (!skinnaxme.ToLower().Contains("zazhi"))
                    {
                        if (Fun.IsLinux == 1)
                        {
                            Response.Write("当前模板名称：<strong>\"" + skinnaxme + "\"</strong>。当前程序版本为电子杂志版本程序，请在后台选择电子杂志模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        }
                        else
                        {
                            Response.Write("当前模板名称：<strong>\"" + skinnaxme + "\"</strong>。当前程序版本为电子杂志版本程序，请在后台选择电子杂志模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        }
                        return new EmptyResult();
                    }
                    break;
                case 6:
                    if (!skinnaxme.ToLower().Contains("zmobile"))
                    {
                        if (Fun.IsLinux == 1)
                        {
                            Response.Write("当前模板名称：<strong>\"" + skinnaxme + "\"</strong>。当前程序版本为电子杂志手机版本程序，请在后台选择电子杂志模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        }
                        else
                        {
                            Response.Write("当前模板名称：<strong>\"" + skinnaxme + "\"</strong>。当前程序版本为电子杂志手机版本程序，请在后台选择电子杂志模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        }
                        return new EmptyResult();
                    }
                    break;
            }

            // Omitting "Vary: *" from the response keeps it storable by caches.
            Response.Cache.SetOmitVaryStar(true);
            // E_type and Webd must already be in ViewData when the action starts; a missing entry
            // makes ToString throw.
            int Etype = Fun.Toint(ViewData["E_type"].ToString());

            string webd = ViewData["Webd"].ToString();
            Mvc_seo seo = new Mvc_seo();
            seo = Mvc_seobll.Homeseo();

            string issuedate = "";
            E_eachqi eqi = new E_eachqi();
            E_eachedition qi = new E_eachedition();
            // Lastedition fills both the newest issue and its edition through ref arguments. An
            // edition Id of 0 means no record was found, which is checked before the edition is
            // used.
            E_eacheditionbll.Lastedition(ref eqi, ref qi);
            int qiid = eqi.Totalqi;
            issuedate = eqi.Issuedate.ToString();

            if (qi.Id == 0)
            {
                Response.Write("数据库没有报刊记录,请进入后台填加报刊……如果已经添加，请刷新浏览器！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                return new EmptyResult();
            }
            ViewData["eachqi"] = eqi;

            string preqihref = "";
            string nextqihref = "";
            // QiNext returns the previous and next issue links through its ref arguments.
            E_eachqibll.QiNext(eqi.Id, ref preqihref, ref nextqihref);
            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;

            // The breadcrumb is a separator, a link built from the issue date, the issue's display
            // name, and a trailing separator.
            StringBuilder sbpath = new StringBuilder(); //首页路径
            sbpath.Append("<span>&gt;</span><a href=\"");
            sbpath.Append(Linkeachqi.eachqi(issuedate, 0));
            sbpath.Append("\">");
            sbpath.Append(E_eachqibll.eachqiname(issuedate, 0, 0));
            sbpath.Append("</a><span>&gt;</span>");
            ViewData["path"] = sbpath.ToString();

            string pagepic = "";
            // Pagemap also hands back the page image through pagepic, which is then stored on the
            // edition.
            qi.Pagemap = E_eacheditionbll.Pagemap(qi, qi.Id, ref pagepic);
            qi.Pagepic = pagepic;
            if (qi.Pagepdf.ToLower().Contains("http://") == false && qi.Pagepdf.ToLower().Contains("https://") == false)
            {
                if (Fun.IsMobileWeb == "1")
                {
                    qi.Pagepdf = (Fun.PaperWebUrl + qi.Pagepdf);
                }
                else
                {
                    qi.Pagepdf = webd + qi.Pagepdf;
                }
            }
            string prelink = qi.Prelink;
            string nextlink = qi.Nextlink;
            // Only when the edition has no stored previous link are both links recomputed by
            // EditionNext. A result of "no" marks a missing neighbour and is left without the webd
            // prefix; real paths get webd in front.
            if (prelink == "")
            {
                E_eacheditionbll.EditionNext(eqi.Id, qi.Id, issuedate, ref prelink, ref nextlink);
                if (prelink != "no")
                    prelink = webd + prelink;
                if (nextlink != "no")
                    nextlink = webd + nextlink;
            }
            qi.Prelink = prelink;
            qi.Nextlink = nextlink;

            ViewData["newslist"] = E_newsbll.Contentlist(qi.Id, issuedate);
            ViewData["editionlist"] = E_eacheditionbll.Editionlist(eqi.Id, issuedate);

            // Only the "hniu" and "daily" skins receive tjnewslist; other skins leave it unset.
            switch (skinnaxme)
            {
                case "hniu":
                case "daily":
                    ViewData["tjnewslist"] = E_newsbll.Newslist(6, eqi.Id, 0, 1);
                    break;
            }
            E_linkbll linkbll = new E_linkbll();
            List<E_link> link = new List<E_link>();
            link = linkbll.linklist(100, 0, 0);
            ViewData["links"] = link;

            string ishome = "1";
            string topmenu = "";
            // The top menu is built only when Isnews is "1"; otherwise an empty string is stored.
            if (Fun.Isnews == "1")
            {
                E_classbll eclass = new E_classbll();  //首页菜单
                topmenu = eclass.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;
            ViewData["issuedate"] = issuedate;

            Datetimeshow dtshow = new Datetimeshow();
            ViewData["today"] = dtshow.nowstr(0);
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);

            string foot = "";
            foot = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = foot;

            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paper-vendor.example/\" target=\"blank\">paper-vendor.example</a></span>";

            string jpath = webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + jpath + "\"></script>";

            if (FeiShareLibrary.Data.ProductType == 0)
            {
                qi.Pagemap = qi.Pagemap.ToString() + ViewData["copyright"].ToString();
            }
            else
            {
                string readtitlehtml = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                qi.Pagemap = qi.Pagemap.ToString() + readtitlehtml;
            }

            // Both branches end with "lastqiid" holding the current issue id for one month with
            // absolute expiry; the Remove runs only when an entry already existed.
            if (System.Web.HttpRuntime.Cache["lastqiid"] == null)
            {
                System.Web.HttpRuntime.Cache.Insert("lastqiid", eqi.Id, null, System.DateTime.Now.AddMonths(1), System.Web.Caching.Cache.NoSlidingExpiration);
            }
            else
            {
                System.Web.HttpRuntime.Cache.Remove("lastqiid");
                System.Web.HttpRuntime.Cache.Insert("lastqiid", eqi.Id, null, System.DateTime.Now.AddMonths(1), System.Web.Caching.Cache.NoSlidingExpiration);
            }


            if ((E_settingbll.Sitesetting.Isfee == 1) || (E_settingbll.Sitesetting.Isuserlogin == 1))
            {
                // When fees or user login are enabled, a script is appended that loads
                // jquery/feeright with the short issue date, the issue id and Numberid. Its random
                // tmp value differs on every load, so the browser fetches the script fresh each
                // time.
                string url = webd + "jquery/feeright?issuedate=" + Fun.Totime(issuedate).ToShortDateString() + "&qiid=" + eqi.Id + "&numid=" + qi.Numberid;
                string feestr="var feejs='"+url+"&tmp='+ Math.random();loadAsyncScript(feejs,function(){});";
                string tmpstr = "<script  type=\"text/javascript\">" + feestr + "</script>";
                qi.Pagemap = qi.Pagemap.ToString() + tmpstr;
            }

            ViewData["edition"] = qi;
            // An edition whose Ismany is 1 renders IndexMany; both views receive the same home SEO
            // model.
            if (qi.Ismany == 1)
            {
                return View("IndexMany", seo);
            }
            
            return View(seo);
        }

        /// <summary>
        /// An empty skin name falls back to "red". The return address is the referrer, or
        /// Webdirectory when there is none. The old skin name is read before SelectSkin switches to
        /// the new one, so the view can receive both names.
        /// </summary>
        public ActionResult Skin(string skinname)
        {
            //切换皮肤
            string skinnew = skinname;
            if (string.IsNullOrEmpty(skinnew))
                skinnew = "red";
            string fromurl = FeiShareLibrary.Fun.Webdirectory;
            if (Request.UrlReferrer != null)
                fromurl = Request.UrlReferrer.ToString();

            ViewData["origskin"] = ViewEngineExtension.GetSelectSkinName(HttpContext);
            ViewData["newskin"] = skinnew;
            ViewData["fromurl"] = fromurl;

            ViewEngineExtension.SelectSkin(this.HttpContext, skinnew);
            return View();
        }

        public ActionResult Error()
        {
            // Sets the Error flag and runs Appview before the error view renders.
            ViewData["Error"] = 1;
            Appview();
            return View();
        }
        public ActionResult Notfound()
        {
            return View();
        }
    }
}
