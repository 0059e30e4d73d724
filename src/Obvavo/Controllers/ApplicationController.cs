/*
 * Base for front-end controllers. On every request, Initialize fills ViewData with site-wide
 * settings and the home SEO text, and derived actions call Appview to add the page frame: menus,
 * date, links and the credit line.
 */
using System.Web.Mvc;
using System.Web.Routing;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;

namespace Obvavo.Controllers
{
    /// <summary>
    /// 前台控制器的基类: 每个请求先放入网站的公用数据 (网站类型, 网站目录, 名称, 标题, 关键字, 描述)
    /// </summary>
    public class ApplicationController : Controller
    {
        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);
            Mvc_seo seo = Mvc_seobll.Homeseo();
            ViewData["E_type"] = E_settingbll.Sitesetting.E_type;
            ViewData["Webd"] = Fun.Webdirectory;
            ViewData["Sitename"] = Data.Bkname;
            // An empty SEO title falls back to the site name; a null title does not equal "" and
            // is passed through as is.
            ViewData["Title"] = seo.Title == "" ? Data.Bkname : seo.Title;
            ViewData["Keywords"] = seo.Keywords;
            ViewData["Description"] = seo.Description;
        }

        /// <summary>
        /// 页面框架: 顶部菜单, 日期, 页脚菜单, 友情链接, 制作单位
        /// </summary>
        protected void Appview()
        {
            // The top menu is built only when Fun.Isnews is "1"; otherwise it is an empty string,
            // so views can output it either way.
            ViewData["topmenu"] = Fun.Isnews == "1" ? new E_classbll().Con(0, "0", 0) : "";
            ViewData["ishome"] = "0";
            ViewData["today"] = new Mvccom.Datetimeshow().nowstr(0);
            ViewData["footmenu"] = Mvc_corp.Con_About(0);
            ViewData["links"] = new E_linkbll().linklist(100, 0, 0);
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.epaper-vendor.example/\" target=\"blank\">epaper-vendor.example</a></span>";
        }
    }
}
