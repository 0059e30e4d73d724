/*
 * Sets up the front end at application start: it replaces all view engines with the skin-aware one
 * and registers routes. It then keys output caching by skin and member, and makes Content-Type
 * carry a charset.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using FeiShareLibrary;
using MvcViewEngine;

namespace Obvavo
{
    /// <summary>
    /// 网站应用程序 (Global.asax): 前台的路由和按模板查找视图
    /// </summary>
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            // Clearing first leaves SkinViewEngine as the only engine, so the default Web Forms
            // and Razor engines no longer resolve views.
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new SkinViewEngine());
            RouteCollection routes = RouteTable.Routes;
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("{resource}.aspx/{*pathInfo}");
            // 阅读: 刊期, 版面, 版面导航, 文章 (Linkeachqi, Linkeachedition, Linknews), 分类列表 (Linkclass); 电子杂志版的 content/ 由 Magazine 显示, magazine/ 总是由 Magazine 显示
            string reader = Data.PriceType == 5 || Data.PriceType == 6 ? "Magazine" : "Content";
            // There are two route sets. content/ and catalog/ go to the reader controller chosen
            // above, and magazine/ and magazine/catalog/ always go to Magazine. With PriceType 5,
            // content/{yyyy}-{mm}/{dd}/node_2.html maps to Magazine.Edition.
            foreach (string[] r in new[] { new[] { "content/", "catalog/", reader }, new[] { "magazine/", "magazine/catalog/", "Magazine" } })
            {
                routes.MapRoute(null, r[0] + "{yyyy}-{mm}/{dd}", new { controller = r[2], action = "Eachqi" });
                // Routes match in registration order. Without this route ahead of the {id}_{page}
                // route, node_2.html would bind id "node" and page 2. Likewise menu.html must come
                // before {id}.html, which would take id "menu".
                routes.MapRoute(null, r[0] + "{yyyy}-{mm}/{dd}/node_{pageen}.html", new { controller = r[2], action = "Edition" });
                routes.MapRoute(null, r[0] + "{yyyy}-{mm}/{dd}/menu.html", new { controller = r[2], action = "Menu" });
                // Registered before {id}.html, so 12_3.html binds id 12 and page 3 rather than id
                // "12_3".
                routes.MapRoute(null, r[0] + "{yyyy}-{mm}/{dd}/{id}_{page}.html", new { controller = r[2], action = "View" });
                routes.MapRoute(null, r[0] + "{yyyy}-{mm}/{dd}/{id}.html", new { controller = r[2], action = "View" });
                routes.MapRoute(null, r[1] + "{classen}/{id}", new { controller = r[2], action = "Catalog" });
            }
            routes.MapRoute(null, "content/topnews/{issuedate}", new { controller = "Content", action = "Topnews" });
            routes.MapRoute(null, "about/{enname}.html", new { controller = "About", action = "Index" });
            // Catch-all last; the namespace limits controller lookup to Obvavo.Controllers, so
            // same-named controllers in other namespaces are not picked.
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Main", action = "Index", id = UrlParameter.Optional }, new[] { "Obvavo.Controllers" });
        }

        /// <summary>
        /// 输出缓存: skincache 按模板, usercache 按模板和会员
        /// </summary>
        public override string GetVaryByCustomString(HttpContext context, string custom)
        {
            string skin = new HttpContextWrapper(context).GetSelectSkinName();
            switch (custom)
            {
                case "skincache":
                    return skin;
                case "usercache":
                    // Varies per skin and per member id cookie, so each member gets a separate
                    // cached copy: skin "blue" with user 15 gives "blue:15".
                    return skin + ":" + Usercookie.Getcookie("userid", true);
            }
            // Other strings go to the base, which handles "browser" and otherwise returns null.
            return base.GetVaryByCustomString(context, custom);
        }

        /// <summary>
        /// Content-Type 带上 charset (与 IIS 相同): Mono 只在读过 Response.Charset 之后才写出 charset
        /// </summary>
        protected void Application_PreSendRequestHeaders(object sender, EventArgs e)
        {
            string charset = Response.Charset;
        }
    }
}
