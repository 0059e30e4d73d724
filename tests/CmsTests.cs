using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FeiShareLibrary;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 文章推送到外部系统 (替身 stubs/Cms/cms.py, 每个测试在空闲端口启动): 文档接口 (GZ) 的添加, 修改, 删除和栏目列表; 新闻网站 CMS 的推送和设置
    /// </summary>
    [Collection("site")]
    public class CmsTests : IDisposable
    {
        private const string P = "ctl00$ContentPlaceHolder1$";
        private readonly SiteFixture site;
        private readonly Browser admin;
        private readonly Process cms;
        private readonly string data, url;

        public CmsTests(SiteFixture site)
        {
            this.site = site;
            admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
            // Port 0 lets the system pick a free port. The listener is stopped so the stub can
            // bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Each test gets its own state file. The stub is started with it, and State reads it
            // back.
            data = Path.Combine(site.Dir, "cms-" + Guid.NewGuid().ToString("N") + ".json");
            // One classify entry belongs to o15 and one to another org. The catalogue test expects
            // only o15's entry.
            File.WriteAllText(data, "{\"appKey\":\"k15\",\"appSecret\":\"s15\",\"key\":\"" + Fun.Encrypt_Pass() + "\",\"classify\":[{\"orgCode\":\"o15\",\"classifyCode\":\"c1\",\"classifyName\":\"要闻\"},{\"orgCode\":\"other\",\"classifyCode\":\"c2\"}]}");
            // This points the site's API address at the stub, with the same key, secret, org and
            // classify code as the stub's data.
            File.WriteAllText(Path.Combine(site.WebRoot, "Config/InCmsApi.config"), "<configuration><appSettings><add key=\"apiURL\" value=\"" + url + "\" /><add key=\"apiVERSION\" value=\"/v1\" />"
                + "<add key=\"Appkey\" value=\"k15\" /><add key=\"Appsecret\" value=\"s15\" /><add key=\"orgCode\" value=\"o15\" /><add key=\"classifyCode\" value=\"c1\" /></appSettings></configuration>");
            cms = Process.Start(new ProcessStartInfo("python3", Path.Combine(site.Root, "stubs/Cms/cms.py") + " --port " + url.Split(':')[2] + " --data " + data) { UseShellExecute = false, RedirectStandardOutput = true });
            // This blocks until the stub writes its first line of output.
            cms.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // The catalogue test kills the stub itself.
            if (!cms.HasExited)
            {
                cms.Kill();
            }
        }

        private JObject State
        {
            get { return JObject.Parse(File.ReadAllText(data)); }
        }

        private static object[] Info(object newsid)
        {
            return DB.ExecuteReader("select b.doccode,b.iscms from e_news a inner join mvc_info b on a.infoid=b.id where a.id=" + newsid).Rows[0].ItemArray;
        }

        private static int News(string title)
        {
            // @@identity carries the new info id into the news row, and the last select returns
            // the news id.
            return DB.ExecuteScalar("insert into mvc_info (title,content,author) values (N'" + title + "',N'<p><img src=\"/uploadfile/t15.jpg\" /></p>',N'作者甲');"
                + "insert into e_news (infoid,qiid,classid,issuedate,editionids) values (@@identity,0,0,'2024-01-01','');select @@identity");
        }

        [Fact]
        public void An_article_is_added_changed_and_deleted_in_the_document_api_which_gives_its_code()
        {
            int news = News("t15文档甲");
            // The from address must appear HTML-encoded (&amp;) in the back link.
            string page = admin.Html("admin/cms/AddNewsGZ.aspx?save=add&newsid=" + news + "&from=" + WebUtility.UrlEncode("/admin/Newsadd.aspx?classid=1&page=2"));
            Assert.Contains("新闻同步添加成功！ <a href=\"/admin/Newsadd.aspx?classid=1&amp;page=2\" >返回</a>", page);
            var doc = (JProperty)State["docs"].Single();
            Assert.Equal(new[] { "t15文档甲", "o15", "c1" }, new[] { (string)doc.Value["title"], (string)doc.Value["orgCode"], (string)doc.Value["classifyCode"] });
            // The relative image src is sent as an absolute address on the site's base URL.
            Assert.Equal("<p><img src=\"" + site.BaseUrl + "uploadfile/t15.jpg\" /></p>", (string)doc.Value["fieldsList"].Single(f => (string)f["name"] == "newsdetail")["content"]);
            // The stored doccode is the stub's document key, and iscms becomes 1.
            Assert.Equal(new object[] { doc.Name, 1 }, Info(news));

            DB.ExecuteNonQuery("update mvc_info set title=N't15文档乙' where title=N't15文档甲'");
            Assert.Contains("新闻同步修改成功！", admin.Html("admin/cms/AddNewsGZ.aspx?save=edit&newsid=" + news));
            Assert.Equal("t15文档乙", (string)State["docs"][doc.Name]["title"]);

            Assert.Contains("新闻删除成功！ <a href=\"/admin/Newsmanage.aspx\" >返回</a>", admin.Html("admin/cms/AddNewsGZ.aspx?save=del&newsid=" + news));
            Assert.Empty(State["docs"]);
            // A second delete reports the stub's error for the now-missing document.
            Assert.Contains("no document " + doc.Name, admin.Html("admin/cms/AddNewsGZ.aspx?save=del&newsid=" + news));
        }

        [Fact]
        public void The_catalogue_of_the_document_api_is_listed_for_the_organisation_and_kept_in_the_cache()
        {
            Assert.Equal(HttpStatusCode.Redirect, new Browser(site).Get("admin/cms/addFieldGZ.aspx").StatusCode);
            string list = admin.Html("admin/cms/addFieldGZ.aspx");
            Assert.Equal("c1 要闻", string.Join(",", JObject.Parse(list)["datas"].Select(c => c["classifyCode"] + " " + c["classifyName"])));
            // With the stub gone, GetClas still returns the same list, which must come from the
            // cache.
            cms.Kill();
            cms.WaitForExit();
            Assert.Equal(list, admin.Html("admin/cms/GetClas.aspx"));
        }

        private void Restart()
        {
            admin.Postback("admin/ResetApplication.aspx", admin.Html("admin/ResetApplication.aspx"), new Dictionary<string, string> { { P + "Button1", "重启应用" } });
            // This gives the application time to come back before the next request.
            Thread.Sleep(3000);
        }

        [Fact]
        public void A_saved_article_is_posted_signed_to_the_news_site_cms_set_up_first_and_marked_as_synced()
        {
            int qi = DB.ExecuteScalar("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow,qiname) values (15,2095,1,5,'2095-01-05',1,N't15期');select @@identity");
            int ed = DB.ExecuteScalar("insert into e_eachedition (qiid,pageid,numberid,pagetitle) values (" + qi + ",0,1,N't15版');select @@identity");
            // With no CMS settings, adding an article first redirects to CmsSetup.
            DB.ExecuteNonQuery("delete from e_cmsset");
            DB.ExecuteNonQuery("update e_setting set iscms=1 where id=1");
            Restart();
            try
            {
                Assert.EndsWith("/admin/CmsSetup.aspx", admin.Get("admin/Newsadd.aspx").Headers.Location.ToString());
                Assert.Contains("已保存！", Browser.Text(admin.Postback("admin/CmsSetup.aspx", admin.Html("admin/CmsSetup.aspx"),
                    new Dictionary<string, string> { { P + "cataurl_txt", url + "/cata/list" }, { P + "posturl_txt", url + "/news/intime" }, { P + "Add", "保存" } })));
                Assert.Equal(url + "/news/intime", new Mvcbll.E_cmssetbll().Cmsset.Posturl);

                var saved = admin.Postback("admin/Newsadd.aspx", admin.Html("admin/Newsadd.aspx"), new Dictionary<string, string> { { "qi_sel", qi.ToString() }, { "eachpage", ed.ToString() },
                    { "pagevalue", "0" }, { P + "title_txt", "t15推送文章" }, { P + "content_txt", "<p>推送</p>" }, { P + "iscmsfabu", "on" }, { P + "Add", "添加" } });
                // The new id is whatever follows the '=' in the redirect.
                string newsid = saved.Headers.Location.ToString().Split('=')[1];
                Assert.Equal("/admin/CmsIntime.aspx?newsid=" + newsid, saved.Headers.Location.ToString());
                Assert.Contains("正在同步新闻……", admin.Html("admin/CmsIntime.aspx?newsid=" + newsid));
                Assert.Contains("\"result\": \"success\"", admin.Html("admin/CmsIntime.aspx?save=1&newsid=" + newsid));
                JToken post = State["news"][newsid];
                Assert.Equal("t15推送文章 <p>推送</p>", post["title"] + " " + post["content"]);
                // sign is Enpass of "date:newsid" with the site key.
                Assert.Equal(Mvccom.CmsPass.Enpass(post["date"] + ":" + newsid, Fun.Encrypt_Pass()), (string)post["sign"]);
                Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), (string)post["date"]);
                // Repeating the push for the same article is answered with a parameter error.
                Assert.Contains("同步新闻参数错误！", admin.Html("admin/CmsIntime.aspx?save=1&newsid=" + newsid));

                // iscms stays 0 until CmsIntimeUpdate answers "1".
                Assert.Equal(0, Info(newsid)[1]);
                Assert.Equal("1", admin.Html("admin/CmsIntimeUpdate.aspx?newsid=" + newsid));
                Assert.Equal(1, Info(newsid)[1]);
            }
            finally
            {
                // This runs even when an assertion fails, so later tests see the site with the CMS
                // turned off.
                DB.ExecuteNonQuery("update e_setting set iscms=0 where id=1");
                Restart();
            }
        }
    }
}
