using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using FeiShareLibrary;
using Mvcbll;
using Newtonsoft.Json.Linq;
using Xunit;

using static Obvavo.Tests.Rows;

namespace Obvavo.Tests
{
    /// <summary>
    /// 前台会员: 注册, 登录和退出, 资料, 密码, 绑定帐号, 套餐和订单 (充值卡, 支付宝替身, 发票), 收费阅读, 单一登录, JSON 接口
    /// </summary>
    [Collection("site")]
    public class AccountTests
    {
        /// <summary>
        /// The "site" collection shares one SiteFixture. xUnit does not run tests of the same
        /// collection in parallel, and the max(id) reads below depend on that.
        /// </summary>
        private readonly SiteFixture site;

        public AccountTests(SiteFixture site)
        {
            this.site = site;
        }

        private static string Post(Browser b, string path, params string[] pairs)
        {
            return Browser.Text(b.Post(path, Form(pairs)));
        }

        /// <summary>
        /// Encrypted cookies are decrypted with the Fun.Encrypt_Pass key, and others are
        /// URL-decoded. A missing cookie gives null.
        /// </summary>
        private string Cookie(Browser b, string name, bool encrypted = false)
        {
            Cookie c = b.Cookies.GetCookies(new Uri(site.BaseUrl))[name];
            return c == null ? null : encrypted ? Fun.Decrypt(c.Value, Fun.Encrypt_Pass()) : WebUtility.UrlDecode(c.Value);
        }

        /// <summary>
        /// 注册 (验证码读自 jquery/checkcode 的图片); 注册后已登录
        /// </summary>
        private string Register(Browser b, string name, string email = null, string code = null)
        {
            // Every account gets password pass1234, which later sign-ins use. A null code reads a
            // fresh captcha image first.
            return Post(b, "account/regsave", "username", name, "password", "pass1234", "email", email ?? name + "@example.com", "usernick", name + "昵称",
                "realname", "", "sex", "2", "industry", "3", "checkcode", code ?? b.ReaderCaptcha());
        }

        private Browser Member(string name)
        {
            var b = new Browser(site);
            Assert.Contains("注册成功", Register(b, name));
            return b;
        }

        private static int Userid(string name)
        {
            // No matching user gives 0; the refused registrations are checked against that.
            return DB.ExecuteScalar("select id from mvc_user where user_en='" + name + "'");
        }

        private static string Location(System.Net.Http.HttpResponseMessage answer)
        {
            // A 302 gives its target. Any other reply gives the status name, such as "OK", so path
            // asserts fail on a non-redirect.
            return answer.StatusCode == HttpStatusCode.Found ? answer.Headers.Location.ToString() : answer.StatusCode.ToString();
        }

        /// <summary>
        /// 网站设置缓存在应用程序中: 改了数据库后重启应用
        /// </summary>
        private void Restart()
        {
            var admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
            admin.Postback("admin/ResetApplication.aspx", admin.Html("admin/ResetApplication.aspx"), Form("ctl00$ContentPlaceHolder1$Button1", "重启应用"));
            // The fixed 3-second wait lets the restarted application come back before the next
            // request.
            Thread.Sleep(3000);
        }

        [Fact]
        public void A_reader_registers_with_the_captcha_and_taken_names_bad_emails_and_wrong_captchas_are_refused()
        {
            var b = new Browser(site);
            Assert.Contains("href=\"/account/reg?fromurl=", b.Html("account/regitems"));
            string form = b.Html("account/reg");
            Assert.Contains("action=\"/account/regsave\"", form);
            Assert.Contains("<img src=\"/jquery/checkcode\"", form);
            Assert.Equal("true", b.Html("jquery/checkusername?username=t14_reg"));
            Assert.Contains("登录</a>", b.Html("userinc/userinfo"));

            Assert.Contains("注册成功", Register(b, "t14_reg"));
            Assert.Equal("false", b.Html("jquery/checkusername?username=t14_reg"));
            Assert.Equal("false", b.Html("jquery/checkemail?email=t14_reg@example.com"));
            var row = DB.ExeDataRow("select a.user_pwd,a.jbid,b.usernick,b.sex,b.hangye from mvc_user a inner join mvc_userreg b on b.userid=a.id where a.user_en='t14_reg'", null).ItemArray;
            // The password is stored as Fun.Md5 of the plain text, and jbid is 2 right after
            // registration.
            Assert.Equal(new object[] { Fun.Md5("pass1234"), 2, "t14_reg昵称", (byte)2, (byte)3 }, row);
            Assert.Equal("t14_reg", Cookie(b, "User_user_en", true));
            Assert.Equal("1", Cookie(b, "memberlogin"));
            Assert.Contains("您好, t14_reg昵称 (t14_reg)", b.Html("userinc/userinfo"));

            var other = new Browser(site);
            Assert.Equal("<script>alert(\"该用户名已注册!\");</script>", Register(other, "t14_reg", "t14_new@example.com"));
            Assert.Equal("<script>alert(\"该Email已注册!\");</script>", Register(other, "t14_new", "t14_reg@example.com"));
            Assert.Contains("Email格式不对", Register(other, "t14_new", "t14_new"));
            Assert.Contains("用户名格式不对", Register(other, "t14"));
            Assert.StartsWith("请输入正确的验证码!", Register(other, "t14_new", null, "0000"));
            // This captcha is spent by the attempt that fails on the email, so the same code is
            // refused on the next try.
            string used = other.ReaderCaptcha();
            Assert.Contains("Email格式不对", Register(other, "t14_new", "t14_new", used));
            Assert.StartsWith("请输入正确的验证码!", Register(other, "t14_new", null, used));
            // None of the refused attempts stored a user.
            Assert.Equal(0, Userid("t14_new"));
        }

        [Fact]
        public void A_member_signs_in_and_out_and_member_pages_send_visitors_to_the_login()
        {
            Member("t14_sign");
            // A key with an empty URL keeps member pages redirecting to the local login, not to a
            // partner.
            new E_signonbll().Update("t14key", "");
            var b = new Browser(site);
            Assert.Equal("/account/login", new Uri(Location(b.Get("account/mypackage"))).AbsolutePath);
            Assert.Contains("account/signin", b.Html("account/login"));
            Assert.Equal("pass error", Post(b, "account/signin", "username", "t14_sign", "userpass", "wrong"));
            Assert.Equal("no reg", Post(b, "account/signin", "username", "t14_nobody", "userpass", "x"));
            Assert.Equal("empty user", Post(b, "account/signin", "username", "", "userpass", "x"));
            Assert.Equal("invalid username", Post(b, "account/signin", "username", "t1", "userpass", "x"));
            Assert.Null(Cookie(b, "User_user_en"));

            Assert.Equal("success", Post(b, "account/signin", "username", "t14_sign", "userpass", "pass1234"));
            Assert.Equal(Userid("t14_sign").ToString(), Cookie(b, "User_userid", true));
            // logins is 1 after this first explicit sign-in, so the sign-in done at registration
            // is not counted.
            Assert.Equal(1, DB.ExecuteScalar("select logins from mvc_user where user_en='t14_sign'"));
            Assert.EndsWith("/account/", Location(b.Get("account/login")));
            Assert.StartsWith("请在手机客户端中查看！", b.Html("account/"));
            string centre = b.Html("account/mypackage");
            Assert.Contains("用户名: t14_sign 昵称: t14_sign昵称", centre);
            Assert.Contains("<a href=\"/account/loginout\">退出</a>", centre);

            Assert.EndsWith("/account/login", Location(b.Get("account/loginout")));
            Assert.Null(Cookie(b, "User_user_en"));
            Assert.Null(Cookie(b, "memberlogin"));
            Assert.EndsWith("/account/login", Location(b.Get("account/myorder")));
        }

        [Fact]
        public void A_member_edits_the_profile_changes_the_password_and_binds_another_account()
        {
            var b = Member("t14_edit");
            int userid = Userid("t14_edit");
            Assert.Contains("value=\"t14_edit昵称\"", b.Html("account/editinfo"));
            Assert.Contains("资料已保存", Post(b, "account/editinfosave", "email", "t14_edit2@example.com", "usernick", "新昵称", "realname", "张三", "sex", "1",
                "birthday", "1990-05-06", "industry", "2", "post", "记者", "degree", "", "phone", "", "mobilephone", "139", "address", "", "zip", ""));
            Assert.Contains("Email格式不对", Post(b, "account/editinfosave", "email", "bad"));
            Assert.Equal(new object[] { "新昵称", "t14_edit2@example.com", (byte)1, (byte)2, "记者", "139" },
                DB.ExeDataRow("select usernick,email,sex,hangye,zhiwu,mobile from mvc_userreg where userid=" + userid, null).ItemArray);
            Assert.Contains("value=\"1990-05-06\"", b.Html("account/editinfo"));

            // "empty" answers both blank new passwords and a pair that does not match.
            Assert.Equal("oldpass", Post(b, "account/editpasssave", "oldpass", "wrong", "pass1", "new5678", "pass2", "new5678"));
            Assert.Equal("empty", Post(b, "account/editpasssave", "oldpass", "pass1234", "pass1", "", "pass2", ""));
            Assert.Equal("empty", Post(b, "account/editpasssave", "oldpass", "pass1234", "pass1", "new5678", "pass2", "new5679"));
            Assert.Equal("success", Post(b, "account/editpasssave", "oldpass", "pass1234", "pass1", "new5678", "pass2", "new5678"));
            Assert.Equal("success", Post(new Browser(site), "account/signin", "username", "t14_edit", "userpass", "new5678"));

            // 绑定: 另一个帐号的用户名和密码归到本帐号, 它的订单也归到本帐号, 它被删除
            Member("t14_bind");
            int other = Userid("t14_bind");
            DB.ExecuteNonQuery("insert into e_order (ordernum,userid,packageid,status) values ('t14bind'," + other + ",0,0)");
            Assert.Contains("绑定", b.Html("account/binduser"));
            // pass1 and pass2 must both equal the other account's password.
            Assert.Equal("pass error", Post(b, "account/bindusersave", "username", "t14_bind", "pass1", "pass1234", "pass2", "x"));
            Assert.Equal("pass error", Post(b, "account/bindusersave", "username", "t14_bind", "pass1", "wrong", "pass2", "wrong"));
            Assert.Equal("no user", Post(b, "account/bindusersave", "username", "t14_nobody", "pass1", "x", "pass2", "x"));
            Assert.Equal("success", Post(b, "account/bindusersave", "username", "t14_bind", "pass1", "pass1234", "pass2", "pass1234"));
            Assert.Equal(userid, Userid("t14_bind"));
            // The nickname stays this account's, and the email comes from the bound account.
            Assert.Equal(new object[] { "新昵称", "t14_bind@example.com" }, DB.ExeDataRow("select usernick,email from mvc_userreg where userid=" + userid, null).ItemArray);
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from mvc_userreg where userid=" + other));
            Assert.Equal(userid, DB.ExecuteScalar("select userid from e_order where ordernum='t14bind'"));
        }

        private static int Package(string name, decimal fee)
        {
            new E_packagebll().Insert(name, fee, "说明", 10, "", 20, "", "", 0);
            // max(id) right after the insert is this package only because tests in the collection
            // run one at a time.
            return DB.ExecuteScalar("select max(id) from e_package");
        }

        /// <summary>
        /// 选择套餐, 确认, 生成订单 (同一会话只生成一次); 返回订单 id
        /// </summary>
        private static int Order(Browser b, int package)
        {
            Assert.Contains("value=\"" + package + "\"", b.Html("account/mypackage"));
            Assert.Contains("<input type=\"hidden\" name=\"productid\" value=\"" + package + "\" />", Post(b, "account/orderinfo", "productid", package.ToString()));
            Assert.Contains("订单已生成", Post(b, "account/ordersave", "productid", package.ToString()));
            return DB.ExecuteScalar("select max(id) from e_order where packageid=" + package);
        }

        [Fact]
        public void A_member_orders_a_package_pays_it_with_a_card_and_asks_for_an_invoice()
        {
            var b = Member("t14_buy");
            int package = Package("t14套餐", 30);
            int order = Order(b, package);
            // A second ordersave in the same session is refused, so one session makes one order.
            Assert.StartsWith("您的订单已生成，请不要刷新本页面！", Post(b, "account/ordersave", "productid", package.ToString()));
            Assert.Equal(new object[] { Userid("t14_buy"), 30m, (byte)0 }, DB.ExeDataRow("select userid,zonger,status from e_order where id=" + order, null).ItemArray);
            foreach (string card in new[] { "T14SMALL:20", "T14CARD:50" })
            {
                new E_cardbll().Insert(card.Split(':')[0], decimal.Parse(card.Split(':')[1]), 0);
            }

            Assert.Equal("0", b.Html("jquery/getorderstate?orderid=" + order));
            Assert.Equal("20.00:0", b.Html("jquery/getcard?cardnum=T14SMALL"));
            // cardpay answers "value:x:state". The 20 card on a 30 order ends in 0 and the order
            // stays unpaid. The 50 card ends in 1 and pays it. Using the 50 card again ends in 2
            // with the order id.
            Assert.Equal("20.00:0:0", b.Html("jquery/cardpay?cardnum=T14SMALL&orderid=" + order));
            Assert.Equal("50.00:0:1", b.Html("jquery/cardpay?cardnum=T14CARD&orderid=" + order));
            Assert.Equal("1", b.Html("jquery/getorderstate?orderid=" + order));
            Assert.Equal("50.00:" + order + ":2", b.Html("jquery/cardpay?cardnum=T14CARD&orderid=" + order));
            // A browser other than the owner's gets "no right".
            Assert.Equal("no right", new Browser(site).Html("jquery/cardpay?cardnum=T14SMALL&orderid=" + order));
            // A card payment sets status 1 and payway 3.
            Assert.Equal(new object[] { (byte)1, (byte)3 }, DB.ExeDataRow("select status,payway from e_order where id=" + order, null).ItemArray);

            // 付款的订单: 我的订单中更新套餐的 cookie
            string list = b.Html("account/myorder?orderid=" + order);
            Assert.Contains("已付款", list);
            Assert.Equal(package.ToString(), Cookie(b, "Package_packageid", true));
            // The end date is today plus 20, the sixth value passed to Insert in Package.
            Assert.Equal(DateTime.Today.AddDays(20).ToString("yyyy-MM-dd"), Cookie(b, "Package_endtime"));
            Assert.Contains("<li>t14套餐</li>", b.Html("account/mypackage"));

            Assert.Equal("0", Post(b, "account/fapiaosave", "orderid", order.ToString(), "companyname", "短名"));
            // Text fields are posted URL-encoded, and the reply shows them decoded.
            Assert.Contains("\"companyname\": \"某某科技有限公司\"", Post(b, "account/fapiaosave", "orderid", order.ToString(),
                "companyname", WebUtility.UrlEncode("某某科技有限公司"), "shuihao", "9133", "remark", WebUtility.UrlEncode("寄到公司")));
            JObject invoice = JObject.Parse(Post(b, "account/showfapiao", "orderid", order.ToString()));
            Assert.Equal(new[] { "某某科技有限公司", "9133", "寄到公司" }, new[] { (string)invoice["Companyname"], (string)invoice["Shuihao"], (string)invoice["Remark"] });

            // 未付款的订单可以从我的订单再付款或删除
            int second = Order(b, package);
            string ordernum = DB.ExeDataRow("select ordernum from e_order where id=" + second, null)[0].ToString();
            Assert.Contains("account/orderpay?ordernum=" + ordernum, b.Html("account/myorder"));
            Assert.Contains("orderid: " + second, b.Html("account/orderpay?ordernum=" + ordernum));
            Assert.Equal("ok", Post(b, "account/orderdel", "id", second.ToString()));
            // Deleting the same order again answers "no".
            Assert.Equal("no", Post(b, "account/orderdel", "id", second.ToString()));
        }

        [Fact]
        public void The_alipay_path_builds_the_request_and_leaves_the_order_unpaid()
        {
            var b = Member("t14_ali");
            int package = Package("t14支付宝套餐", 12.5m);
            int order = Order(b, package);
            string ordernum = DB.ExeDataRow("select ordernum from e_order where id=" + order, null)[0].ToString();
            Assert.Contains("<input type=\"hidden\" name=\"moneypay\" value=\"alipay\" />", Post(b, "account/pay", "productid", package.ToString(), "ordernum", ordernum, "moneypay", "alipay"));
            string request = Post(b, "account/paysave", "productid", package.ToString(), "ordernum", ordernum, "moneypay", "alipay");
            Assert.Contains("action=\"https://mapi.alipay.com/gateway.do?_input_charset=gbk\"", request);
            Assert.Contains("name=\"out_trade_no\" value=\"" + ordernum + "\"", request);
            // The package fee 12.5 is sent as total_fee "12.50".
            Assert.Contains("name=\"total_fee\" value=\"12.50\"", request);
            Assert.Contains("name=\"service\" value=\"create_direct_pay_by_user\"", request);
            Assert.Contains("name=\"defaultbank\" value=\"ICBCB2C\"", Post(b, "account/paysave", "productid", package.ToString(), "ordernum", ordernum, "moneypay", "ICBCB2C"));
            Assert.Equal("暂未提供财付通支付接口！", Post(b, "account/paysave", "productid", package.ToString(), "ordernum", ordernum, "moneypay", "tenpay"));
            // Building the request does not pay the order; its state stays 0.
            Assert.Equal("0", b.Html("jquery/getorderstate?orderid=" + order));
            Assert.Contains("微信支付", b.Html("account/mypayment?orderid=" + order));
        }

        [Fact]
        public void Paid_reading_lets_a_member_with_a_current_package_read_and_sends_others_to_sign_in_or_buy()
        {
            var paying = Member("t14_reader");
            var other = Member("t14_noread");
            int package = Package("t14阅读套餐", 10);
            DB.ExecuteNonQuery("insert into e_order (ordernum,userid,packageid,status,zonger) values ('t14read'," + Userid("t14_reader") + "," + package + ",0,10)");
            int order = DB.ExecuteScalar("select id from e_order where ordernum='t14read'");
            // The arguments match the paid status 1 and payway 3 that a card payment sets above.
            new E_orderbll().Update_id(order, DateTime.Now, 1, 3);
            new E_orderbll().UpdateUser(order);
            string url = "jquery/feeright?qiid=0&numid=2&issuedate=" + DateTime.Today.ToString("yyyy-MM-dd");
            // 免费版的后台不能开启收费阅读 (网站设置的测试): 这里直接在数据库中开启
            DB.ExecuteNonQuery("update e_setting set isfee=1");
            Restart();
            // finally switches fee reading off and restarts even when an assert fails, so later
            // tests see the setting unchanged.
            try
            {
                // An empty reply lets the page show. The other replies are redirect scripts.
                Assert.Equal("", paying.Html(url));
                Assert.Equal("window.location.href='/account/mypackage?fromurl=';", other.Html(url));
                Assert.Equal("window.location.href='/account/login?fromurl=';", new Browser(site).Html(url));
                // An old issue date sends even the paying member to the package page.
                Assert.StartsWith("window.location.href='/account/mypackage", paying.Html("jquery/feeright?qiid=0&numid=2&issuedate=2000-01-01"));
            }
            finally
            {
                DB.ExecuteNonQuery("update e_setting set isfee=0");
                Restart();
            }
        }

        [Fact]
        public void Single_sign_on_signs_in_with_the_partners_signature_and_sends_visitors_to_the_partner()
        {
            var b = new Browser(site);
            // Emptying e_signon makes the "parameters not set" reply appear.
            DB.ExecuteNonQuery("delete from e_signon");
            Assert.StartsWith("单一登录参数未设置!", Post(b, "services/userauth", "UserName", "t14_sso", "Md5Auth", ""));
            new E_signonbll().Update("t14key", "");
            // The signature is Md5 of "Key=...&UserName=...". A wrong key is refused and sets no
            // cookie.
            Assert.Equal("key error", Post(b, "services/userauth", "UserName", "t14_sso", "Md5Auth", Fun.Md5("Key=other&UserName=t14_sso")));
            Assert.Null(Cookie(b, "User_user_en"));
            // t14_sso was never registered, yet the signature alone signs it in.
            Assert.Equal("UserAuth Success", Post(b, "services/userauth", "UserName", "t14_sso", "Md5Auth", Fun.Md5("Key=t14key&UserName=t14_sso")));
            Assert.Equal("t14_sso", Cookie(b, "User_user_en", true));
            Assert.Equal(HttpStatusCode.OK, b.Get("account/mypackage").StatusCode);
            Assert.Equal("UserExit Success", b.Html("services/userexit"));
            Assert.Null(Cookie(b, "User_user_en"));
            Assert.EndsWith("/account/login", Location(b.Get("account/mypackage")));

            new E_signonbll().Update("t14key", "http://partner.example/login");
            Assert.Equal("http://partner.example/login", Location(b.Get("account/mypackage")));
            new E_signonbll().Update("t14key", "http://");
            Assert.StartsWith("单一登录参数未设置!<br>转向网址不能为空!", b.Html("account/mypackage"));
            new E_signonbll().Update("t14key", "");

            Assert.StartsWith("没有重启成功，没有找到手机版应用程序！", b.Html("services/mobilereset"));
            Assert.Equal("文件删除成功！", Post(b, "services/deletefile", "p", "uploadfile/x.jpg"));
        }

        [Fact]
        public void The_json_api_answers_for_an_issue_the_test_made_and_publishes_todays_hidden_issue()
        {
            var b = new Browser(site);
            // Year 2097 keeps this issue apart from today's issue and from real data. select
            // @@identity returns the new id.
            int qi = DB.ExecuteScalar("insert into e_eachqi (totalqi,issuedate,isshow,qiname) values (1401,'2097-03-04',1,N'接口测试期');select @@identity");
            int ed = DB.ExecuteScalar("insert into e_eachedition (qiid,numberid,pagetitle,pagepic) values (" + qi + ",1,N'接口要闻','uploadfile/api1.jpg');select @@identity");
            int info = DB.ExecuteScalar("insert into mvc_info (title,content) values (N'接口测试文章',N'<p>正文</p>');select @@identity");
            int news = DB.ExecuteScalar("insert into e_news (infoid,qiid,issuedate,editionids) values (" + info + "," + qi + ",'2097-03-04','" + ed + "');select @@identity");
            DB.ExecuteNonQuery("insert into e_newsban (newsid,editionid) values (" + news + "," + ed + ")");

            string json = b.Html("api/pagelist/" + qi);
            // Issuedate is serialized with its time part.
            Assert.Contains("\"Issuedate\": \"2097-03-04 00:00:00\"", json);
            JObject page = JObject.Parse(json);
            Assert.Equal(new object[] { qi, "接口要闻", "接口测试文章", null },
                new object[] { (int)page["Eachqi"]["Id"], (string)page["editions"][0]["Pagetitle"], (string)page["editions"][0]["Newslist"][0]["Title"], page["editions"][0]["Newslist"][0]["Content"] });
            Assert.Equal("参数错误！", b.Html("api/pagelist/0"));
            // qilink comes from the date: 2097-03-04 gives /content/2097-03/04/.
            Assert.Contains(JObject.Parse(b.Html("api/allqi"))["allqi"], q => (int)q["id"] == qi && (string)q["qilink"] == "/content/2097-03/04/");
            Assert.Contains(JObject.Parse(b.Html("api/qilist"))["allqis"], q => (int)q["Id"] == qi && (string)q["Qiname"] == "接口测试期");
            Assert.Equal("1.0", (string)JObject.Parse(b.Html("api/iosversion"))["Version"]);
            Assert.Equal("1.0", (string)JObject.Parse(b.Html("api/androidversion"))["Version"]);

            // 微信: 签名为 jsapi_ticket, noncestr, timestamp, url 的 SHA1 (token 由微信的替身给出)
            JObject sign = JObject.Parse(b.Html("api/getweixininfo?url=" + WebUtility.UrlEncode("http://news.example/a?b=1")));
            string ticket = (string)JObject.Parse(b.Html("api/weixincache?cachekey=ticket"))["ticket"];
            string raw = "jsapi_ticket=" + ticket + "&noncestr=" + sign["nonceStr"] + "&timestamp=" + sign["timestamp"] + "&url=http://news.example/a?b=1";
            // The signature is recomputed as lowercase hex SHA1 over the UTF-8 bytes of the
            // string.
            Assert.Equal(string.Concat(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(raw)).Select(x => x.ToString("x2"))), (string)sign["signature"]);
            Assert.NotEmpty((string)JObject.Parse(b.Html("api/weixincache?cachekey=accesstoken"))["access_token"]);
            // An unknown cachekey answers an empty string.
            Assert.Equal("", b.Html("api/weixincache?cachekey=other"));
            // echostr is echoed back unchanged.
            Assert.Equal("abc", b.Html("api/weixindemo?echostr=abc"));
            Assert.Contains("action=\"/api/weixindemo\"", b.Html("api/weixindemo"));
            string share = b.Html("api/weixindemo?type=1&title=" + WebUtility.UrlEncode("分享标题") + "&url=" + WebUtility.UrlEncode("http://news.example/a"));
            Assert.Contains("<title>分享标题</title>", share);
            Assert.Contains("分享: <a href=\"http://news.example/a\">", share);
            Assert.Contains("没有权限", b.Html("api/noright"));

            // Today's issue is inserted hidden (isshow 0). updaterelease shows it and answers "1";
            // run again, it finds nothing hidden and answers "0".
            int today = DB.ExecuteScalar("insert into e_eachqi (totalqi,issuedate,isshow) values (1402,'" + DateTime.Today.ToString("yyyy-MM-dd") + "',0);select @@identity");
            Assert.Equal("1", b.Html("api/updaterelease"));
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from e_eachqi where isshow=1 and id=" + today));
            Thread.Sleep(3000); // 发布后重启应用
            Assert.Equal("0", b.Html("api/updaterelease"));
        }
    }
}
