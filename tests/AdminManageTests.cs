using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using FeiShareLibrary;
using Mvcbll;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 管理员, 管理级别, 后台菜单, 修改密码, 日志, 重启应用, 服务器信息
    /// </summary>
    [Collection("site")]
    public class AdminManageTests
    {
        /// <summary>
        /// This is the name prefix that posted controls get inside the content placeholder.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        /// <summary>
        /// This gives "1,2,3,...,44".
        /// </summary>
        private static readonly string Allmenus = string.Join(",", Enumerable.Range(1, 44));
        private readonly SiteFixture site;

        public AdminManageTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Each call gives a new browser with its own admin session. Menus default to Allmenus.
        /// </summary>
        private Browser Admin(int jbid = 1, string menus = null)
        {
            var browser = new Browser(site);
            browser.Admin(1, "admin", jbid, menus ?? Allmenus);
            return browser;
        }

        /// <summary>
        /// Takes name, value pairs, so the count must be even or pairs[i + 1] throws. Names
        /// starting "__" keep their form, and all others get P, e.g. "Add" becomes P + "Add".
        /// </summary>
        private static Dictionary<string, string> Fields(params string[] pairs)
        {
            var fields = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                fields[pairs[i].StartsWith("__") ? pairs[i] : P + pairs[i]] = pairs[i + 1];
            }
            return fields;
        }

        /// <summary>
        /// 列表中某一行的修改/删除回发 (GridView 的行号)
        /// </summary>
        private static Dictionary<string, string> Row(string html, string text, string command)
        {
            // Takes the first command$N after the cell holding text. Singleline lets .*? cross
            // lines. For ">t3_tom<...Edit$3" the argument is "Edit$3". With no match the row is
            // empty and the argument is just "Edit$".
            string row = Regex.Match(html, ">" + text + "<.*?" + command + @"\$(\d+)", RegexOptions.Singleline).Groups[1].Value;
            return Fields("__EVENTTARGET", P + "GridView1", "__EVENTARGUMENT", command + "$" + row);
        }

        private static string Text(HttpResponseMessage answer)
        {
            return Browser.Text(answer);
        }

        [Fact]
        public void Admins_are_listed_and_edited_and_the_free_edition_refuses_adding_and_deleting()
        {
            // 免费版在添加之前拒绝: 从被拒绝的添加所做的插入开始
            new Mvc_admin().Insert("t3_tom", "汤姆", Fun.Md5(Fun.Md5("tom12345")), 2);
            var browser = Admin();
            string html = browser.Html("admin/Adminmanage.aspx");
            Assert.Contains(">t3_tom<", html);

            var refused = browser.Postback("admin/Adminmanage.aspx", html, Fields("adminuser_txt", "t3_new", "adminname_txt", "新",
                "jbid_txt", "2", "adminpass_txt", Fun.Md5("new12345"), "adminpassI_txt", Fun.Md5("new12345"), "Add", "添加"));
            Assert.Contains("alert('你没有添加管理员权限!')", Text(refused));
            // 只有脚本的回答也要带 charset, 浏览器才能正确显示提示
            Assert.Equal("utf-8", refused.Content.Headers.ContentType.CharSet);
            // The refused add must leave no row behind.
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from mvc_admin where adminuser='t3_new'"));
            Assert.Contains("alert('当前版本不支持管理员管理!')", Text(browser.Postback("admin/Adminmanage.aspx", html, Row(html, "t3_tom", "Delete"))));
            // The refused delete must also leave the row in place.
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from mvc_admin where adminuser='t3_tom'"));

            string form = Text(browser.Postback("admin/Adminmanage.aspx", html, Row(html, "t3_tom", "Edit")));
            Assert.Contains("value=\"t3_tom\"", form);
            Assert.Contains("<option selected=\"selected\" value=\"2\">", form);
            // Posted against form, the page returned by Edit, not html, so the page is in edit
            // mode.
            Assert.Contains("alert('资料修改成功！')", Text(browser.Postback("admin/Adminmanage.aspx", form, Fields("adminuser_txt", "t3_tom2", "adminname_txt", "汤姆二",
                "jbid_txt", "1", "adminpass_txt", Fun.Md5("tom67890"), "adminpassI_txt", Fun.Md5("tom67890"), "Edit", "修改"))));
            var row = DB.ExeDataRow("select adminname,adminpass,jbid from mvc_admin where adminuser='t3_tom2'", null);
            // The stored password is Md5 of the posted Md5, so the row is compared with
            // Fun.Md5(Fun.Md5(...)).
            Assert.Equal(new object[] { "汤姆二", Fun.Md5(Fun.Md5("tom67890")), 1 }, row.ItemArray);
        }

        [Fact]
        public void Levels_are_listed_and_opened_with_their_rights_and_menus_and_the_free_edition_refuses_changes()
        {
            // The level is inserted with SQL because the page refuses adding levels in this
            // edition. Its menus "6,42" drive the checked tree nodes below.
            DB.ExecuteNonQuery("insert into mvc_adminjb (jbname,haosee,adminsee,menus) values (N't3级别',1,1,'6,42')");
            var browser = Admin();
            string html = browser.Html("admin/Adminjbmanage.aspx");
            string form = Text(browser.Postback("admin/Adminjbmanage.aspx", html, Row(html, "t3级别", "Edit")));
            Assert.Contains("value=\"t3级别\"", form);
            Assert.Contains("name=\"ctl00$ContentPlaceHolder1$haosee_txt\" checked=\"checked\"", form);
            Assert.DoesNotContain("name=\"ctl00$ContentPlaceHolder1$haodel_txt\" checked", form);
            // 菜单树: 系统管理 (第 6 组) 与其中的修改密码 (第 4 项) 选中, 其他没有
            Assert.Equal(new[] { "5", "5_3" }, Regex.Matches(form, "TreeView1_cs_([0-9_]+)\" type=\"checkbox\" checked").Cast<Match>().Select(m => m.Groups[1].Value));

            const string refused = "alert('当前版本不支持级别权限管理!')";
            Assert.Contains(refused, Text(browser.Postback("admin/Adminjbmanage.aspx", form, Fields("jbname_txt", "t3改名", "Edit", "修改"))));
            Assert.Contains(refused, Text(browser.Postback("admin/Adminjbmanage.aspx", html, Fields("jbname_txt", "t3新级别", "Add", "添加"))));
            Assert.Contains(refused, Text(browser.Postback("admin/Adminjbmanage.aspx", html, Row(html, "t3级别", "Delete"))));
            // Still one "t3" level, so the rename, the add and the delete all had no effect.
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from mvc_adminjb where jbname like 't3%'"));
        }

        [Fact]
        public void A_menu_node_added_shows_in_the_menu_of_admins_who_hold_it_and_is_edited_and_deleted()
        {
            var browser = Admin();
            string html = browser.Html("admin/Adminmenuadd.aspx?parentid=6");
            Assert.Contains("alert('导航添加成功！')", Text(browser.Postback("admin/Adminmenuadd.aspx?parentid=6", html,
                Fields("parentid_txt", "6", "classname_txt", "t3菜单", "isrefer_txt", "on", "referurl_txt", "T3page.aspx", "sortid_txt", "9", "Add", "添加"))));
            var row = DB.ExeDataRow("select id,depth,parentpath from mvc_adminmenu where classname='t3菜单'", null);
            int id = Fun.Toint(row[0]);
            // A child of node 6 gets depth 2 and parentpath "0,6".
            Assert.Equal(new object[] { id, 2, "0,6" }, row.ItemArray);
            Assert.Contains(">t3菜单 [" + id + "]</a>", browser.Html("admin/Adminmenumanage.aspx"));
            Assert.DoesNotContain("t3菜单", browser.Html("admin/Default.aspx"));
            // The node shows only for a session whose menu list holds its id. This second browser
            // gets "6," + id.
            Assert.Contains("<a href=\"/admin/T3page.aspx\">t3菜单</a>", Admin(1, "6," + id).Html("admin/Default.aspx"));

            string edit = "admin/Adminmenuadd.aspx?action=edit&parentid=6&id=" + id;
            html = browser.Html(edit);
            Assert.Contains("value=\"T3page.aspx\"", html);
            browser.Postback(edit, html, Fields("classname_txt", "t3改名", "referurl_txt", "T3page.aspx", "sortid_txt", "9", "Edit", "修改"));
            Assert.Equal("t3改名", DB.ExeDataRow("select classname from mvc_adminmenu where id=" + id, null)[0]);
            // 不用脚本的浏览器: 服务器端验证显示必填项的提示
            Assert.Contains("请输入名称", Text(browser.Postback(edit, html, Fields("classname_txt", "", "Edit", "修改"))));

            // Deleting takes a plain GET with action=del.
            Assert.Contains("alert('导航删除成功！')", browser.Html("admin/Adminmenuadd.aspx?action=del&id=" + id));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from mvc_adminmenu where id=" + id));
        }

        [Fact]
        public void Pages_of_the_system_menu_send_a_level_without_adminsee_to_noright()
        {
            // Level 2 stands for a level without adminsee. Every system page must answer 302 to
            // Noright.aspx.
            var browser = Admin(2);
            foreach (string page in new[] { "Adminmanage.aspx", "Adminjbmanage.aspx", "Adminmenumanage.aspx", "Adminmenuadd.aspx" })
            {
                var answer = browser.Get("admin/" + page);
                Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
                Assert.StartsWith("/admin/Noright.aspx", answer.Headers.Location.OriginalString);
            }
            string back = site.BaseUrl + "admin/Adminmanage.aspx?page=2&classid=1";
            // A from URL on this site is echoed back HTML-encoded (& as &amp;). A URL on another
            // host gives an empty href.
            Assert.Contains("<a href=\"" + back.Replace("&", "&amp;") + "\"", browser.Html("admin/Noright.aspx?from=" + WebUtility.UrlEncode(back)));
            Assert.Contains("<a href=\"\"", browser.Html("admin/Noright.aspx?from=" + WebUtility.UrlEncode("http://other.example/")));
        }

        [Fact]
        public void An_admin_changes_its_own_password_and_signs_in_with_the_new_one()
        {
            // The row is inserted with the same double MD5 the site stores.
            new Mvc_admin().Insert("t3_pass", "改密码", Fun.Md5(Fun.Md5("old12345")), 2);
            int id = DB.ExecuteScalar("select id from mvc_admin where adminuser='t3_pass'");
            var browser = new Browser(site);
            browser.Admin(id, "t3_pass", 2, "1,2");
            string html = browser.Html("admin/Adminpass.aspx");
            Assert.Contains("value=\"t3_pass\"", html);
            Assert.Contains("alert('修改成功！')", Text(browser.Postback("admin/Adminpass.aspx", html,
                Fields("adminpass_txt", Fun.Md5("new12345"), "adminpassI_txt", Fun.Md5("new12345"), "Add", "修改"))));
            // The raw, non-MD5 password is refused.
            Assert.Contains("alert('密码输入非法！')", Text(browser.Postback("admin/Adminpass.aspx", html,
                Fields("adminpass_txt", "new12345", "adminpassI_txt", "new12345", "Add", "修改"))));
            // 浏览器换了帐号后提交之前打开的表单: 改的是现在登录的帐号
            new Mvc_admin().Insert("t3_pass2", "改密码2", Fun.Md5(Fun.Md5("old12345")), 2);
            int id2 = DB.ExecuteScalar("select id from mvc_admin where adminuser='t3_pass2'");
            var other = new Browser(site);
            other.Admin(id2, "t3_pass2", 2, "1,2");
            other.Postback("admin/Adminpass.aspx", html, Fields("adminpass_txt", Fun.Md5("new23456"), "adminpassI_txt", Fun.Md5("new23456"), "Add", "修改"));
            // The stale form changed t3_pass2, the account signed in on the posting browser.
            Assert.Equal(Fun.Md5(Fun.Md5("new23456")), DB.ExeDataRow("select adminpass from mvc_admin where id=" + id2, null)[0]);

            var login = new Browser(site);
            HttpResponseMessage answer = null;
            // The captcha may be misread, so up to three tries are made. A 302 proves t3_pass
            // still has new12345, untouched by the stale post.
            for (int i = 0; i < 3 && (answer == null || answer.StatusCode != HttpStatusCode.Found); i++)
            {
                string code = login.Captcha();
                answer = login.Postback("admin/login/Default.aspx", login.Html("admin/login/Default.aspx"), new Dictionary<string, string>
                {
                    ["Login1$UserName"] = "t3_pass", ["Login1$Password"] = Fun.Md5("new12345"), ["verifyCode"] = code, ["Login1$LoginButton"] = "登 录"
                });
            }
            Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
        }

        [Fact]
        public void Logs_are_listed_by_type_shown_as_json_and_deleted_one_by_type_or_all()
        {
            new Mvc_logbll().Insert(1, 1, "t3_logger", "/admin/login/Default.aspx", "", "登录系统", "127.0.0.1");
            new Mvc_logbll().Insert(2, 1, "t3_other", "/admin/Newsadd.aspx", "", "添加文章。标题", "127.0.0.1");
            int id = DB.ExecuteScalar("select id from mvc_log where username='t3_logger'");
            var browser = Admin();
            string html = browser.Html("admin/Logmanage.aspx");
            // With no logtype the list shows type 1 only. Each entry has a show(id) link to the
            // JSON view.
            Assert.Contains("<td>t3_logger</td><td>登录系统 IP:127.0.0.1  <a href=\"javascript:void(0);\" class=\"showfapiao\" onclick=\"show(" + id + ");\">", html);
            Assert.DoesNotContain("t3_other", html);
            // The description is cut at "。": "添加文章。标题" is listed as "添加文章".
            Assert.Contains("<td>t3_other</td><td>添加文章  <a", browser.Html("admin/Logmanage.aspx?logtype=2"));

            string json = browser.Html("admin/jquery/Showlog.aspx?logid=" + id);
            Assert.Contains("\"Username\": \"t3_logger\"", json);
            Assert.Contains("\"Cururl\": \"/admin/login/Default.aspx\"", json);

            System.Func<string, string, string> del = (name, value) =>
                Text(browser.Post("admin/jquery/Logdel.aspx", new Dictionary<string, string> { [name] = value }));
            Assert.Equal("ok", del("id", id.ToString()));
            // A second delete of the same id answers "no".
            Assert.Equal("no", del("id", id.ToString()));
            Assert.Equal("ok", del("logtype", "2"));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from mvc_log where logtype=2"));
            // This empties mvc_log entirely. Tests that count log rows take their count before and
            // after within the test.
            Assert.Equal("ok", del("delaction", "all"));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from mvc_log"));
        }

        [Fact]
        public void Restart_unloads_the_application_so_the_sessions_are_lost()
        {
            var browser = Admin();
            // The captcha is fetched so the session holds one that the restart should drop.
            browser.Captcha();
            string html = browser.Html("admin/ResetApplication.aspx");
            Assert.Equal("<script>alert('重启成功！');this.location.href='Default.aspx';</script>",
                Text(browser.Postback("admin/ResetApplication.aspx", html, Fields("Button1", "重启应用"))));
            // This gives the unloaded application time before the next request.
            Thread.Sleep(3000);
            // 验证码在会话中: 重启后会话已没有
            Assert.Contains("您的系统禁用了Cookie，请开启Cookie!", Text(browser.Postback("admin/login/Default.aspx", browser.Html("admin/login/Default.aspx"),
                new Dictionary<string, string> { ["Login1$UserName"] = "admin", ["Login1$Password"] = Fun.Md5("admin888"), ["verifyCode"] = "", ["Login1$LoginButton"] = "登 录" })));
            Assert.Contains("欢迎使用数字报刊系统", browser.Html("admin/Default.aspx"));
        }

        [Fact]
        public void Server_information_shows_the_versions_and_paths_and_session_empty_answers_empty()
        {
            string html = new Browser(site).Html("Jqueryfile/GetServerInfo.aspx");
            Assert.Contains("53BK数字报刊制作系统版本: " + Data.AppVersion + "<br>", html);
            // The version text is compared with what the database itself reports for @@version.
            string version = DB.ExecuteReader("select @@version").Rows[0][0].ToString();
            Assert.Matches("Sql Server数据库版本: [0-9.]+ .*" + Regex.Escape(version) + "<br>", html);
            Assert.Contains("Config/53bknet.config: " + site.WebRoot + "/Config/53bknet.config<br>", html);
            Assert.Contains("REMOTE_ADDR:127.0.0.1<br>", html);

            var answer = new Browser(site).Get("Jqueryfile/SessionEmpty.aspx?sessionid=t3");
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            // The page answers 200 with an empty body.
            Assert.Equal("", Text(answer));
        }
    }
}
