/*
 * Builds the public reading pages for one qi, one edition page, one news item, a ranking page, an
 * edition menu, a news-class catalog and an image print page. Most actions follow the same path.
 * They stop early when Mvcbll.VersionLimit.TrialFinish returns a long message. They load the qi
 * and E_eachedition through ref-filling business-layer calls and answer with a plain-text 404 when
 * nothing is found. They then fill ViewData with navigation links, breadcrumb HTML, menus and SEO
 * fields, and append script tags to Pagemap before picking a view. All actions share static
 * settings (E_settingbll.Sitesetting, the Fun flags, Data.ProductType) and ViewData entries that
 * must be filled before any action starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.Mvc;
using System.Text;
using Mvcmode;
using Mvcbll;
using Mvccom;
using MvcViewEngine;
using FeiShareLibrary;


namespace Obvavo.Controllers
{
    /// <summary>
    /// Every action except Printimg reads ViewData["E_type"] and ViewData["Webd"] with ToString()
    /// without setting them first. A missing entry comes back as null and throws
    /// NullReferenceException, so these entries, along with Title, Keywords, Description and
    /// Sitename, must already be present when an action runs.
    /// </summary>
    public class ContentController : ApplicationController
    {
		/// <summary>
		/// Lower Order runs first, so the output-cache attribute (Order 1) is handled before
		/// LoginFilter (Order 2). VaryByParam "none" means query-string and form values do not
		/// split the cache, while VaryByCustom "usercache" adds whatever string the application's
		/// GetVaryByCustomString returns for that key.
		/// </summary>
		[LoginFilter(Order = 2)]
		[OutputCache(Duration = 1265, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        public ActionResult Eachqi(string yyyy, string mm, string dd)
        {
            // Stops ASP.NET from emitting a "Vary: *" header for this cached response, so
            // downstream caches are not told that every request differs.
            this.Response.Cache.SetOmitVaryStar(true);
			// Any message longer than five characters counts as "limit reached". It is written raw
			// and an EmptyResult is returned, so no view is rendered. An empty or short string
			// lets the page build continue.
			string Limitmsg = Mvcbll.VersionLimit.TrialFinish();
			if (Limitmsg.Length>5)
			{
				this.Response.Write(Limitmsg);
				return new EmptyResult();
	  
			}
            // E_type is parsed with Fun.Toint. webd is the site base prefixed to every relative
            // link and script path built below, for example webd + "jquery/powerby".
            int E_type = Fun.Toint(this.ViewData["E_type"].ToString());
            string webd = this.ViewData["Webd"].ToString();


            string issuedate = "";

            E_eachqi qi = new E_eachqi();
            E_eachedition pageinfo = new E_eachedition();
            // Fills qi and pageinfo by reference from the yyyy/mm/dd route values. The freshly
            // constructed objects passed in can be replaced, and qi can come back null, which is
            // why the next check exists.
            Mvcbll.E_eacheditionbll.qi_edition(yyyy, mm, dd,ref qi, ref pageinfo);
			// Clear() discards anything already buffered before the not-found text is written, so
			// the 404 body holds only that message.
			if (qi==null)
			{
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
				return new EmptyResult();
	  
			}
            int totalqi = qi.Totalqi;
            issuedate = qi.Issuedate.ToString();
            this.ViewData["eachqi"] = qi;
            string pName = pageinfo.Pagename;

            // A qi object that exists but has Id 0 is treated the same as a missing one. Without
            // this check, QiNext and the list queries below would run for id 0.
            if (qi.Id == 0)
            {
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
				return new EmptyResult();
	  
            }

            string preqilink = "";
            string nextqilink = "";
            // Fills the previous and next qi links by reference. They go to the view as-is,
            // without the webd prefix that edition links get below.
            Mvcbll.E_eachqibll.QiNext(qi.Id, ref preqilink, ref nextqilink);
            this.ViewData["preqihref"] = preqilink;
            this.ViewData["nextqihref"] = nextqilink;

            string eachqiname = E_eachqibll.eachqiname(issuedate, 0, 0);

            // ViewData keys are matched case-insensitively, so ViewData["webd"] reads the same
            // entry as ViewData["Webd"]. The breadcrumb is raw HTML: site link, separator, qi
            // link, trailing separator.
            StringBuilder sbpath = new StringBuilder();
            sbpath.Append("<a href=\"" + this.ViewData["webd"] + "\" >" + this.ViewData["Sitename"] + "</a>");
            sbpath.Append("<span>&gt;</span><a href=\"" + Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqiname + "</a><span>&gt;</span>");
            this.ViewData["path"] = sbpath.ToString();

            string NowPagelink = Linkeachqi.eachqi(issuedate, 0);
            this.ViewData["nowpagelink"] = NowPagelink;

            string pagepic = "";
            // Pagemap must be built here, before the script tags are appended further down. This
            // call also returns the page image through pagepic, which is copied onto pageinfo
            // right after.
            pageinfo.Pagemap = E_eacheditionbll.Pagemap(pageinfo, pageinfo.Id, ref pagepic);
            pageinfo.Pagepic = pagepic;

            // The check is case-insensitive, so a stored value that already holds an absolute http
            // or https URL is left alone. A relative value such as "pdf/a.pdf" gets
            // Fun.PaperWebUrl prepended when Fun.IsMobileWeb is "1", and webd otherwise.
            if (pageinfo.Pagepdf.ToLower().Contains("http://") == false && pageinfo.Pagepdf.ToLower().Contains("https://") == false)
            {
                if (Fun.IsMobileWeb=="1")
                {
                    pageinfo.Pagepdf = Fun.PaperWebUrl + pageinfo.Pagepdf;
                } 
                else
                {
                    pageinfo.Pagepdf = webd + pageinfo.Pagepdf;
                }
                
            }

            string prelink = pageinfo.Prelink;
            string nextlink = pageinfo.Nextlink;

            // Precomputed neighbour links are used as stored. Only an empty Prelink triggers
            // EditionNext, which fills both links by reference from qi.Id, the edition id and
            // issuedate.
            if (prelink == "")
            {
                E_eacheditionbll.EditionNext(qi.Id, pageinfo.Id, issuedate, ref prelink, ref nextlink);

                // "no" means there is no neighbour in that direction. It is left unprefixed so the
                // view can test for it. For example, a result of "no" and "x/y" becomes "no" and
                // webd + "x/y".
                if (prelink != "no")
                {
                    prelink = webd + prelink;
                }
                if (nextlink != "no")
                {
                    nextlink = webd + nextlink;
                }
            
            }

            pageinfo.Prelink = prelink;
            pageinfo.Nextlink = nextlink;

            this.ViewData["issuedate"] = issuedate;
            // The news list for this edition is looked up by edition id and issuedate, not by qi
            // id.
            this.ViewData["newslist"] = E_newsbll.Contentlist(pageinfo.Id, issuedate);

			#region 指定样式列表
			string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(this.HttpContext);
			// Only the "hniu" skin gets the extra tjnewslist. Any other skin leaves that ViewData
			// entry unset, so views for other skins must not rely on it.
			switch (skinname)
			{
                case "hniu":
                    this.ViewData["tjnewslist"] = E_newsbll.Newslist(6, qi.Id, 0,1);
					break;
				default:
					break;
			}
            #endregion  

            this.ViewData["editionlist"] = E_eacheditionbll.Editionlist(qi.Id, issuedate);

            string powersrc = webd + "jquery/powerby";
            this.ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + powersrc + "\"></script>";

            if (Data.ProductType==0)
            {
                pageinfo.Pagemap = pageinfo.Pagemap.ToString() + this.ViewData["copyright"].ToString();
            } 
            else
            {
                string title_ad_js = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                pageinfo.Pagemap = pageinfo.Pagemap.ToString() + title_ad_js;
            }


            // When either fees or user login is switched on, a script is appended that loads
            // jquery/feeright for this issue date (as a short date string in the current culture),
            // qi id and edition Numberid.
            if (Mvcbll.E_settingbll.Sitesetting.Isfee == 1 || Mvcbll.E_settingbll.Sitesetting.Isuserlogin==1)
            {               
                string feejssrc = webd + "jquery/feeright?issuedate=" + Fun.Totime(issuedate).ToShortDateString() + "&qiid=" + qi.Id + "&numid=" + pageinfo.Numberid;
                // In the browser the script URL gets "&tmp=" plus Math.random(), so each load asks
                // the server again instead of reusing a cached script. The page must define
                // loadAsyncScript for this to run.
                string clijsstr = "var feejs='" + feejssrc + "&tmp='+ Math.random();loadAsyncScript(feejs,function(){});";
                string out_feejs_js = "<script  type=\"text/javascript\">" + clijsstr + "</script>";
                pageinfo.Pagemap = pageinfo.Pagemap.ToString() + out_feejs_js;
            }

            this.ViewData["edition"] = pageinfo;

			string E_pid = "0";           
            string topmenu = "";
            // Fun.Isnews is a string flag. Only the exact value "1" builds the top menu; anything
            // else leaves it as an empty string.
            if (Fun.Isnews=="1")
            {
                E_classbll bll_E_class = new E_classbll();
                topmenu = bll_E_class.Con(0, E_pid,0);
            }

            this.ViewData["topmenu"] = topmenu;            
			this.ViewData["ishome"] = E_pid;
            Datetimeshow ds = new Datetimeshow();
			this.ViewData["today"] = ds.nowstr(0);
            // Fun.Totime re-parses issuedate, which was produced by qi.Issuedate.ToString(), so
            // the two conversions must agree on the date format.
            this.ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);

            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);


            E_linkbll bll_E_link = new E_linkbll();
            List<E_link> linklist = new List<E_link>();
            // Up to the first argument's count (100) of links are fetched for the footer; the two
            // zero arguments go to the business layer unchanged.
            linklist = bll_E_link.linklist(100, 0, 0);
            this.ViewData["links"] = linklist;
            this.ViewData["footmenu"] = footmenu;

            this.ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paperhost.example/\" target=\"blank\">paperhost.example</a></span>";


            // The incoming site Title gets the qi name appended between HTML-escaped angle
            // brackets. Keywords and Description get the page title put in front, separated by a
            // comma.
            this.ViewData["Title"] = this.ViewData["Title"] + "&lt;" + eachqiname + "&gt;";
            this.ViewData["Keywords"] = pageinfo.Pagetitle + "," + this.ViewData["Keywords"];
            this.ViewData["Description"] = pageinfo.Pagetitle + "," + this.ViewData["Description"];

            // Ismany set to 1 selects the alternate EachqiMany view. Every other value renders the
            // default Eachqi view with the same ViewData.
            if (pageinfo.Ismany == 1)
            {
                return View("EachqiMany");
            } else
            {
                return View();
            }
        }


        /// <summary>
        /// Attribute listing order has no effect here; the Order values still put the cache
        /// attribute before LoginFilter, as in Eachqi.
        /// </summary>
        [OutputCache(Duration = 863, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
		[LoginFilter(Order = 2)]
        public ActionResult Edition(string yyyy, string mm, string dd ,string pageen)
        {
            this.Response.Cache.SetOmitVaryStar(true);
			string Limitmsg = Mvcbll.VersionLimit.TrialFinish();
			if (Limitmsg.Length>5)
			{
				this.Response.Write(Limitmsg);
				return new EmptyResult();
	  
			}
            int E_type = Fun.Toint(this.ViewData["E_type"].ToString());
            string webd = this.ViewData["Webd"].ToString();

            string issuedate ="";

            E_eachqi qi = new E_eachqi();
            E_eachedition pageinfo = new E_eachedition();
            // pageen is expected to hold at least two '_'-separated parts. For example, "12_A3"
            // splits into "12" and "A3".
            string[] qipagebianhaoen = pageen.Split(new char[] { '_' });


            // A value with no underscore, for example "A3", yields one part and is rejected with a
            // 404 before any lookup. This also keeps the index 1 read below in range.
            if (qipagebianhaoen.Length<2)
            {
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("找不到所在版面!或者版面页网址已更新，请输入新的网址!");  
				return new EmptyResult();
            }

            // Unlike qi_edition, this passes the whole pageen string, so the edition is chosen
            // from it together with the date values. qi may again come back null.
            Mvcbll.E_eacheditionbll.each_edition(yyyy, mm, dd, pageen, ref qi, ref pageinfo);

            if (qi==null)
            {
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
				return new EmptyResult();
            }

            int totalqi = qi.Totalqi;
            issuedate = qi.Issuedate.ToString();
            this.ViewData["eachqi"] = qi;
            // The second segment is the page label shown to readers, for example "A3" from
            // "12_A3". Any further segments are ignored.
            string zbpageName = qipagebianhaoen[1];


            string pName = "";
            // When Fun.Isen is "1" the label is English, for example "Page A3: " plus the title.
            // Otherwise one of two Chinese wordings is used, chosen by Sitesetting.E_type being 0
            // or not.
            if (Fun.Isen=="1")
            {
                pName = "Page " + zbpageName + ": "  + pageinfo.Pagetitle;
            }
            else
            {
                if (Mvcbll.E_settingbll.Sitesetting.E_type == 0)
                {
                    pName = "第" + zbpageName + "版：" + pageinfo.Pagetitle;
                }
                else
                {
                    pName = "第" + zbpageName + "面：" + pageinfo.Pagetitle;
                }
                
            }
            if (qi.Id == 0)
            {
                this.Response.Write("找不到所在刊期!");
                return new EmptyResult();
            }

            this.ViewData["issuedate"] = issuedate;

            string preqilink="";
            string nextqilink = "";

            Mvcbll.E_eachqibll.QiNext(qi.Id, ref preqilink, ref nextqilink);
            this.ViewData["preqihref"] = preqilink;
            this.ViewData["nextqihref"] = nextqilink;

            StringBuilder sbpath = new StringBuilder();
            string eachqiname = E_eachqibll.eachqiname(issuedate, 0, 0);
            sbpath.Append("<a href=\"" + this.ViewData["webd"] + "\" >" + this.ViewData["Sitename"] + "</a>");
            sbpath.Append("<span>&gt;</span><a href=\"" + Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqiname + "</a><span>&gt;</span>");
            this.ViewData["path"] = sbpath.ToString();

            string pagepic = "";
            pageinfo.Pagemap = E_eacheditionbll.Pagemap(pageinfo, pageinfo.Id, ref pagepic);
            pageinfo.Pagepic = pagepic;

            // Same PDF rule as in Eachqi: only relative paths are prefixed, with PaperWebUrl on
            // the mobile site and webd otherwise.
            if (pageinfo.Pagepdf.ToLower().Contains("http://") == false && pageinfo.Pagepdf.ToLower().Contains("https://") == false)
            {              
                if (Fun.IsMobileWeb=="1")
                {
                    pageinfo.Pagepdf = Fun.PaperWebUrl + pageinfo.Pagepdf;
                } 
                else
                {
                    pageinfo.Pagepdf = webd + pageinfo.Pagepdf;
                }
            }

            string prelink = pageinfo.Prelink;
            string nextlink = pageinfo.Nextlink;

            // Same neighbour-link rule as in Eachqi: stored links win, computed ones get webd
            // unless they are the "no" marker.
            if (prelink == "")
            {
                E_eacheditionbll.EditionNext(qi.Id, pageinfo.Id, issuedate, ref prelink, ref nextlink);

                if (prelink != "no")
                {
                    prelink = webd + prelink;
                }

                if (nextlink != "no")
                {
                    nextlink = webd + nextlink;
                }
            }

            pageinfo.Prelink = prelink;
            pageinfo.Nextlink = nextlink;

            this.ViewData["newslist"] = E_newsbll.Contentlist(pageinfo.Id, issuedate);

			#region 指定样式列表
			string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(this.HttpContext);
			switch (skinname)
			{
                case "hniu":
                    this.ViewData["tjnewslist"] = E_newsbll.Newslist(6, qi.Id, 0,1);
					break;
				default:
					break;
			}
			#endregion 



            this.ViewData["editionlist"] = E_eacheditionbll.Editionlist(qi.Id, issuedate);

            string powersrc = webd + "jquery/powerby";
            this.ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + powersrc + "\"></script>";

            // Same script selection as in Eachqi, appended after Pagemap has been rebuilt above.
            if (Data.ProductType==0)
            {
                pageinfo.Pagemap = pageinfo.Pagemap.ToString() + this.ViewData["copyright"].ToString();
            }
            else
            {
                string title_ad_js = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                pageinfo.Pagemap = pageinfo.Pagemap.ToString() + title_ad_js;
            }

          

            if (Mvcbll.E_settingbll.Sitesetting.Isfee == 1 || Mvcbll.E_settingbll.Sitesetting.Isuserlogin==1)
            {               
                string feejssrc = webd + "jquery/feeright?issuedate=" + Fun.Totime(issuedate).ToShortDateString() + "&qiid=" + qi.Id + "&numid=" + pageinfo.Numberid;
                string clijsstr = "var feejs='" + feejssrc + "&tmp='+ Math.random();loadAsyncScript(feejs,function(){});";
                string out_feejs_js = "<script  type=\"text/javascript\">" + clijsstr + "</script>";
                pageinfo.Pagemap = pageinfo.Pagemap.ToString() + out_feejs_js;
            }



            this.ViewData["edition"] = pageinfo;

			string E_pid = "0";
            
            string topmenu = "";
            if (Fun.Isnews == "1")
            {
                E_classbll bll_E_class = new E_classbll();
                topmenu = bll_E_class.Con(0, E_pid,0);
            }
            
            this.ViewData["topmenu"] = topmenu;            
			this.ViewData["ishome"] = E_pid;

            Datetimeshow ds = new Datetimeshow();
			this.ViewData["today"] = ds.nowstr(0);
            this.ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);

            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);
            this.ViewData["footmenu"] = footmenu;

            E_linkbll bll_E_link = new E_linkbll();
            List<E_link> linklist = new List<E_link>();
            linklist = bll_E_link.linklist(100, 0, 0);
            this.ViewData["links"] = linklist;
            

            this.ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paperhost.example/\" target=\"blank\">paperhost.example</a></span>";



            // The current-page link is rebuilt from the edition id and the page label. For
            // example, Id 12 and label "A3" give "12_A3", which is passed to eachedition_d with
            // the issue date.
            string zbpagename2 = pageinfo.Id + "_" + zbpageName;
            string NowPagelink = Linkeachedition.eachedition_d(issuedate, zbpagename2, 0);
            this.ViewData["nowpagelink"] = NowPagelink;

            // Unlike Eachqi, the title also carries the page label after the qi name, for example
            // "...&lt;name&gt; Page A3: title".
            this.ViewData["Title"] = this.ViewData["Title"] + "&lt;" + eachqiname + "&gt; " + pName;
            this.ViewData["Keywords"] = pageinfo.Pagetitle + "," + this.ViewData["Keywords"];
            this.ViewData["Description"] = pageinfo.Pagetitle + "," + this.ViewData["Description"];


            // Ismany set to 1 switches to the EditionMany view, in the same way Eachqi does.
            if (pageinfo.Ismany == 1)
            {
                return View("EditionMany");
            }
            else
            {
                return View();
            }
        }




		/// <summary>
		/// The shortest cache duration of these actions. The same Order rule puts the cache
		/// attribute before LoginFilter.
		/// </summary>
		[LoginFilter(Order = 2)]
        [OutputCache(Duration = 320, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        public ActionResult View(string yyyy, string mm, string dd, int? id, string page)
        {
            this.Response.Cache.SetOmitVaryStar(true);
            int newsid = 0;
			// A missing id is answered with a 404 before the trial-limit check, so this branch
			// never reports the trial message.
			if (id.HasValue)
			{
				newsid = id.Value;
				
			}
			else
			{
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("没有找到记录！");
				return new EmptyResult();

			}
            string Limitmsg = Mvcbll.VersionLimit.TrialFinish();
			if (Limitmsg.Length>5)
			{
				this.Response.Write(Limitmsg);
				return new EmptyResult();
	  
			}

            // page defaults to "1" both when absent (null) and when empty. Any other text is
            // passed through as CurPage without parsing.
            string pagenum = "1";
            string tmpPage=  "1";
            if (page != null)
                tmpPage = page;
            if (tmpPage == "")
                tmpPage = "1";
            pagenum = tmpPage;
            this.ViewData["CurPage"] = pagenum;

            int E_type = Fun.Toint(this.ViewData["E_type"].ToString());
            string issuedate = "";
            string webd = this.ViewData["Webd"].ToString();

            string pagemap = "";
            string pagename = "";
            string NewKeywords = "";
            string NewDescription = "";

            E_news news = new E_news();
            // Returns the news record and fills the image map, page name, keywords and description
            // by reference. A null result means no such news id.
            news = E_newsbll.GetNews(newsid,ref pagemap,ref pagename,ref NewKeywords,ref NewDescription);

            if (news==null)
            {
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("没有找到新闻记录！");
				return new EmptyResult();

            }

            // A news item marked Isrefer does not render. Its Referurl is handed to Fun.To301mvc
            // and an empty result is returned.
            if (news.Isrefer==true)
            {
                Fun.To301mvc(news.Referurl);
                return new EmptyResult();
            }


            

            int editionid_sigle = 0;
            string editionid_new="";
            string oldeditionstr="0";
            oldeditionstr = news.Editionids;
            // Editionids may hold several comma-separated ids, and only the first is used. For
            // example, "5,7" gives "5" and then 5, a single "9" gives 9, and an empty string
            // leaves editionid_sigle at 0.
            string[] str_eids = oldeditionstr.Split(new char[] {','});
            if (str_eids.Length>1)
            {
                editionid_new = str_eids[0];
            } 
            else
            {
                editionid_new = oldeditionstr;
            }
            // The length check skips Fun.Toint for an empty id, so the value stays 0.
            if (editionid_new.Length>0)
            {
                editionid_sigle = Fun.Toint(editionid_new);
            }
            this.ViewData["editionid_sigle"] = editionid_sigle;


            E_eachqi qi = new E_eachqi();
            E_eachedition pageinfo = new E_eachedition();
            // The qi and edition are looked up from the news record's Qiid and the first edition
            // id, not from the route date values.
            Mvcbll.E_eacheditionbll.view_edition(news.Qiid,editionid_sigle,ref qi, ref pageinfo);

            if (qi==null)
            {
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
				return new EmptyResult();
            }

            int totalqi = qi.Totalqi;
            issuedate = qi.Issuedate.ToString();
            this.ViewData["eachqi"] = qi;

            this.ViewData["newsid"] = newsid;

            string preqilink = "";
            string nextqilink = "";

            Mvcbll.E_eachqibll.QiNext(qi.Id, ref  preqilink, ref nextqilink);
            this.ViewData["preqihref"] = preqilink;
            this.ViewData["nextqihref"] = nextqilink;

            // Pagename here is the edition's page label. It forms the same English or Chinese
            // edition caption as in Edition and is used later in the title.
            string pName = pageinfo.Pagename;
            string editionname = "";
            if (Fun.Isen=="1")
            {
                editionname = "Page " + pName + ": " + pageinfo.Pagetitle;
            }
            else
            {
                if (Mvcbll.E_settingbll.Sitesetting.E_type == 0)
                {
                    editionname = "第" + pName + "版：" + pageinfo.Pagetitle;
                }
                else
                {
                    editionname = "第" + pName + "面：" + pageinfo.Pagetitle;
                }
                
            }
         
            this.ViewData["issuedate"] = issuedate;
            // Numberid is prefixed with "00" and passed to Fun.right with length 2. The result is
            // also reused by the "blue" skin caption below.
            this.ViewData["numberid"] = Fun.right("00" + pageinfo.Numberid, 2);
            string pagename2 = pageinfo.Id + "_" + pName;
            string NowPagelink = Linkeachedition.eachedition_d(issuedate, pagename2, 0);
            this.ViewData["nowpagelink"] = NowPagelink;
            string eachqiname = E_eachqibll.eachqiname(issuedate, 0, 0);

            StringBuilder sbpath = new StringBuilder();
            // The breadcrumb starts with a fixed Chinese home label instead of
            // ViewData["Sitename"] as in the other actions.
            sbpath.Append("<a href=\"" + this.ViewData["webd"] + "\" >" + "首页" + "</a>");
            sbpath.Append("<span>&gt;</span><a href=\"" + Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqiname + "</a><span>&gt;</span>");
            this.ViewData["path"] = sbpath.ToString();

            // UrlReferrer is null when the browser sent no Referer header, and that null is stored
            // as-is.
            this.ViewData["fromurl"] = this.Request.UrlReferrer;


            string pagepic = "";
            // The image map is built for the first edition id taken from the news record, rather
            // than for pageinfo.Id as in the other actions.
            pageinfo.Pagemap = E_eacheditionbll.Pagemap(pageinfo, editionid_sigle, ref pagepic);
            pageinfo.Pagepic = pagepic;

            if (pageinfo.Pagepdf.ToLower().Contains("http://") == false && pageinfo.Pagepdf.ToLower().Contains("https://") == false)
            {
                if (Fun.IsMobileWeb=="1")
                {
                    pageinfo.Pagepdf = Fun.PaperWebUrl + pageinfo.Pagepdf;
                } 
                else
                {
                    pageinfo.Pagepdf = webd + pageinfo.Pagepdf;
                }
            }

            int infoid = 0;
     
            infoid = news.Infoid;
            // A script tag pointing at jquery/Updatehits with the news Infoid is passed to the
            // view as ViewData["updatehits"].
            string updatehitssrc = webd + "jquery/Updatehits?infoid=" + infoid;
            this.ViewData["updatehits"] = "<script type=\"text/javascript\" src=\"" + updatehitssrc + "\"></script>";

            string str_sh = "";
            // A query value sh=top blanks that script, so such requests render without the
            // hit-counter call.
            if (this.Request.QueryString["sh"] != null)
            {
                str_sh = this.Request.QueryString["sh"].ToString();
            }
            if (str_sh == "top")
            {
                this.ViewData["updatehits"] = "";
            }


            string prelink = pageinfo.Prelink;
            string nextlink = pageinfo.Nextlink;

            // Edition neighbours are resolved with editionid_sigle, following the same
            // empty-means-compute and "no" rules as the other actions.
            if (prelink == "")
            {
                E_eacheditionbll.EditionNext(qi.Id, editionid_sigle, issuedate, ref prelink, ref nextlink);

                if (prelink != "no")
                {
                    prelink = webd + prelink;
                }

                if (nextlink != "no")
                {
                    nextlink = webd + nextlink;
                }
            }

            pageinfo.Prelink = prelink;
            pageinfo.Nextlink = nextlink;

            string endpagelink = "";


            string jsrun = "";
            // The fee/login script is kept in jsrun as well as appended, because the "mobilezgkyb"
            // skin below reuses it. When both settings are off, jsrun stays "".
            if (Mvcbll.E_settingbll.Sitesetting.Isfee == 1 || Mvcbll.E_settingbll.Sitesetting.Isuserlogin==1)
            {
                string webrun = webd + "jquery/feeright?issuedate=" + Fun.Totime(issuedate).ToShortDateString() + "&qiid=" + qi.Id + "&numid=" + pageinfo.Numberid;
                string webrun000 = "var feejs='" + webrun + "&tmp='+ Math.random();loadAsyncScript(feejs,function(){});";
                jsrun =  "<script  type=\"text/javascript\">" + webrun000 + "</script>";
                pageinfo.Pagemap = pageinfo.Pagemap.ToString() + jsrun;          
            }


            // The skin decides which extra data is loaded. Only some branches set editionlist, and
            // issueday is set in every branch except "kenli", "jxshui" and "gdcp". Views for a
            // skin must use only the entries its branch fills.
            string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(this.HttpContext);
            switch (skinname)
            {
                case "blue":
                    this.ViewData["issueday"] = "《" + Data.Bkname + "》（" + Datetimeshow.Dateshow(Fun.Totime(issuedate), 2) + "&nbsp; " + this.ViewData["numberid"] + " 版）";                                   
                    
                    break;
                case "kenli":
                    this.ViewData["editionlist"] = E_eacheditionbll.Editionlist(qi.Id, issuedate);
                    break;
                case "jxshui":
                    // The "jxshui" skin also needs the link of the last edition in the list, which
                    // becomes pageinfo.Endlink below.
                    List<E_eachedition> bkedtList = E_eacheditionbll.Editionlist(qi.Id, issuedate);
                    this.ViewData["editionlist"] = bkedtList;

                    int forind = 0;
                    // The counter reaches Count only on the final element, so endpagelink ends up
                    // as the last edition's Pagelink. With an empty list it stays "".
                    foreach (E_eachedition currEdt in bkedtList)
                    {
                        forind++;
                        if (forind == bkedtList.Count)
                        {
                            endpagelink = currEdt.Pagelink;
                        }
                    }                   
                    break;
                case "gdcp":
                    this.ViewData["editionlist"] = E_eacheditionbll.Editionlist(qi.Id, issuedate);
                    break;

				case "mobilezgkyb":
					this.ViewData["issueday"] = nowstr(Fun.Totime(issuedate));
					
					if (Fun.IsMobileWeb=="1")
					{
						this.ViewData["editionlist"] = E_eacheditionbll.Editionlist(qi.Id, issuedate);
					}

                    // On "mobilezgkyb" the image map built above is thrown away and replaced by
                    // the fee script alone. That is "" when fees and login are both off, and
                    // scripts added later still append to it.
                    pageinfo.Pagemap = jsrun;

					break;
                case "mobileslide":
                    this.ViewData["issueday"] = nowstr(Fun.Totime(issuedate));
                    this.ViewData["editionlist"] = E_eacheditionbll.Editionlist(qi.Id, issuedate);
                    break;
                default:
                    this.ViewData["issueday"] = nowstr(Fun.Totime(issuedate));
                    if (Fun.IsMobileWeb == "1")
                    {
                        this.ViewData["editionlist"] = E_eacheditionbll.Editionlist(qi.Id, issuedate);
                    }

                    break;
            }


            // Endlink is set for every skin, but it is non-empty only after the "jxshui" branch
            // has run.
            pageinfo.Endlink = endpagelink;
            
            this.ViewData["edition"] = pageinfo;

            string prelink1 = news.Prelink;
            string nextlink2 = news.Nextlink;
            string pretitle1 = "";
            string nexttitle2 = "";
            // News neighbours follow the same rule as edition links: stored links are kept, and an
            // empty Prelink makes EnewsNext fill both links and both titles by reference, without
            // any webd prefix.
            if (prelink1 == "")
            {
                E_newsbll.EnewsNext(editionid_sigle, newsid, issuedate, ref prelink1, ref nextlink2, ref pretitle1, ref nexttitle2);

                news.Prelink = prelink1;
                news.Nextlink = nextlink2;
                news.Pretitle = pretitle1;
                news.Nexttitle = nexttitle2;
            }

            
            string E_pid = "0"; 
            string topmenu = "";
            if (Fun.Isnews == "1")
            {
                E_classbll bll_E_class = new E_classbll();
                topmenu = bll_E_class.Con(0, E_pid,0);
            }

            this.ViewData["topmenu"] = topmenu;
			this.ViewData["ishome"] = E_pid;

            Datetimeshow ds = new Datetimeshow();
			this.ViewData["today"] = ds.nowstr(0);
            this.ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);


            string powersrc = webd + "jquery/powerby";
            this.ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + powersrc + "\"></script>";
            if (Data.ProductType==0)
            {
                news.Content = news.Content + this.ViewData["copyright"].ToString();
            }
            else
            {
                string title_ad_js = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                pageinfo.Pagemap = pageinfo.Pagemap.ToString() + title_ad_js;
            }


            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);

            E_linkbll bll_E_link = new E_linkbll();
            List<E_link> linklist = new List<E_link>();
            linklist = bll_E_link.linklist(100, 0, 0);
            this.ViewData["links"] = linklist;


            this.ViewData["footmenu"] = footmenu;
            this.ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paperhost.example/\" target=\"blank\">paperhost.example</a></span>";


            // "<br>" markers in the stored page name are removed before the name is used in Title,
            // Keywords and Description.
            pagename = pagename.Replace("<br>","");

            // The news page name comes first in the title, followed by the site title, the qi name
            // in escaped brackets and the edition caption.
            this.ViewData["Title"] = pagename + "_" + this.ViewData["Title"] + "&lt;" + eachqiname + "&gt;" + editionname;
            // Keywords from the news record replace the site keywords entirely when non-empty.
            // Otherwise the page name is put in front of the site keywords.
            if (NewKeywords != "")
            {
                this.ViewData["Keywords"] = NewKeywords;
            }
            else
            {
                this.ViewData["Keywords"] = pagename + "," + this.ViewData["Keywords"];
            }
            
            // A stored description shorter than two characters counts as missing, so for example a
            // single space falls back to page name plus site description.
            if (NewDescription.Length<2)
            {
                this.ViewData["Description"] = pagename + "," + this.ViewData["Description"];
            }
            else
            {
                this.ViewData["Description"] = NewDescription;
            }
            
            // The news record is the model for both the ViewMany and the default view, and Ismany
            // picks between them.
            if (pageinfo.Ismany == 1)
            {
                return View("ViewMany",news);
            }
            return View(news);

        }

        /// <summary>
        /// ck排行新闻
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 560, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
		[LoginFilter(Order = 2)]
        [ValidateInput(false)]
        public ActionResult Topnews(string issuedate)
        {
            // Ranking page for one issue date. It returns a 404 when the date does not parse or no
            // qi matches. ValidateInput(false) turns off request validation for this action.
            this.Response.Cache.SetOmitVaryStar(true);
			string Limitmsg = Mvcbll.VersionLimit.TrialFinish();
			if (Limitmsg.Length>5)
			{
				this.Response.Write(Limitmsg);
				return new EmptyResult();
	  
			}
            int E_type = Fun.Toint(this.ViewData["E_type"].ToString());
            string webd = this.ViewData["Webd"].ToString();

            DateTime nowdate;
            // A parseable date is rewritten to its short date string in the current culture, so
            // different input spellings of the same date reach getqi in one form.
            if (DateTime.TryParse(issuedate, out nowdate))
            {
                issuedate = nowdate.ToShortDateString();
            } 
            else
            {
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("没有找到新闻排行记录！");
				return new EmptyResult();
            }





            E_eachqi qi = new E_eachqi();
            // The qi is looked up by the normalised date string. An Id of 0 is the not-found
            // result checked next.
            qi = E_eachqibll.getqi(issuedate);

            this.ViewData["eachqi"] = qi;

            if (qi.Id == 0)
            {
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("找不到所在刊期!");
				return new EmptyResult();
	  
            }

            this.ViewData["issuedate"] = issuedate;



            return View();
        }



        /// <summary>
        /// 版面导航
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 230, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
		[LoginFilter(Order = 2)]
        public ActionResult Menu(string yyyy, string mm, string dd)
        {
            // Builds the edition navigation page for a date. The qi and edition are resolved as in
            // Eachqi, and the model is the list of editions for that qi.
            this.Response.Cache.SetOmitVaryStar(true);
			string Limitmsg = Mvcbll.VersionLimit.TrialFinish();
			if (Limitmsg.Length>5)
			{
				this.Response.Write(Limitmsg);
				return new EmptyResult();
	  
			}
            int E_type = Fun.Toint(this.ViewData["E_type"].ToString());
            string webd = this.ViewData["Webd"].ToString();

            string issuedate = "";

            E_eachqi qi = new E_eachqi();
            E_eachedition pageinfo = new E_eachedition();
            // The same ref lookup as in Eachqi, with the same null check. There is no separate Id
            // 0 check in this action.
            Mvcbll.E_eacheditionbll.qi_edition(yyyy, mm, dd,ref qi, ref pageinfo);
			if (qi==null)
			{
				this.Response.StatusCode = 404;
				this.Response.Clear();
				this.Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
				return new EmptyResult();
			}

            int totalqi = qi.Totalqi;
            issuedate = qi.Issuedate.ToString();
            this.ViewData["eachqi"] = qi;
            string pName = pageinfo.Pagename;

            // The fixed Chinese label is appended to the qi name in Title, Keywords and
            // Description below.
            string pname = "版面导航";

            string preqilink = "";
            string nextqilink = "";

            Mvcbll.E_eachqibll.QiNext(qi.Id, ref preqilink, ref nextqilink);
            this.ViewData["preqihref"] = preqilink;
            this.ViewData["nextqihref"] = nextqilink;

            string eachqiname = E_eachqibll.eachqiname(issuedate, 0, 0);
            this.ViewData["eachqinname"] = eachqiname;
            this.ViewData["issuedate"] = issuedate;

            StringBuilder sbpath = new StringBuilder();
            sbpath.Append("<a href=\"" + this.ViewData["webd"] + "\" >" + this.ViewData["Sitename"] + "</a>");
            sbpath.Append("<span>&gt;</span><a href=\"" + Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqiname + "</a><span>&gt;</span>");
            this.ViewData["path"] = sbpath.ToString();

            string pagepic = "";
            pageinfo.Pagemap = E_eacheditionbll.Pagemap(pageinfo, pageinfo.Id, ref pagepic);
            pageinfo.Pagepic = pagepic;

            if (pageinfo.Pagepdf.ToLower().Contains("http://") == false && pageinfo.Pagepdf.ToLower().Contains("https://") == false)
            {
                if (Fun.IsMobileWeb == "1")
                {
                    pageinfo.Pagepdf = Fun.PaperWebUrl + pageinfo.Pagepdf;
                }
                else
                {
                    pageinfo.Pagepdf = webd + pageinfo.Pagepdf;
                }
            }

            List<E_eachedition> menulist = new List<E_eachedition>();
            // Geteditions is keyed only by qi.Id, unlike Editionlist in the other actions, which
            // also takes issuedate.
            menulist = E_eacheditionbll.Geteditions(qi.Id);

            

            this.ViewData["edition"] = pageinfo;

			string E_pid = "0";
           

            string topmenu = "";

            if (Fun.Isnews == "1")
            {
                E_classbll bll_E_class = new E_classbll();
                topmenu = bll_E_class.Con(0, E_pid,0);
            }
            
            this.ViewData["topmenu"] = topmenu;
			this.ViewData["ishome"] = E_pid;

            Datetimeshow ds = new Datetimeshow();
			this.ViewData["today"] = ds.nowstr(0);
            this.ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);


            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);
            this.ViewData["footmenu"] = footmenu;
            this.ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.paperhost.example/\" target=\"blank\">paperhost.example</a></span>";

            // Here the site title comes first, followed by "_", the qi name and the fixed label,
            // without the escaped brackets used elsewhere.
            this.ViewData["Title"] = this.ViewData["Title"] + "_" + eachqiname + pname + "";
            this.ViewData["Keywords"] = this.ViewData["Keywords"] + "," + eachqiname + pname + "";
            this.ViewData["Description"] = this.ViewData["Description"] + "," + eachqiname + pname + "";

            // The edition list is the model; the current edition is still passed through
            // ViewData["edition"].
            return View(menulist);

        }


        /// <summary>
        /// The only action whose cache varies by query values: pg, tl and sort each produce
        /// separate cached copies.
        /// </summary>
        [OutputCache(Duration = 890, VaryByParam = "pg;tl;sort", VaryByCustom = "usercache", Order = 1)]
		[LoginFilter(Order = 2)]
        public ActionResult Catalog(string classen,int id)
        {
            this.Response.Cache.SetOmitVaryStar(true);
            int newsclassid = id;


            int E_type = Fun.Toint(this.ViewData["E_type"].ToString());
            string webd = this.ViewData["Webd"].ToString();
            Datetimeshow ds = new Datetimeshow();
            E_classbll bll_E_class = new E_classbll();

            
			string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(this.HttpContext);





			string nowclassPath = "";
            string oneclassid = "0";
            E_class eclass = new E_class();
            // Fills the HTML path to this class, the id of its top-level class (as a string) and
            // the class record, all by reference from id.
            E_classbll.Classoutstr(id, 0, ref nowclassPath, ref oneclassid , ref eclass);
            this.ViewData["oneclassid"] = oneclassid;


			this.ViewData["classname"] = eclass.Classname;

            // The catalog breadcrumb is the class path wrapped in separator spans, with no site or
            // qi link in front.
            StringBuilder sbpath = new StringBuilder();
            sbpath.Append("<span>&gt;</span>");
            sbpath.Append(nowclassPath);
            sbpath.Append("<span>&gt;</span>");
            this.ViewData["path"] = sbpath.ToString();

            string classlist = "";
            // The class list is built from the top-level class id with the current class id passed
            // alongside it.
            classlist = bll_E_class.Classlist(0,Fun.Toint(oneclassid) , newsclassid);
            this.ViewData["classlist"] = classlist;


            // The class list URL is the base for the paging links that Newspagelist writes into
            // pagemsg.
            string prelink= Linkclass.list(classen, newsclassid);
            List<E_news> ENewsList = new List<E_news>();
            string pagemsg = "";
            int rowTotalCount = 0;
            // News is selected by the class Parentpath. The call fills the page of items, the
            // total row count and the pager HTML by reference.
            E_newsbll.Newspagelist(eclass.Parentpath,0, prelink,0, ref ENewsList,ref rowTotalCount, ref pagemsg);

            this.ViewData["pagemsg"] = pagemsg;
            this.ViewData["total"] = rowTotalCount;
            




            string E_pid = "0";
            string topmenu = "";


            // The "blue" skin uses menu mode 2 and date format 0. Every other skin uses mode 1
            // with the top-level class id, and date format 1.
            switch (skinname)
            {
                case "blue":
                    this.ViewData["today"] = ds.nowstr(0);
                    if (Fun.Isnews == "1")
                    {
                        topmenu = bll_E_class.Con(2, "0", 0);
                    }
                    
                    this.ViewData["topmenu"] = topmenu;
                    this.ViewData["today"] = ds.nowstr(0);
                    break;
                default:
                    topmenu = "";
                    if (Fun.Isnews == "1")
                    {
                        E_classbll bll_E_class1 = new E_classbll();
                        topmenu = bll_E_class1.Con(1, E_pid, Fun.Toint(oneclassid));
                    }
                    
                    this.ViewData["topmenu"] = topmenu;
                    this.ViewData["today"] = ds.nowstr(1);
                    break;
            }



            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);
            this.ViewData["footmenu"] = footmenu;
            this.ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a href=\"http://www.paperhost.example/\" title=\"数字报刊解决方案提供商\" target=\"blank\">paperhost.example</a></span>";

            this.ViewData["Title"] = eclass.Classname + "_" + this.ViewData["Title"];
            this.ViewData["Keywords"] = eclass.Classname + "," + this.ViewData["Keywords"];
            this.ViewData["Description"] = eclass.Classname + "," + this.ViewData["Description"];
            return View(ENewsList);
        }

        /// <summary>
        /// Formats a date as Dateshow style 4, a space, then the weekday from Datetimeshow. View
        /// uses it for the issueday caption.
        /// </summary>
        protected string nowstr(DateTime qitime)
        {
            StringBuilder sb = new StringBuilder();
            Datetimeshow ds = new Datetimeshow();
            sb.Append(Datetimeshow.Dateshow(qitime, 4));
            sb.Append(" ");
            sb.Append(ds.weekday(qitime));

            return sb.ToString();
        }



        /// <summary>
        /// 报业专用新闻图片
        /// </summary>
        /// <returns></returns>
        [ValidateInput(false)]
        public ActionResult Printimg()
        {
            this.Response.Cache.SetOmitVaryStar(true);
            string imgsrc = "";
            // Not cached and not behind LoginFilter. Printimg takes the src query value through
            // Fun.rep and passes it to the view as "printimg", leaving it empty when src is
            // absent. ValidateInput(false) lets src skip request validation.
            if (this.Request.QueryString["src"] != null)
                imgsrc = Fun.rep(this.Request.QueryString["src"]);
            this.ViewData["printimg"] = imgsrc;
            return View();
        }

    }
}
