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
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new SkinViewEngine());
            RouteCollection routes = RouteTable.Routes;
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("{resource}.aspx/{*pathInfo}");
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Main", action = "Index", id = UrlParameter.Optional }, new[] { "Obvavo.Controllers" });
        }

        /// <summary>
        /// Mono 只在读过 Response.Charset 后才在 text/html 的 Content-Type 中写出 charset: 读一次, 只有 alert 脚本的回答也按 utf-8 显示
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            string charset = Response.Charset;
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
                    return skin + ":" + Usercookie.Getcookie("userid", true);
            }
            return base.GetVaryByCustomString(context, custom);
        }
    }
}
