/*
 * Picks and remembers the skin name that the view engine searches first. GetSelectSkinName prefers
 * a non-empty "skin" cookie, then the site setting for the mobile or desktop site, and finally
 * "red"; SelectSkin writes that cookie.
 */
using System.Web;
using FeiShareLibrary;
using Mvcbll;

namespace MvcViewEngine
{
    /// <summary>
    /// 前台模板 (皮肤): 访问者选择的模板 (cookie), 否则后台设置的模板 (电脑版 e_style, 手机版 m_style), 否则 red
    /// </summary>
    public static class ViewEngineExtension
    {
        private const string Cookiename = "skin";

        public static string GetSelectSkinName(this HttpContextBase context)
        {
            HttpCookie cookie = context.Request.Cookies[Cookiename];
            // Any cookie value is accepted as it stands; SkinViewEngine still falls back to red
            // when no such skin folder holds the view.
            if (cookie != null && cookie.Value != "")
            {
                return cookie.Value;
            }
            Sitesetting setting = E_settingbll.Sitesetting;
            // The mobile site is detected only when Fun.IsMobileWeb equals the string "1".
            string skin = setting == null ? "" : (Fun.IsMobileWeb == "1" ? setting.M_style : setting.E_style);
            return skin == "" ? "red" : skin;
        }

        /// <summary>
        /// 记住访问者选择的模板
        /// </summary>
        public static void SelectSkin(this HttpContextBase context, string skinname)
        {
            HttpCookie cookie = new HttpCookie(Cookiename, skinname);
            // No expiry is set, so the choice lasts for the browser session, scoped to the site's
            // directory path.
            cookie.Path = Fun.Webdirectory;
            context.Response.Cookies.Set(cookie);
        }
    }
}
