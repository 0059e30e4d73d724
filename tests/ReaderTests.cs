using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Mvcbll;
using Xunit;

using static Obvavo.Tests.Rows;

namespace Obvavo.Tests
{
    /// <summary>
    /// 前台阅读: 首页, 刊期, 版面, 文章, 电子杂志, 往期, 日历和 jquery 接口, 单页和投稿, 评论, 模板和出错页, 授权检查
    /// </summary>
    [Collection("site")]
    public class ReaderTests
    {
        /// <summary>
        /// Every URL, link and calendar expectation below is built from this one day; the seeded
        /// issue, news rows and editions all carry it.
        /// </summary>
        private const string Day = "2098-06-15";
        /// <summary>
        /// Static because xUnit makes a new instance per test; the rows are seeded once and every
        /// later instance reuses these ids.
        /// </summary>
        private static int qi, ed1, ed2, n1, n2, n3, cls;
        private readonly SiteFixture site;

        public ReaderTests(SiteFixture site)
        {
            this.site = site;
            // qi doubles as the seeded flag. It must be set before Page and News run, since both
            // write it into their rows.
            if (qi > 0)
            {
                return;
            }
            cls = Insert("insert into e_class (classname,classen,parentid,depth) values (N'读者测试分类','readertest',0,1)");
            // parentpath holds the row's own id, which exists only after the insert. A top-level
            // category's path is just that id, e.g. "42".
            DB.ExecuteNonQuery("update e_class set parentpath='" + cls + "' where id=" + cls);
            qi = Insert("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow,qiname) values (98,2098,6,15,'" + Day + "',1,N'读者测试期')");
            ed1 = Page(1, "测试要闻");
            ed2 = Page(2, "测试地方");
            n1 = News(ed1, "读者测试头条");
            n2 = News(ed1, "读者测试二条");
            n3 = News(ed2, "读者测试地方新闻");
        }

        private static int Page(int number, string title)
        {
            // The page class name "R" + number becomes the "_R2" suffix of node URLs and the
            // "第R2面" heading asserted later.
            int pageclass = Insert("insert into e_pageclass (classname) values ('R" + number + "')");
            return Insert("insert into e_eachedition (qiid,pageid,numberid,pagetitle,pagepic,pagepdf,pagemap) values (" + qi + "," + pageclass + "," + number + ",N'" + title + "','uploadfile/reader" + number + ".jpg','uploadfile/reader" + number + ".pdf',N'<map id=\"usemap\" name=\"usemap\"></map>')");
        }

        private static int News(int edition, string title)
        {
            int info = Insert("insert into mvc_info (title,content) values (N'" + title + "',N'<p>" + title + "的内容</p>')");
            // editionids holds the single edition id as text; the e_newsban row links the same
            // news to that edition.
            int news = Insert("insert into e_news (infoid,qiid,classid,issuedate,editionids) values (" + info + "," + qi + "," + cls + ",'" + Day + "','" + edition + "')");
            DB.ExecuteNonQuery("insert into e_newsban (newsid,editionid) values (" + news + "," + edition + ")");
            return news;
        }

        private string Html(string url, Browser browser = null)
        {
            // Without a browser argument each call starts a fresh Browser, so skin and captcha
            // cookies carry over only when the caller passes one.
            return (browser ?? new Browser(site)).Html(url.TrimStart('/'));
        }

        [Fact]
        public void Home_page_shows_the_latest_issue_its_first_page_image_articles_and_pages()
        {
            // The bare root and Default.aspx must render the same home page.
            foreach (string url in new[] { "", "Default.aspx" })
            {
                string html = Html(url);
                Assert.Contains("<img src=\"/uploadfile/reader1.jpg\" usemap=\"#usemap\"", html);
                Assert.Contains("<script type=\"text/javascript\" src=\"/jquery/powerby\"></script>", html);
                Assert.Contains("<a href=\"" + Linknews.detail(n1, Day, 1, 0) + "\">读者测试头条</a>", html);
                Assert.Contains("<a href=\"/content/2098-06/15/node_" + ed2 + "_R2.html\">第R2面 测试地方</a>", html);
                Assert.Contains("function loadAsyncScript(url, callback)", html);
                Assert.Contains("<span id=\"powerby\">", html);
            }
            // An absolute pdf URL is expected as-is, while relative paths come out with a leading
            // "/". The finally restores the shared row for the other tests.
            DB.ExecuteNonQuery("update e_eachedition set pagepdf='https://cdn.example/reader1.pdf' where id=" + ed1);
            try
            {
                foreach (string url in new[] { "", Linkeachqi.eachqi(Day), "magazine/2098-06/15/node_" + ed1 + "_R1.html" })
                {
                    Assert.Contains("<a href=\"https://cdn.example/reader1.pdf\"", Html(url));
                }
            }
            finally
            {
                DB.ExecuteNonQuery("update e_eachedition set pagepdf='uploadfile/reader1.pdf' where id=" + ed1);
            }
        }

        [Fact]
        public void Issue_page_article_menu_ranking_and_category_urls_open_their_content()
        {
            string issue = Html(Linkeachqi.eachqi(Day));
            Assert.Contains("<h2>第R1面 测试要闻</h2>", issue);
            Assert.Contains("读者测试二条", issue);
            string page = Html(Linkeachedition.eachedition_d(Day, ed2 + "_R2", 0));
            Assert.Contains("读者测试地方新闻", page);
            Assert.Contains("<a href=\"/content/2098-06/15/node_" + ed1 + "_R1.html\">上一面</a>", page);

            // The video tag asserted below appears only once n2's info row has a tvurl.
            DB.ExecuteNonQuery("update mvc_info set tvurl='uploadfile/reader.flv' where id=" + DB.ExecuteScalar("select infoid from e_news where id=" + n2));
            string article = Html(Linknews.detail(n2, Day, 1, 0));
            Assert.Contains("<h1>读者测试二条</h1>", article);
            Assert.Contains("<p>读者测试二条的内容</p>", article);
            Assert.Contains("<img src=\"/uploadfile/reader1.jpg\"", article);
            Assert.Contains("<video src=\"/uploadfile/reader.flv\"", article);
            Assert.Contains("上一篇: 读者测试头条", article);
            Assert.Contains("<a href=\"/content/2098-06/15/node_" + ed2 + "_R2.html\">下一面</a>", article);
            Assert.Contains("/jquery/Updatehits?infoid=", article);
            int info = DB.ExecuteScalar("select infoid from e_news where id=" + n2);
            // One call must raise hits to exactly 1, so no other test may call updatehits for this
            // info row.
            Html("jquery/updatehits?infoid=" + info);
            Assert.Equal(1, DB.ExecuteScalar("select hits from mvc_info where id=" + info));

            Assert.Contains("第R2面 测试地方", Html(Linkeachqi.eachqi(Day) + "menu.html"));
            Assert.Equal(HttpStatusCode.NotFound, new Browser(site).Get("content/2098-06/16/menu.html").StatusCode);
            // The "(1)" is the hit recorded just above, so this line depends on that call having
            // run first.
            Assert.Contains("读者测试二条</a> (1)", Html("content/topnews/" + Day));
            Assert.Contains("读者测试地方新闻", Html(Linkclass.list("readertest", cls)));
            Assert.Contains("<img src=\"/a.jpg\"", Html("content/printimg?src=/a.jpg"));
            // A day with no issue and an unknown article id both answer 404, not an empty page.
            Assert.Equal(HttpStatusCode.NotFound, new Browser(site).Get("content/2098-06/16/").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, new Browser(site).Get("content/2098-06/15/999999.html").StatusCode);
        }

        [Fact]
        public void Magazine_reader_shows_the_issue_page_article_menu_and_category()
        {
            Assert.Contains("2098年06月15日 第98期 读者测试期", Html("magazine/2098-06/15/"));
            Assert.Contains("读者测试地方新闻", Html("magazine/2098-06/15/node_" + ed2 + "_R2.html"));
            Assert.Contains("<h1>读者测试头条</h1>", Html("magazine/2098-06/15/" + n1 + ".html"));
            Assert.Contains("第R1面 测试要闻", Html("magazine/2098-06/15/menu.html"));
            Assert.Contains("读者测试头条", Html("magazine/catalog/readertest/" + cls));
        }

        [Fact]
        public void Archive_calendar_and_jquery_endpoints_answer_the_issue()
        {
            Assert.Contains("<a href=\"/content/2098-06/15/\">2098年06月15日 第98期 读者测试期</a>", Html("review"));
            Assert.Contains("/uploadfile/reader2.jpg", Html("review/paper"));
            Assert.Contains("<a href=\"/content/2098-06/15/\">15</a>", Html("userinc/calendarqi?idate=" + Day));
            Assert.Contains("15 日", Html("userinc/calendarqi2?idate=" + Day));

            var browser = new Browser(site);
            Func<string, string[], string> post = (url, form) => Browser.Text(browser.Post("jquery/" + url, Form(form)));
            Assert.Contains("\"classname\": \"第98期(2098/06/15)\", \"issuedate\": ", post("monthqi", new[] { "year", "2098", "month", "6" }));
            // totalqi 98 is also rendered in Chinese capital numerals as totalqi_zh.
            Assert.Contains("\"qilink\": \"/content/2098-06/15/\", \"totalqi\": \"98\", \"y_qi\": \"0\", \"qiname\": \"读者测试期\", \"totalqi_zh\": \"玖拾捌\"", post("monthqi", new[] { "year", "2098", "month", "6" }));
            // 100000005 has a run of zeros between 亿 and 伍 that collapses into a single 零.
            Assert.Equal("壹亿零伍", new Money(100000005).Convert());
            // The seed leaves the year and month tables empty, so these rows give the year and
            // month endpoints something to list.
            DB.ExecuteNonQuery("insert into e_allyear (cyear) values (2098)");
            DB.ExecuteNonQuery("insert into e_allmonth (cyear,cmonth) values (2098,6)");
            Assert.Contains("{ \"year\": \"2098\"", post("year", new string[0]));
            Assert.Equal("{\"classtable\": [ { \"month\": \"6\"} ] }", post("month", new[] { "year", "2098" }));
            // Only the 15th is answered, since the seeded issue is the only one in that month.
            Assert.Equal("15", post("dayslist", new[] { "year", "2098", "month", "6" }));
            Assert.Contains("测试地方", post("editionlist", new[] { "qiid", qi.ToString() }));
            Assert.Contains("读者测试地方新闻", post("titlelist", new[] { "editionid", ed2.ToString() }));

            int type = Insert("insert into mvc_adtype (classname,classen) values (N'读者测试广告位','readertop')");
            int ad = Insert("insert into mvc_ad (typeid,adtitle,adfile,adlink) values (" + type + ",N'读者测试广告','uploadfile/ad.jpg','http://ad.example/')");
            Assert.Contains("alt=\"读者测试广告\"", Html("jquery/getad/readertop"));
            Html("jquery/adcount?linkid=" + ad);
            Assert.Equal(1, DB.ExecuteScalar("select hits from mvc_ad where id=" + ad));
            // A second identical vote answers empty text; only the first is acknowledged.
            Assert.Equal("4:1", Browser.Text(browser.Post("jquery/update_point", Form("banid", ed2.ToString(), "point", "4"))));
            Assert.Equal("", Browser.Text(browser.Post("jquery/update_point", Form("banid", ed2.ToString(), "point", "4"))));
            Assert.Equal("", Html("jquery/feeright?qiid=" + qi + "&numid=2&issuedate=" + Day));

            // 朗读: 示例报刊名可以生成语音; 免费版的播放器拒绝
            Assert.Equal("article_" + n1 + ".wav", Html("jquery/outputwav?id=" + n1));
            Assert.Equal("html5 error", Html("jquery/tts_html5/" + n1));
            Assert.Equal("no right: 1", Html("jquery/tts/" + n1));
        }

        [Fact]
        public void About_page_shows_its_column_and_a_contribution_is_stored_with_the_right_captcha()
        {
            Insert("insert into mvc_corp (classname,classen,content,parentid,isrefer) values (N'读者测试简介','readerabout',N'<p>读者测试的报社简介</p>',0,0)");
            string about = Html(Linkurl.about_link("readerabout"));
            Assert.Contains("<p>读者测试的报社简介</p>", about);
            Assert.Contains("<h1>读者测试简介</h1>", about);

            var browser = new Browser(site);
            string form = Html("about/contribute", browser);
            // The upload form sits in an iframe whose src is HTML-encoded in the page. It is
            // decoded and fetched with the same browser.
            string frame = Html(WebUtility.HtmlDecode(Regex.Match(form, "<iframe src=\"([^\"]*)\"").Groups[1].Value), browser);
            Assert.Contains("<form action=\"/editors/uploadinc/Upmvc.aspx?idname=docup&extname=doc\" method=\"post\" enctype=\"multipart/form-data\" target=\"up_docup\">", frame);
            Assert.Contains("<input type=\"file\" name=\"docup\" />", frame);
            Assert.Contains("<iframe name=\"up_docup\"", form);
            Assert.Contains("function parentcfmdocup(file, type)", form);
            // A wrong code is refused before any captcha has been fetched.
            Assert.Equal("请输入正确的验证码! ", Browser.Text(browser.Post("about/tougaosave", Form("title", "读者测试稿件", "checkcode", "0000"))));
            // The caller URL-encodes title and detail. The literal "chr(13)" in detail is stored
            // as a CRLF, as the last assertion shows.
            var fields = Form("title", WebUtility.UrlEncode("读者测试稿件"), "detail", WebUtility.UrlEncode("第一行chr(13)第二行"), "doc", "uploadfile/a.doc", "email", "r@example.com", "checkcode", browser.ReaderCaptcha());
            Assert.Equal("success", Browser.Text(browser.Post("about/tougaosave", fields)));
            // Replaying the accepted fields fails because the captcha is single-use; the CheckCode
            // cookie is gone afterwards.
            Assert.Equal("请输入正确的验证码! ", Browser.Text(browser.Post("about/tougaosave", fields)));
            Assert.Null(browser.Cookies.GetCookies(new Uri(site.BaseUrl))["CheckCode"]);
            fields["checkcode"] = browser.ReaderCaptcha();
            // A fresh captcha with the same title answers "have save" instead of "success".
            Assert.Equal("have save", Browser.Text(browser.Post("about/tougaosave", fields)));
            Assert.Equal(new object[] { "第一行\r\n第二行", "uploadfile/a.doc" }, DB.ExecuteReader("select content,fordoc from e_article where title=N'读者测试稿件'").Rows[0].ItemArray);
        }

        [Fact]
        public void Comment_waits_for_approval_when_approval_is_on_and_is_listed_after_it()
        {
            var browser = new Browser(site);
            Assert.Contains("name=\"author1\"", Html(Linknews.detail(n3, Day, 1, 0), browser));
            // Approval is switched on only inside try. The finally turns it off again so other
            // tests' comments appear at once.
            DB.ExecuteNonQuery("update e_setting set isshen=1 where id=1");
            string answer;
            try
            {
                var form = Form("author1", "读者甲", "content1", WebUtility.UrlEncode("读者测试评论"), "qiid", qi.ToString(), "editionid", ed2.ToString(), "newsid", n3.ToString(), "point", "4");
                answer = Browser.Text(browser.Post("comment/addcommentsave", form));
                Assert.Contains("请不要发表重复评论", Browser.Text(browser.Post("comment/addcommentsave", form)));
            }
            finally
            {
                DB.ExecuteNonQuery("update e_setting set isshen=0 where id=1");
            }
            Assert.Contains("评论发表成功!", answer);
            string list = "comment/pagecomment?qiid=" + qi + "&newsid=" + n3;
            // The comment stays hidden until its e_ping row is marked approved.
            Assert.DoesNotContain("读者测试评论", Html(list));
            DB.ExecuteNonQuery("update e_ping set isshen=1 where newsid=" + n3);
            Assert.Contains("<p>读者测试评论</p>", Html(list));
            Assert.Contains("平均评分 4.00 (1 人)", Html(list));
            string page = Html("comment?qi=" + qi + "&ns=" + n3);
            Assert.Contains("<b>读者甲</b>", page);
            Assert.Contains("<span>" + Data.Bkname + " &nbsp;", page);

            Assert.Contains("回复发表成功!", Browser.Text(browser.Post("comment/addreplysave", Form("author1", "读者乙", "content1", "读者测试回复", "qiid", qi.ToString(), "newsid", n3.ToString(), "pingid", "1"))));
            Assert.Contains("读者测试回复", Html(list));
        }

        [Fact]
        public void Skin_switch_and_error_pages_and_the_skin_licence_check()
        {
            var browser = new Browser(site);
            // The skin choice travels with this browser's cookies, so the same browser is reused
            // and switched back to red afterwards.
            Assert.Contains("模板已由 red 换为 mobile", Html("main/skin?skinname=mobile", browser));
            Assert.Contains("当前程序版本为数字报纸电脑端程序", Html("", browser));
            Html("main/skin?skinname=red", browser);
            Assert.Contains("读者测试头条", Html("", browser));
            Assert.Contains("页面出错了", Html("main/error"));
            Assert.Contains("找不到这个页面", Html("main/notfound"));
        }

        [Fact]
        public void Reader_pages_refuse_once_the_trial_is_over_and_the_home_page_says_when_there_is_no_issue()
        {
            // Milliseconds are kept so the finally restores the exact original value.
            string date = Convert.ToDateTime(DB.ExecuteReader("select top 1 inputdate from mvc_admin order by id").Rows[0][0]).ToString("yyyy-MM-dd HH:mm:ss.fff");
            // Moving the earliest admin's inputdate far back puts the trial period in the past.
            DB.ExecuteNonQuery("update mvc_admin set inputdate='2000-01-01' where id=(select min(id) from mvc_admin)");
            try
            {
                Assert.Contains("试用期已结束", Html(""));
                Assert.Contains("试用期已结束", Html(Linknews.detail(n1, Day, 1, 0)));
            }
            finally
            {
                DB.ExecuteNonQuery("update mvc_admin set inputdate='" + date + "' where id=(select min(id) from mvc_admin)");
            }
            // Only the issues that were shown before get isshow=1 back, not every issue.
            var shown = DB.ExecuteReader("select id from e_eachqi where isshow=1");
            DB.ExecuteNonQuery("update e_eachqi set isshow=0");
            try
            {
                Assert.Contains("数据库没有报刊记录", Html(""));
            }
            finally
            {
                foreach (System.Data.DataRow row in shown.Rows)
                {
                    DB.ExecuteNonQuery("update e_eachqi set isshow=1 where id=" + row[0]);
                }
            }
        }
    }
}
