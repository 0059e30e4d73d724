using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using FeiShareLibrary;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 邮件订阅: 前台订阅, 订阅读者列表和修改, 发送邮箱设置和测试邮件, 写邮件, 群发 (续发)
    /// </summary>
    [Collection("site")]
    public class SubscriptionTests : IClassFixture<SubscriptionTests.Smtp>
    {
        /// <summary>
        /// 接收邮件的 SMTP 服务器 (Debian 的 aiosmtpd, 打印收到的邮件): 网站用 587 端口, 所以在随机的 127.x.x.x 地址上监听
        /// </summary>
        public class Smtp : IDisposable
        {
            public readonly string Host;
            private readonly StringBuilder received = new StringBuilder();
            private readonly Process server;

            public Smtp()
            {
                var random = new Random();
                // The second octet is fixed at 10 and the last octet is 1 to 254, which skips the
                // .0 and .255 ends. Port 587 can be used here because each run takes its own
                // loopback address instead of sharing 127.0.0.1.
                Host = "127.10." + random.Next(256) + "." + random.Next(1, 255);
                // -u turns off Python's output buffering, so each line of a received mail reaches
                // OutputDataReceived as soon as it is printed.
                server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l " + Host + ":587") { UseShellExecute = false, RedirectStandardOutput = true });
                // The handler runs on another thread, so every read and write of received takes
                // the same lock. At end of stream e.Data is null, and that appends an empty line.
                server.OutputDataReceived += (s, e) => { lock (received) { received.AppendLine(e.Data); } };
                server.BeginOutputReadLine();
                // This polls until the port accepts. After 50 failures of 100 ms each (about 5 s)
                // the filter no longer matches, and the SocketException fails the fixture.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        new TcpClient(Host, 587).Close();
                        break;
                    }
                    catch (SocketException) when (i < 50)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            /// <summary>
            /// 收到的发给 to 的邮件数 (等到至少有 n 封)
            /// </summary>
            public int Count(string to, int n = 1)
            {
                int count = 0;
                // This waits at most 50 × 100 ms for n matches. The sleep sits in the increment,
                // so the first check happens at once. It returns whatever count it has seen, which
                // may be below or above n, so the caller's Assert.Equal fails instead of hanging.
                for (int i = 0; i < 50 && count < n; i++, Thread.Sleep(100))
                {
                    lock (received)
                    {
                        // It counts every "To:" header printed since the fixture started, and the
                        // fixture is shared by all tests in this class. Each test therefore uses
                        // its own addresses. \r? lets CRLF lines match.
                        count = Regex.Matches(received.ToString(), "^To: " + Regex.Escape(to) + "\r?$", RegexOptions.Multiline).Count;
                    }
                }
                return count;
            }

            public void Dispose()
            {
                server.Kill();
                server.Dispose();
            }
        }

        /// <summary>
        /// This is the name prefix ASP.NET gives controls inside the content placeholder.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        private readonly Browser admin, reader;
        private readonly Smtp smtp;

        public SubscriptionTests(SiteFixture site, Smtp smtp)
        {
            this.smtp = smtp;
            reader = new Browser(site);
            admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
        }

        private string Submit(string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Fields come as name/value pairs. A name that starts with '!' is sent as it is,
                // without the prefix. An odd number of fields throws on fields[i + 1].
                form[fields[i][0] == '!' ? fields[i].Substring(1) : P + fields[i]] = fields[i + 1];
            }
            // The page is loaded first so the postback carries its form state.
            return Browser.Text(admin.Postback(path, admin.Html(path), form));
        }

        private string Subscribe(string email)
        {
            return Browser.Text(reader.Post("dingyue/dingyuesave", new Dictionary<string, string> { { "s_email", Uri.EscapeDataString(email) } }));
        }

        private void Setup(string server)
        {
            // This leaves exactly one sender setting for admin 1.
            DB.ExecuteNonQuery("delete from e_smtp where adminid=1");
            new Mvcbll.E_smtpbll().Insert(1, 0, "报社", "news10@example.com", server, "pw");
        }

        [Fact]
        public void A_reader_subscribes_once_with_a_valid_address_and_is_listed()
        {
            Assert.Equal("success", Subscribe("t10_list@example.com"));
            // The same address a second time is refused, so this line must come after the first
            // subscribe.
            Assert.Equal("have save", Subscribe("t10_list@example.com"));
            Assert.Equal("format error", Subscribe("t10 list@example"));
            Assert.Equal("empty email", Subscribe(""));
            // A fresh subscription is stored as subscribed, valid and pending (isdui=1).
            Assert.Equal(1, DB.ExecuteScalar("select count(id) from e_reader where email='t10_list@example.com' and isding=1 and isvalid=1 and isdui=1"));
            string list = Browser.Text(admin.Postback("admin/Dingyuemanage.aspx", admin.Html("admin/Dingyuemanage.aspx"), new Dictionary<string, string> { { "q", "t10_list" } }));
            Assert.Contains("共 1 条记录", list);
            Assert.Contains("t10_list@example.com", list);
        }

        [Fact]
        public void Smtp_settings_are_saved_only_when_the_test_mail_goes_out()
        {
            DB.ExecuteNonQuery("delete from e_smtp where adminid=1");
            string[] fields = { "smtpchen_txt", "报社", "smtpemail_txt", "t10_setup@example.com", "smtppass_txt", "pw", "smtpserver_txt", "127.0.0.1", "Add", "保存" };
            Assert.Contains("alert('对不起,邮箱配置错误", Submit("admin/Dingyuesetup.aspx", fields));
            Assert.Equal(0, DB.ExecuteScalar("select count(id) from e_smtp where adminid=1"));
            // fields[7] is the value for smtpserver_txt.
            fields[7] = smtp.Host;
            Assert.Contains("alert('一封测试邮件已发到你邮箱，邮箱配置成功!')", Submit("admin/Dingyuesetup.aspx", fields));
            Assert.Equal(1, smtp.Count("t10_setup@example.com"));
            Assert.Contains("value=\"" + smtp.Host + "\"", admin.Html("admin/Dingyuesetup.aspx"));
        }

        [Fact]
        public void A_saved_mail_is_sent_to_the_pending_subscribers_and_resumed_after_the_last_one()
        {
            Setup(smtp.Host);
            Subscribe("t10_a@example.com");
            Subscribe("t10_b@example.com");
            Assert.Contains("alert('邮件保存成功!');this.location.href='Dingyueemailmanage.aspx?q=O\\u0027Neil'", Submit("admin/Dingyueemail.aspx", "title_txt", "T10 群发", "fromemail_txt", "news10@example.com", "bodystr_txt", "<p>本期要闻</p>",
                "!bodycode_txt", "utf-8", "!htmltype_txt", "1", "fromrefer", "Dingyueemailmanage.aspx?q=O'Neil", "Save", "保存"));
            string bodyid = DB.ExecuteScalar("select id from e_body where title=N'T10 群发'").ToString();
            // Saving the edit page with the same values gives the same alert and redirect.
            Assert.Contains("alert('邮件保存成功!');this.location.href='Dingyueemailmanage.aspx?q=O\\u0027Neil'", Submit("admin/Dingyueemailedit.aspx?id=" + bodyid, "title_txt", "T10 群发", "fromemail_txt", "news10@example.com",
                "bodystr_txt", "<p>本期要闻</p>", "!bodycode_txt", "utf-8", "!htmltype_txt", "1", "fromrefer", "Dingyueemailmanage.aspx?q=O'Neil", "Save", "保存"));
            Assert.Contains("T10 群发", admin.Html("admin/Dingyueemailmanage.aspx"));
            string send = Browser.Text(admin.Postback("admin/Dingyuesend.aspx", admin.Html("admin/Dingyuesend.aspx"),
                new Dictionary<string, string> { { "mainbody", bodyid }, { "mailselect", "0" }, { "Add", "开始发送" } }));
            // The report names the last recipient, b.
            Assert.Contains("封邮件发送成功； 接收人：t10_b@example.com", send);
            Assert.Contains("alert('所选邮件发送完毕！')", send);
            Assert.Equal(1, smtp.Count("t10_a@example.com"));
            Assert.Equal(1, smtp.Count("t10_b@example.com"));
            Assert.Equal(1, DB.ExecuteScalar("select count(id) from e_body where issend=1 and id=" + bodyid));
            // After a full send, no reader in the whole table is left pending.
            Assert.Equal(0, DB.ExecuteScalar("select count(id) from e_reader where isdui=1"));

            // emailnum is set to a's id, so that resuming (mailselect=1, send=1) starts after a.
            // Only b then gets a second copy.
            DB.ExecuteNonQuery("update e_body set emailnum=(select id from e_reader where email='t10_a@example.com') where id=" + bodyid);
            Browser.Text(admin.Postback("admin/Dingyuesend.aspx", admin.Html("admin/Dingyuesend.aspx"),
                new Dictionary<string, string> { { "mainbody", bodyid }, { "mailselect", "1" }, { "send", "1" }, { "Add", "开始发送" } }));
            Assert.Equal(2, smtp.Count("t10_b@example.com", 2));
            Assert.Equal(1, smtp.Count("t10_a@example.com"));

            // 邮件服务器不通: 每封都报没有发送成功
            Setup("127.0.0.1");
            // "第1封" shows that the failure is reported from the first mail on.
            Assert.Contains("第1封邮件没有发送成功", Browser.Text(admin.Postback("admin/Dingyuesend.aspx", admin.Html("admin/Dingyuesend.aspx"),
                new Dictionary<string, string> { { "mainbody", bodyid }, { "mailselect", "1" }, { "Add", "开始发送" } })));
        }

        [Fact]
        public void A_subscriber_is_edited_and_deleted()
        {
            Subscribe("t10_edit@example.com");
            string id = DB.ExecuteScalar("select id from e_reader where email='t10_edit@example.com'").ToString();
            Assert.Contains("alert('订阅修改成功！');this.location.href='Dingyuemanage.aspx?q=O\\u0027Neil'", Submit("admin/Dingyueedit.aspx?id=" + id, "email_txt", "t10_edit2@example.com", "isding_txt", "on", "issend_txt", "on", "fromrefer", "Dingyuemanage.aspx?q=O'Neil", "Add", "保存"));
            // The edit clears isvalid and isdui and sets issend.
            Assert.Equal(1, DB.ExecuteScalar("select count(id) from e_reader where email='t10_edit2@example.com' and isding=1 and isvalid=0 and isdui=0 and issend=1"));
            // A GET with action=del deletes the reader.
            Assert.Contains("alert('订阅删除成功！')", admin.Html("admin/Dingyueedit.aspx?action=del&id=" + id));
            Assert.Equal(0, DB.ExecuteScalar("select count(id) from e_reader where id=" + id));
        }
    }
}
