using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using FeiShareLibrary;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 后台登录, 后台框架和菜单, 未登录转到登录页
    /// </summary>
    [Collection("site")]
    public class AdminLoginTests
    {
        private readonly SiteFixture site;

        public AdminLoginTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The login page is loaded first so the postback carries its current hidden fields.
        /// RememberMe is sent only when asked, since an unchecked box posts nothing.
        /// </summary>
        private static HttpResponseMessage Login(Browser browser, string user, string password, string code, bool remember = false)
        {
            string html = browser.Html("admin/login/Default.aspx");
            var form = new Dictionary<string, string>
            {
                ["Login1$UserName"] = user,
                ["Login1$Password"] = password,
                ["verifyCode"] = code,
                ["Login1$LoginButton"] = "登 录"
            };
            if (remember)
            {
                form["Login1$RememberMe"] = "on";
            }
            return browser.Postback("admin/login/Default.aspx", html, form);
        }

        [Fact]
        public void Login_refuses_a_missing_or_wrong_captcha_and_a_password_not_sent_as_md5()
        {
            var browser = new Browser(site);
            // No Captcha() call has been made yet in this browser, so the site answers with the
            // cookie message rather than the captcha message.
            Assert.Contains("您的系统禁用了Cookie，请开启Cookie!", Browser.Text(Login(browser, "admin", Fun.Md5("admin888"), "")));
            browser.Captcha();
            Assert.Contains("请输入正确的验证码!", Browser.Text(Login(browser, "admin", Fun.Md5("admin888"), "")));
            browser.Captcha();
            Assert.Contains("请输入正确的验证码!", Browser.Text(Login(browser, "admin", Fun.Md5("admin888"), "AAAA")));
            browser.Captcha();
            // A password that is not an MD5 is refused before the captcha is checked. The code
            // here is wrong, yet the reply is the illegal-password message, which echoes the raw
            // value.
            Assert.Contains("密码输入非法！admin888", Browser.Text(Login(browser, "admin", "admin888", "AAAA")));
        }

        [Fact]
        public void Login_with_the_captcha_read_off_the_image_refuses_a_wrong_password_and_lets_the_admin_in()
        {
            var browser = new Browser(site);
            string html = "";
            // The code from Captcha() may not be accepted, so the test makes up to three tries
            // until the wrong-password reply appears.
            for (int i = 0; i < 3 && !html.Contains("用户名或密码不对!"); i++)
            {
                string code = browser.Captcha();
                html = Browser.Text(Login(browser, "admin", Fun.Md5("wrong"), code));
            }
            Assert.Contains("用户名或密码不对!", html);

            // Counted only after the failed logins. A success must add exactly one mvc_log row for
            // admin, and refused captcha tries add none.
            int logins = DB.ExecuteScalar("select count(*) from mvc_log where username='admin'");
            HttpResponseMessage answer = null;
            // The test retries until 302 Found, which is the only answer taken as a successful
            // login.
            for (int i = 0; i < 3 && (answer == null || answer.StatusCode != HttpStatusCode.Found); i++)
            {
                string code = browser.Captcha();
                answer = Login(browser, "admin", Fun.Md5("admin888"), code, true);
            }
            Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
            Assert.EndsWith("/admin/Default.aspx", answer.Headers.Location.OriginalString);
            string home = browser.Html("admin/Default.aspx");
            Assert.Contains("管理员 (超级管理员)", home);
            Assert.Contains("Termmanage.aspx", home);
            Assert.Equal(logins + 1, DB.ExecuteScalar("select count(*) from mvc_log where username='admin'"));
            // 记住我: 下次登录时用户名已填好, 记住我仍勾选
            string again = browser.Html("admin/login/Default.aspx");
            Assert.Contains("value=\"admin\" name=\"Login1$UserName\"", again);
            Assert.Contains("name=\"Login1$RememberMe\" checked=\"checked\"", again);
        }

        [Fact]
        public void Admin_home_shows_only_the_menus_of_the_admins_level()
        {
            // The level's menus are read from mvc_adminjb, so the session holds the same list as
            // level 2.
            string menus = DB.ExecuteReader("select menus from mvc_adminjb where id=2").Rows[0][0].ToString();
            var browser = new Browser(site);
            browser.Admin(1, "admin", 2, menus);
            string home = browser.Html("admin/Default.aspx");
            Assert.Contains("Newsmanage.aspx", home);
            Assert.DoesNotContain("Adminmanage.aspx", home);
        }

        [Fact]
        public void Visitor_who_is_not_signed_in_is_sent_to_the_login_page()
        {
            var answer = new Browser(site).Get("admin/Default.aspx");
            Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
            Assert.EndsWith("/admin/login/Default.aspx", answer.Headers.Location.OriginalString);
        }
    }
}
