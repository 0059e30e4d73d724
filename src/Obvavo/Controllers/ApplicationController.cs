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
            ViewData["Title"] = seo.Title == "" ? Data.Bkname : seo.Title;
            ViewData["Keywords"] = seo.Keywords;
            ViewData["Description"] = seo.Description;
        }
    }
}
