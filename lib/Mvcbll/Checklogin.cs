/*
 * Checks login state for admin and member pages, using the session and the cookie classes.
 * Admincheck refills an empty admin session from the Admin_ cookies when cookie login is enabled,
 * and redirects to the login page if there is still no admin. Usercheck and Userout work only with
 * cookies.
 */
using System;
using System.Web;
using System.Web.SessionState;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 登录检查
    /// </summary>
    public class Checklogin
    {
        /// <summary>
        /// 后台: 管理员没有登录时转到登录页; 会话已过期而保存了登录 cookie 时从 cookie 恢复
        /// </summary>
        public void Admincheck()
        {
            HttpSessionState session = HttpContext.Current.Session;
            // The session is restored only when all three hold: the session is empty, AdminIscooke
            // is "1" and the encrypted Adminuser cookie is not empty.
            if (session["Adminuser"] == null && Fun.AdminIscooke == "1" && Admincookie.Getcookie("Adminuser", true) != "")
            {
                session["Adminuser"] = Admincookie.Getcookie("Adminuser", true);
                // Each cookie is read with the same encrypt flag it had when saved; Id, Jbname and
                // Adminname are plain.
                session["Id"] = Admincookie.Getcookie("Id", false);
                session["Jbid"] = Admincookie.Getcookie("Jbid", true);
                session["Jbname"] = Admincookie.Getcookie("Jbname", false);
                session["Adminname"] = Admincookie.Getcookie("Adminname", false);
                // The flags are stored as text, and only the exact "True" that bool.ToString
                // produces becomes true.
                session["ismanage"] = Admincookie.Getcookie("ismanage", true) == "True";
                session["haodel"] = Admincookie.Getcookie("haodel", true) == "True";
                session["menus"] = Admincookie.Getcookie("menus", true);
            }
            if (session["Adminuser"] == null)
            {
                // With endResponse true, the request ends here and no later code in the page runs.
                HttpContext.Current.Response.Redirect(Fun.Webdirectory + Fun.ManageDirectory + "/login/Default.aspx", true);
            }
        }

        /// <summary>
        /// 前台: 会员是否已登录
        /// </summary>
        public bool Usercheck()
        {
            // A member counts as logged in when the encrypted User_user_en cookie decrypts to a
            // non-empty value.
            return Usercookie.Getcookie("user_en", true) != "";
        }

        /// <summary>
        /// 前台: 会员退出, 清除登录和套餐的 cookie
        /// </summary>
        public void Userout()
        {
            // The leading-dot domain must match the one used when these cookies were saved, or the
            // browser keeps them.
            string domain = Fun.Domain != "" ? "." + Fun.Domain : "";
            Usercookie.Delcookie(domain);
            foreach (string name in new[] { "packageid", "starttime", "endtime" })
            {
                // The package cookies are overwritten with empty session cookies rather than
                // expired.
                Packagecookie.Savecookie(name, "", domain, false);
            }
            // memberlogin is deleted with no domain, matching a host-only cookie.
            Ck.DelCookie("memberlogin");
        }
    }
}
