/*
 * Reads and writes one HTTP cookie per value on the current request and response, each named by a
 * fixed prefix plus the value's name. Ck does the work: Save either encrypts the value with
 * Fun.Encrypt and the key from Fun.Encrypt_Pass or URL-encodes it, and Get must be given the same
 * encrypt flag to undo that. Admincookie, Usercookie, Packagecookie and AdminPasscookie each wrap
 * one shared Ck with its own prefix, so a member's "userid" lives in the cookie "User_userid".
 * Deleting a value means saving an empty cookie that has already expired.
 */
using System;
using System.Web;

namespace FeiShareLibrary
{
    /// <summary>
    /// cookie 读写, 每个值一个 cookie (前缀 + 名称), 需要时加密
    /// </summary>
    public class Ck
    {
        /// <summary>
        /// Prepended to every name; an empty prefix addresses cookies by their bare name, as
        /// DelCookie and SavecookieNopass do.
        /// </summary>
        private readonly string prefix;

        public Ck(string prefix)
        {
            this.prefix = prefix;
        }

        public void Save(string name, string value, string domain, int days, bool encrypt)
        {
            HttpCookie cookie = new HttpCookie(prefix + name, encrypt ? Fun.Encrypt(value, Fun.Encrypt_Pass()) : HttpUtility.UrlEncode(value));
            // Browsers only overwrite or remove a cookie whose name, path and domain all match, so
            // Delete relies on every cookie sharing this "/" path.
            cookie.Path = "/";
            // An empty domain leaves Domain unset, and the browser then ties the cookie to the
            // host that sent it.
            if (domain != "")
            {
                cookie.Domain = domain;
            }
            // A days value of 0 gives a session cookie with no expiry; a negative value such as
            // Delete's -1 sets the expiry one day in the past, so the browser drops the cookie.
            if (days != 0)
            {
                cookie.Expires = DateTime.Now.AddDays(days);
            }
            // Set replaces any cookie of the same name already queued on this response, so the
            // last write in a request wins.
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        public string Get(string name, bool encrypt)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[prefix + name];
            // A missing cookie and a cookie without a value both come back as "", so callers test
            // for "" rather than null.
            if (cookie == null || cookie.Value == null)
            {
                return "";
            }
            // A cookie saved encrypted but read with encrypt false returns the cipher text,
            // URL-decoded.
            return encrypt ? Fun.Decrypt(cookie.Value, Fun.Encrypt_Pass()) : HttpUtility.UrlDecode(cookie.Value);
        }

        public void Delete(string name, string domain)
        {
            // The domain must be the one used when saving, or the browser keeps the original
            // cookie.
            Save(name, "", domain, -1, false);
        }

        /// <summary>
        /// 删除不带前缀的 cookie (如 memberlogin)
        /// </summary>
        public static void DelCookie(string name)
        {
            // Removes bare names such as memberlogin, which Usercookie.SavecookieNopass writes
            // without a prefix.
            new Ck("").Delete(name, "");
        }
    }

    /// <summary>
    /// 管理员登录信息 cookie
    /// </summary>
    public static class Admincookie
    {
        /// <summary>
        /// Admin cookies are always saved with 0 days, so they last only for the browser session.
        /// </summary>
        private static readonly Ck ck = new Ck("Admin_");

        public static void Savecookie(string name, string value, string domain, bool encrypt)
        {
            ck.Save(name, value, domain, 0, encrypt);
        }

        public static string Getcookie(string name, bool encrypt)
        {
            return ck.Get(name, encrypt);
        }
    }

    /// <summary>
    /// 前台会员登录信息 cookie
    /// </summary>
    public static class Usercookie
    {
        private static readonly Ck ck = new Ck("User_");

        /// <summary>
        /// Unlike the other wrappers, encrypt defaults to true here.
        /// </summary>
        public static string Getcookie(string name, bool encrypt = true)
        {
            return ck.Get(name, encrypt);
        }

        public static void Savecookie(string name, string value, string domain, int days, bool encrypt)
        {
            ck.Save(name, value, domain, days, encrypt);
        }

        public static void Savecookie(string name, string value, string domain, bool encrypt)
        {
            ck.Save(name, value, domain, 0, encrypt);
        }

        /// <summary>
        /// 不加密, 不带前缀的 cookie (memberlogin, 页面脚本读取), 保存 days 天
        /// </summary>
        public static void SavecookieNopass(string name, string value, string domain, int days)
        {
            new Ck("").Save(name, value, domain, days, false);
        }

        /// <summary>
        /// 退出: 删除会员的登录 cookie
        /// </summary>
        public static void Delcookie(string domain = "")
        {
            // Only these six names are removed; any other User_ cookie stays.
            foreach (string name in new[] { "user_en", "usernick", "userid", "jbid", "realname", "unionid" })
            {
                ck.Delete(name, domain);
            }
        }
    }

    /// <summary>
    /// 会员订阅的套餐 cookie: packageid, starttime, endtime
    /// </summary>
    public static class Packagecookie
    {
        private static readonly Ck ck = new Ck("Package_");

        public static string Getcookie(string name, bool encrypt)
        {
            return ck.Get(name, encrypt);
        }

        public static void Savecookie(string name, string value, string domain, bool encrypt)
        {
            ck.Save(name, value, domain, 0, encrypt);
        }

        /// <summary>
        /// 订单付款后换成新的套餐
        /// </summary>
        public static void Updatecookie(string name, string value, string domain, bool encrypt)
        {
            // A later write replaces the earlier value on the same response.
            Savecookie(name, value, domain, encrypt);
        }
    }

    /// <summary>
    /// 后台登录页 "记住我" 的 cookie
    /// </summary>
    public static class AdminPasscookie
    {
        private static readonly Ck ck = new Ck("AdminPass_");

        public static void Savecookie(string name, string value, string domain, int days, bool encrypt)
        {
            ck.Save(name, value, domain, days, encrypt);
        }

        public static string Getcookie(string name, bool encrypt)
        {
            return ck.Get(name, encrypt);
        }

        public static void Delcookie()
        {
            // The leading dot matches the domain form used when the remember-me cookies were
            // saved; an empty Fun.Domain deletes host-only cookies.
            string domain = Fun.Domain != "" ? "." + Fun.Domain : "";
            ck.Delete("username", domain);
            ck.Delete("password", domain);
            ck.Delete("isremember", domain);
        }
    }
}
