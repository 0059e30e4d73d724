using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using FeiShareLibrary;
using Mvcbll;
using Xunit;

using static Obvavo.Tests.Rows;

namespace Obvavo.Tests
{
    /// <summary>
    /// 文章的添加, 修改, 列表和删除, 编辑器的文章链接, 分页标记; 评论的审核和删除; 投稿; 朗读
    /// </summary>
    [Collection("site")]
    public class ArticleTests
    {
        /// <summary>
        /// P is the naming prefix of controls inside the content placeholder, and Post turns every
        /// "P$" in a field name into it. Day is the issue date shared by the issue and every
        /// article, and it is part of each detail link.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$", Day = "2097-03-08";
        /// <summary>
        /// These are static because xUnit builds a new instance for each fact, while the class, the
        /// issue and its two pages should be created once. qi stays 0 until they exist.
        /// </summary>
        private static int qi, ed1, ed2, cls;
        private readonly SiteFixture site;
        private readonly Browser admin;

        public ArticleTests(SiteFixture site)
        {
            this.site = site;
            admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
            // Only the first instance inserts the shared rows; later instances reuse the ids.
            if (qi > 0)
            {
                return;
            }
            cls = Insert("insert into e_class (classname,classen,parentid,depth) values (N'文章测试分类','articletest',0,0)");
            // The class is a root (parentid 0), so its parent path is only its own id, which is
            // known only after the insert.
            DB.ExecuteNonQuery("update e_class set parentpath='" + cls + "' where id=" + cls);
            qi = Insert("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow,qiname) values (97,2097,3,8,'" + Day + "',1,N'文章测试期')");
            // The page class is inserted inline, and its id becomes the edition's pageid. ed1 is
            // page number 1 and ed2 is page number 2.
            ed1 = Insert("insert into e_eachedition (qiid,pageid,numberid,pagetitle) values (" + qi + "," + Insert("insert into e_pageclass (classname) values (N'文章甲版')") + ",1,N'甲')");
            ed2 = Insert("insert into e_eachedition (qiid,pageid,numberid,pagetitle) values (" + qi + "," + Insert("insert into e_pageclass (classname) values (N'文章乙版')") + ",2,N'乙')");
        }

        /// <summary>
        /// This writes an article on page ed2 straight to the database: the info row, the news row
        /// pointing at it, and its e_newsban link. Both editionids and e_newsban name ed2, so the
        /// two records agree.
        /// </summary>
        private static int News(string title)
        {
            int news = Insert("insert into e_news (infoid,qiid,classid,issuedate,editionids) values (" + Insert("insert into mvc_info (title,content) values (N'" + title + "',N'<p>" + title + "</p>')") + "," + qi + "," + cls + ",'" + Day + "','" + ed2 + "')");
            DB.ExecuteNonQuery("insert into e_newsban (newsid,editionid) values (" + news + "," + ed2 + ")");
            return news;
        }

        /// <summary>
        /// pairs alternate name and value, and an odd count throws on pairs[i + 1]. The form is
        /// fetched again on every call, so its hidden fields are current.
        /// </summary>
        private string Post(string path, params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                form[pairs[i].Replace("P$", P)] = pairs[i + 1];
            }
            return Browser.Text(admin.Postback(path, admin.Html(path), form));
        }

        [Fact]
        public void An_article_written_on_a_page_is_listed_with_its_picture_and_a_second_submit_is_refused()
        {
            // The picture starts with infoid 0. Adding the article must attach it to the new info
            // row, as checked below.
            int pic = Insert("insert into mvc_infopic (infoid,picurl) values (0,'uploadfile/articletest.jpg')");
            // Both posts reuse this one form, so the second one carries the same hidden fields and
            // is refused as a resubmission.
            string form = admin.Html("admin/Newsadd.aspx");
            var fields = new Dictionary<string, string> { { "qi_sel", qi.ToString() }, { "eachpage", ed1.ToString() }, { "pagevalue", "0" }, { "sel0", cls.ToString() },
                { P + "title_txt", "文章测试甲" }, { P + "content_txt", "<p>上页</p><p>_tinymce_page_break_tag_</p><p>下页</p>" }, { P + "Up1$picid_txt", pic.ToString() }, { P + "Add", "添加" } };
            Assert.Contains("版面新闻内容添加成功！", Browser.Text(admin.Postback("admin/Newsadd.aspx", form, fields)));
            Assert.Contains("请不要刷新本页面或重复提交表单！", Browser.Text(admin.Postback("admin/Newsadd.aspx", form, fields)));

            Assert.Equal("1", Cell("select count(*) from mvc_info where title=N'文章测试甲'"));
            var row = DB.ExecuteReader("select a.id,a.classid,a.qiid,a.editionids,b.content,b.id from e_news a inner join mvc_info b on a.infoid=b.id where b.title=N'文章测试甲'").Rows[0];
            // The editor's page-break token is stored as an hr with class pagebreak. editionids
            // holds only ed1, which is taken from eachpage.
            Assert.Equal(new object[] { cls, qi, ed1.ToString(), "<p>上页</p><p><hr class=\"pagebreak\" /></p><p>下页</p>" }, new[] { row[1], row[2], row[3], row[4] });
            Assert.Equal(row[5].ToString(), Cell("select infoid from mvc_infopic where id=" + pic));
            Assert.Contains("<a href=\"Newsedit.aspx?id=" + row[0] + "\">修改</a>", admin.Html("admin/Newsmanage.aspx?q=" + System.Net.WebUtility.UrlEncode("测试甲")));
            Assert.Equal("<ul><li><a id=\"" + Linknews.detail((int)row[0], Day, 1, 0) + "\" onclick=\"addnews(this);\" href=\"javascript:void(0);\">文章测试甲</a></li></ul>", admin.Html("Jqueryfile/List_editor_link.aspx?editionid=" + ed1));
            // Without admin cookies the page answers with a redirect. Browser does not follow
            // redirects, so the 302 is visible.
            Assert.Equal(System.Net.HttpStatusCode.Found, new Browser(site).Get("Jqueryfile/List_editor_link.aspx?editionid=" + ed1).StatusCode);

            // 标题为空时, 浏览器中按钮先做页面验证 (checkform), 提示验证控件的消息
            string page = AsBrowser("admin/Newsadd.aspx");
            // The expected script joins its two lines with "\n".
            Assert.Contains("RequiredFieldValidator1.controltovalidate = \"ctl00_ContentPlaceHolder1_title_txt\";\nctl00_ContentPlaceHolder1_RequiredFieldValidator1.errormessage = \"请输入标题\";", page);
            Assert.Contains("onclick=\"return checkform();WebForm_DoPostback(", page);
            Assert.Contains("function checkform() { return typeof Page_ClientValidate != \"function\" || Page_ClientValidate(); }", page);
        }

        /// <summary>
        /// The page is fetched with a desktop Firefox user agent and the admin cookies, so the
        /// validator script is checked as a browser receives it. Unlike Browser, this client
        /// follows redirects.
        /// </summary>
        private string AsBrowser(string path)
        {
            using (var browser = new HttpClient(new HttpClientHandler { CookieContainer = admin.Cookies }))
            {
                browser.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64; rv:120.0) Gecko/20100101 Firefox/120.0");
                return browser.GetStringAsync(site.BaseUrl + path).Result;
            }
        }

        [Fact]
        public void An_article_is_edited_with_its_page_break_and_moved_to_another_page()
        {
            int news = News("文章测试乙"), left = News("文章测试留版");
            // The other article's previous link points at this one. After the move off ed2, the
            // other article's page must no longer show that link.
            DB.ExecuteNonQuery("update mvc_info set prelink='" + Linknews.detail(news, Day, 1, 0) + "',pretitle=N'文章测试乙' where title=N'文章测试留版'");
            // The edit form must turn the stored hr back into the editor token, HTML-encoded
            // inside the textarea.
            DB.ExecuteNonQuery("update mvc_info set content=N'<p>一</p><p><hr class=\"pagebreak\" /></p><p>二</p>' where title=N'文章测试乙'");
            Assert.Contains("&lt;p&gt;一&lt;/p&gt;&lt;p&gt;_tinymce_page_break_tag_&lt;/p&gt;", admin.Html("admin/Newsedit.aspx?id=" + news));
            // pagevalue is the current page (ed2) and eachpage is the target page (ed1).
            Assert.Contains("新闻修改成功！", Post("admin/Newsedit.aspx?id=" + news, "qi_sel", qi.ToString(), "pagevalue", ed2.ToString(), "eachpage", ed1.ToString(), "sel0", cls.ToString(),
                "P$title_txt", "文章测试丙", "P$content_txt", "<p>一</p><p>_tinymce_page_break_tag_</p><p>三</p>", "P$Add", "修改"));
            Assert.Equal("<p>一</p><p><hr class=\"pagebreak\" /></p><p>三</p>", Cell("select b.content from e_news a inner join mvc_info b on a.infoid=b.id where a.id=" + news));
            // Both the editionids column and the e_newsban rows, read through Editionids, must
            // follow the move to ed1.
            Assert.Equal("文章测试丙 " + ed1 + " " + ed1, Cell("select b.title from e_news a inner join mvc_info b on a.infoid=b.id where a.id=" + news) + " " + Cell("select editionids from e_news where id=" + news) + " " + new E_newsbanbll().Editionids(news));
            // Detail links start with "/", and BaseUrl already ends with one.
            Assert.DoesNotContain(Linknews.detail(news, Day, 1, 0), admin.Html(Linknews.detail(left, Day, 1, 0).TrimStart('/')));
        }

        [Fact]
        public void Articles_are_deleted_several_at_once_and_one_by_one()
        {
            int before = News("文章测试前篇"), a = News("文章测试删一"), b = News("文章测试删二"), c = News("文章测试删三");
            // The neighbour's next link points at c. After c is deleted, the link must be gone
            // from the neighbour's page. A prelink of 'no' means there is no previous article.
            DB.ExecuteNonQuery("update mvc_info set prelink='no',nextlink='" + Linknews.detail(c, Day, 1, 0) + "',nexttitle=N'文章测试删三' where title=N'文章测试前篇'");
            // Several articles are deleted through the AJAX handler with comma-separated ids. A
            // single one is deleted through action=del.
            Assert.Equal("ok", Browser.Text(admin.Post("admin/jquery/NewsDel.aspx", new Dictionary<string, string> { { "ids", a + "," + b } })));
            Assert.Contains("版面内容删除成功！", admin.Html("admin/Newsedit.aspx?action=del&id=" + c));
            // The news rows, their page links and their info rows must all be gone.
            Assert.Equal("0 0 0", Cell("select count(*) from e_news where id in (" + a + "," + b + "," + c + ")") + " " + Cell("select count(*) from e_newsban where newsid in (" + a + "," + b + "," + c + ")") + " " + Cell("select count(*) from mvc_info where title like N'文章测试删%'"));
            string neighbour = admin.Html(Linknews.detail(before, Day, 1, 0).TrimStart('/'));
            Assert.Contains("<p>文章测试前篇</p>", neighbour);
            Assert.DoesNotContain("文章测试删三", neighbour);
        }

        [Fact]
        public void Comments_are_refused_in_the_free_edition_and_approved_and_deleted_behind_the_check()
        {
            // This edition refuses the comment manager page itself, but the handlers below still
            // answer.
            Assert.Equal("当前版本不支持该功能!", admin.Html("admin/Commentmanage.aspx"));
            int ping = Insert("insert into e_ping (qiid,plsign,pldetail,isshen) values (" + qi + ",N'文章测试读者',N'评论',0)");
            int reply = Insert("insert into e_ping (qiid,plsign,pldetail,isshen,parentid) values (" + qi + ",N'文章测试编辑',N'回复',0," + ping + ")");
            // With 1 the unapproved reply is listed; with 0 it is not.
            Assert.Single(new E_pingbll().pagereplylist(80, ping, 1));
            Assert.Empty(new E_pingbll().pagereplylist(80, ping, 0));
            // The ampersand in the signature must come out HTML-encoded in showreply.
            DB.ExecuteNonQuery("update e_ping set plsign=N'A&B' where id=" + reply);
            Assert.Contains("<strong>A&amp;B回复</strong>", new Obvavo.admin.Commentmanage().showreply(ping));

            Assert.Equal("ok", Browser.Text(admin.Post("admin/jquery/Plupdate.aspx", new Dictionary<string, string> { { "id", reply.ToString() }, { "isshen", "1" } })));
            // isshen is a bit column, so it reads back as "True".
            Assert.Equal("True", Cell("select isshen from e_ping where id=" + reply));
            // Deleting the parent comment also removes its reply.
            Assert.Contains("评论删除成功！", admin.Html("admin/Commentp.aspx?action=del&id=" + ping));
            Assert.Equal("0", Cell("select count(*) from e_ping where id in (" + ping + "," + reply + ")"));
            Assert.Contains("评论没有删除成功！');this.location.href='" + site.BaseUrl + "admin/Commentmanage.aspx?q=O\\u0027Neil'",
                Browser.Text(admin.Get("admin/Commentp.aspx?action=del&id=" + ping, site.BaseUrl + "admin/Commentmanage.aspx?q=O'Neil")));
        }

        [Fact]
        public void A_contribution_is_marked_read_when_viewed_then_edited_and_deleted()
        {
            // The ampersand in the file path must be HTML-encoded in the edit form.
            int id = Insert("insert into e_article (title,content,contact,fordoc) values (N'文章测试来稿',N'稿件',N'张三',N'uploadfile/a&b.doc')");
            string list = "admin/Tougaomanage.aspx?q=" + System.Net.WebUtility.UrlEncode("文章测试来稿");
            Assert.Contains("<span style=\"color:red\">未阅</span>", admin.Html(list));
            string form = admin.Html("admin/Tougaoedit.aspx?id=" + id);
            Assert.Contains("value=\"文章测试来稿\"", form);
            Assert.Contains("uploadfile/a&amp;b.doc <a href=\"/uploadfile/a&amp;b.doc\"", form);
            // Opening the edit form is what marks the contribution as read.
            Assert.Contains("<span style=\"color:green\">已阅</span>", admin.Html(list));
            Assert.Contains("投稿修改成功！');this.location.href='Tougaomanage.aspx?q=O\\u0027Neil'", Post("admin/Tougaoedit.aspx?id=" + id, "P$title_txt", "文章测试改稿", "P$content_txt", "改过", "P$fromrefer", "Tougaomanage.aspx?q=O'Neil", "P$Add", "修改"));
            Assert.Equal("文章测试改稿", Cell("select title from e_article where id=" + id));
            Assert.Contains("投稿删除成功！", admin.Html("admin/Tougaoedit.aspx?action=del&id=" + id));
            Assert.Equal("0", Cell("select count(*) from e_article where id=" + id));
        }

        [Fact]
        public void Text_to_speech_lists_the_voices_and_reads_an_article_into_a_wav_file()
        {
            Assert.Contains("5 当前系统可使用语音：af, ", admin.Html("Jqueryfile/TTS.aspx"));
            int news = News("文章测试朗读");
            // outputwav answers with the file name at once, while generation goes on. getstate
            // reports when it is done.
            Assert.Equal("article_" + news + ".wav", admin.Html("jquery/outputwav?id=" + news));
            // This polls at most 100 times, 100 ms apart, so about 10 s. If the file is still not
            // done, the size assertion fails.
            for (int i = 0; i < 100 && admin.Html("jquery/getstate?id=" + news) != "生成完成"; i++)
            {
                Thread.Sleep(100);
            }
            // A file of at most 1000 bytes, such as a header alone, fails.
            Assert.True(new FileInfo(Path.Combine(site.WebRoot, "img/wav/article_" + news + ".wav")).Length > 1000);
        }

        [Fact]
        public void Update_Page_rewrites_the_old_editors_page_breaks()
        {
            int info = Insert("insert into mvc_info (title,content) values (N'文章测试旧分页',N'<p>一</p><!-- pagebreak --><p class=\"a\"><img class=\"mcePageBreak\" src=\"/editors/tiny_mce3.4/themes/advanced/img/trans.gif\" alt=\"\" /></p><p>二</p>')");
            Assert.Contains("文章内容更新完成!", admin.Html("admin/Update_Page.aspx"));
            // The comment marker and the marker image both become hr. The image's paragraph
            // wrapper is kept.
            Assert.Equal("<p>一</p><hr class=\"pagebreak\" /><p><hr class=\"pagebreak\" /></p><p>二</p>", Cell("select content from mvc_info where id=" + info));
        }
    }
}
