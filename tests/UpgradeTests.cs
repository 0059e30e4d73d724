using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 数据库升级页 (先去掉页面要加的列和表, 页面再加上) 和数据修复页
    /// </summary>
    [Collection("site")]
    public class UpgradeTests
    {
        private readonly SiteFixture site;

        public UpgradeTests(SiteFixture site)
        {
            this.site = site;
        }

        private void Upgrade(params string[] pages)
        {
            var admin = new Browser(site);
            admin.Admin(1, "admin", 1, "");
            foreach (string page in pages)
            {
                // An anonymous request must be redirected with 302 and not run the upgrade.
                Assert.Equal(HttpStatusCode.Found, new Browser(site).Get("admin/Update_" + page + ".aspx").StatusCode);
                Assert.Contains("数据库已升级到", admin.Html("admin/Update_" + page + ".aspx"));
            }
        }

        private static DataRow Row(string sql)
        {
            // This throws if the query returns no rows.
            return DB.ExecuteReader(sql).Rows[0];
        }

        private static int Insert(string sql)
        {
            // The id is read in the same batch as the insert, so @@identity refers to this insert.
            return DB.ExecuteScalar(sql + ";select @@identity");
        }

        [Fact]
        public void Setting_and_article_upgrades_add_rename_and_fill_their_columns()
        {
            // mwidth is saved here because the upgrade leaves 1078 in it. It is written back after
            // being read.
            int mwidth = DB.ExecuteScalar("select mwidth from e_setting where id=1");
            // These lines rebuild the schema as it was before the upgrades: they drop the columns
            // the pages add and rename issort and mwidth back to their old names.
            DB.ExecuteNonQuery("alter table e_setting drop column editor, m_style");
            DB.ExecuteNonQuery("exec sp_rename 'dbo.e_setting.issort','isarea','column'");
            DB.ExecuteNonQuery("alter table e_setting alter column mwidth varchar (10) NULL");
            DB.ExecuteNonQuery("exec sp_rename 'dbo.e_setting.mwidth','run_type','column'");
            DB.ExecuteNonQuery("alter table mvc_info drop column goods, pretitle, nexttitle, sortid, doccode");
            DB.ExecuteNonQuery("insert into mvc_info (title) values (N'升级前的文章')");

            // The pages run in this order, and each one must report success.
            Upgrade("50", "57", "57_2", "58", "60", "60_6");
            // The named default on goods is put back after the page re-adds the column.
            DB.ExecuteNonQuery("alter table mvc_info add constraint DF_mvc_info_goods default (0) for goods");
            var setting = Row("select editor,m_style,issort,mwidth from e_setting where id=1");
            DB.ExecuteNonQuery("update e_setting set mwidth=" + mwidth + " where id=1");
            // issort comes back as false (the bit column renamed from isarea), and mwidth as the
            // int 1078.
            Assert.Equal(new object[] { "tinymce", "mobile", false, 1078 }, setting.ItemArray);
            // The row inserted before the upgrade gets goods 0, empty titles, sortid 0 and a null
            // doccode.
            Assert.Equal(new object[] { 0, "", "", 0, DBNull.Value }, Row("select goods,pretitle,nexttitle,sortid,doccode from mvc_info where title=N'升级前的文章'").ItemArray);
        }

        [Fact]
        public void Member_comment_and_order_upgrades_add_columns_and_tables_and_fail_when_run_again()
        {
            DB.ExecuteNonQuery("alter table mvc_userreg drop column birthday, sex, hangye, zhiwu, xueli");
            DB.ExecuteNonQuery("alter table e_ping drop column pagename, newstitle, issuedate, scoreall");
            DB.ExecuteNonQuery("alter table e_order drop column status, zonger, payway");
            // The tables are dropped so the pages must create them again. Afterwards they are only
            // checked to exist and be empty.
            DB.ExecuteNonQuery("drop table mvc_userweixin, e_fapiao, mvc_log, e_card");
            // The order points at a package priced 12.5. After the upgrade that price is expected
            // in zonger and 2 in payway, while status stays null.
            int package = Insert("insert into e_package (pname,pfee) values (N'升级套餐',12.5)");
            int order = Insert("insert into e_order (ordernum,packageid) values ('UPGRADE1'," + package + ")");
            int ping = Insert("insert into e_ping (pltitle) values (N'升级前的评论')");

            Upgrade("55", "55_2", "55_3", "60_2", "60_3", "60_5");
            // The upgrade recreates status without the named default, so it is added back here.
            DB.ExecuteNonQuery("alter table e_order add constraint DF_e_order_status default (0) for status");
            Assert.Equal(5, DB.ExecuteReader("select birthday,sex,hangye,zhiwu,xueli from mvc_userreg").Columns.Count);
            Assert.Equal(new object[] { "", "", "", DBNull.Value }, Row("select pagename,newstitle,issuedate,scoreall from e_ping where id=" + ping).ItemArray);
            var paid = Row("select status,zonger,payway from e_order where id=" + order);
            // payway is compared as an int whatever numeric type the upgrade gives the column.
            Assert.Equal(new object[] { DBNull.Value, 12.5m, 2 }, new[] { paid[0], paid[1], Convert.ToInt32(paid[2]) });
            foreach (string table in new[] { "mvc_userweixin", "e_fapiao", "mvc_log", "e_card" })
            {
                Assert.Equal(0, DB.ExecuteScalar("select count(*) from " + table));
            }

            // Update_56 (Logmanage.aspx.cs) 编译进来以后
            if (typeof(Mvcbll.Checklogin).Assembly.GetType("Obvavo.admin.Update_56").GetMethod("Page_Load", BindingFlags.Instance | BindingFlags.NonPublic) != null)
            {
                // Update_56 is expected to turn these three columns into strings, so they start
                // out as int and datetime to make the change visible.
                DB.ExecuteNonQuery("alter table mvc_userreg alter column packageid int NULL");
                DB.ExecuteNonQuery("alter table mvc_userreg alter column starttime datetime NULL");
                DB.ExecuteNonQuery("alter table mvc_userreg alter column endtime datetime NULL");
                Upgrade("56");
                foreach (DataColumn column in DB.ExecuteReader("select packageid,starttime,endtime from mvc_userreg").Columns)
                {
                    Assert.Equal(typeof(string), column.DataType);
                }
            }

            var admin = new Browser(site);
            admin.Admin(1, "admin", 1, "");
            // A second run adds scoreall again. SQL Server's error comes back as a 500 page with
            // the quotes HTML-encoded.
            var again = admin.Get("admin/Update_60_5.aspx");
            Assert.Equal(HttpStatusCode.InternalServerError, again.StatusCode);
            Assert.Contains("Column name &#39;scoreall&#39; in table &#39;e_ping&#39; is specified more than once.", Browser.Text(again));
        }

        [Fact]
        public void Data_repairs_rewrite_article_content_page_maps_and_comment_titles()
        {
            Assert.Equal(HttpStatusCode.Found, new Browser(site).Get("admin/Update_Content.aspx").StatusCode);
            // The repair removes the font and span tags and keeps their text.
            int info = Insert("insert into mvc_info (title,content) values (N'修复的文章',N'<p><font color=\"red\">甲</font><span>乙</span></p>')");
            int qi = Insert("insert into e_eachqi (issuedate,isshow) values ('2001-03-05',0)");
            int pageclass = Insert("insert into e_pageclass (classname) values (N'修复版')");
            int edition = Insert("insert into e_eachedition (qiid,pageid,pagemap) values (" + qi + "," + pageclass + ",N'<map id=\"usemap\"><area href=\"#\" /></map>')");
            int news = Insert("insert into e_news (infoid,qiid) values (" + info + "," + qi + ")");
            // pagename starts empty. The repair fills it from the page class, newstitle from the
            // article and issuedate from the issue.
            int ping = Insert("insert into e_ping (qiid,editionid,newsid,pagename) values (" + qi + "," + edition + "," + news + ",'')");
            var admin = new Browser(site);
            admin.Admin(1, "admin", 1, "");

            Assert.Contains("文章内容更新完成!", admin.Html("admin/Update_Content.aspx"));
            Assert.Equal("<p>甲乙</p>", Row("select content from mvc_info where id=" + info)[0]);
            Assert.Contains("热点bug修复完成!", admin.Html("admin/Update_Hot.aspx"));
            // Update_Hot gives the map a name equal to its id.
            Assert.Equal("<map id=\"usemap\" name=\"usemap\"><area href=\"#\" /></map>", Row("select pagemap from e_eachedition where id=" + edition)[0]);
            Assert.Contains("更新完成!", admin.Html("admin/Update_Ping.aspx"));
            Assert.Equal(new object[] { "修复版", "修复的文章", "2001-03-05" }, Row("select pagename,newstitle,issuedate from e_ping where id=" + ping).ItemArray);
        }
        [Fact]
        public void Update_Href_links_the_articles_and_pages_of_an_issue()
        {
            int qi = Insert("insert into e_eachqi (issuedate,isshow) values ('2001-04-06',1)");
            // e1 and e2 are pages 1 and 2 of the issue.
            int e1 = Insert("insert into e_eachedition (qiid,numberid) values (" + qi + ",1)");
            int e2 = Insert("insert into e_eachedition (qiid,numberid) values (" + qi + ",2)");
            int[] news = new int[2];
            for (int i = 0; i < 2; i++)
            {
                // Both articles sit on e1, ordered by sortid 0 and 1.
                int info = Insert("insert into mvc_info (title,sortid) values (N'链接" + i + "'," + i + ")");
                news[i] = Insert("insert into e_news (infoid,qiid,issuedate) values (" + info + "," + qi + ",'2001-04-06')");
                DB.ExecuteNonQuery("insert into e_newsban (newsid,editionid) values (" + news[i] + "," + e1 + ")");
            }
            var admin = new Browser(site);
            admin.Admin(1, "admin", 1, "");

            Assert.Contains("更新版面链接完成", admin.Html("admin/Update_Href.aspx?qiid=" + qi));
            // The first article has no previous link ("no") and an empty pretitle. Its next link
            // is /content/yyyy-MM/dd/{news id}.html of article 1.
            Assert.Equal(new object[] { "no", "/content/2001-04/06/" + news[1] + ".html", "", "链接1" }, Row("select prelink,nextlink,pretitle,nexttitle from mvc_info where title=N'链接0'").ItemArray);
            // The page links have no leading slash. Their form is content/yyyy-MM/dd/node_{edition
            // id}_.html.
            Assert.Equal(new object[] { "no", "content/2001-04/06/node_" + e2 + "_.html" }, Row("select prelink,nextlink from e_eachedition where id=" + e1).ItemArray);
        }

        [Fact]
        public void Update_Olddata_imports_an_old_issue_with_its_page_and_two_articles()
        {
            // Identity insert fixes the issue ids at 835 and 900. Only 900 gets pages. Its first
            // page map has areas for 1.htm and 2.htm.
            string rows = @"set identity_insert DorvaVex_BigClass on
insert into DorvaVex_BigClass (BigClassID,BigClassName) values (835,'2003-07-07')
insert into DorvaVex_BigClass (BigClassID,BigClassName) values (900,'2003-07-08')
set identity_insert DorvaVex_BigClass off
insert into DorvaVex_SmallClass (SmallClassName,BigClassName,PicFile,pdffile,banmian,rect) values (N'第一版','2003-07-08','/old/1.jpg','/old/1.pdf',N'要闻',
 N'<img src=""/old/1.jpg"" useMap=#AutoMap1><map name=AutoMap1><area href=""1.htm"" target=_blank coords=""0,0,9,9""><area href=""2.htm"" target=_blank coords=""9,9,19,19""></map>')
insert into DorvaVex_SmallClass (SmallClassName,BigClassName,PicFile,pdffile,banmian,rect) values (N'第二版','2003-07-08','/old/2.jpg','/old/2.pdf',N'副刊',N'<map name=AutoMap1></map>')
insert into DorvaVex_News (title,[content],news_SmallClassID,come,[user],infotime,hits) values (N'旧文一',N'<p><font>甲</font></p>',1,N'本报',N'张三','2003-07-08',5)
insert into DorvaVex_News (title,[content],news_SmallClassID,come,[user],infotime,hits) values (N'旧文二',N'<p>乙</p>',1,N'本报',N'李四','2003-07-08',7)";
            // The script has GO separators, which SQL Server does not accept. It is split on lines
            // holding only GO and each batch runs on its own.
            using (var conn = new SqlConnection(Fun.Setting("ConnstrIP")))
            {
                conn.Open();
                // The test rows are appended to the last batch, so they run after the script's
                // statements.
                string script = File.ReadAllText(Path.Combine(site.Root, "src/Obvavo/App_Data/dorvavex.sql")) + rows;
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline))
                {
                    new SqlCommand(batch, conn).ExecuteNonQuery();
                }
            }
            var admin = new Browser(site);
            admin.Admin(1, "admin", 1, "");

            Assert.Contains("数据升级完成！", admin.Html("admin/Update_Olddata.aspx"));
            // Only one of the two issues becomes an e_eachqi row, and the next line requires it to
            // be 900.
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from e_eachqi where totalqi in (835,900)"));
            int qi = DB.ExecuteScalar("select id from e_eachqi where totalqi=900 and issuedate='2003-07-08'");
            Assert.Equal(2, DB.ExecuteScalar("select count(*) from e_eachedition where qiid=" + qi));
            var edition = Row("select id,pagetitle,pagepic,pagepdf,pagemap from e_eachedition where qiid=" + qi + " order by id");
            // The leading slash is dropped from the picture and PDF paths.
            Assert.Equal(new object[] { "要闻", "old/1.jpg", "old/1.pdf" }, new[] { edition[1], edition[2], edition[3] });
            // The img src in the map gets ?editionid= with the new page id.
            Assert.Contains("src=\"/old/1.jpg?editionid=" + edition[0] + "\"", edition[4].ToString());
            DataTable news = DB.ExecuteReader("select a.id,b.title,b.content,b.froms,b.author,b.hits,b.nexttitle from e_news as a inner join mvc_info as b on a.infoid=b.id where a.qiid=" + qi + " order by a.id");
            // The font tag is stripped. nexttitle points to the next article, and the last one
            // gets "".
            Assert.Equal(new object[] { "旧文一", "<p>甲</p>", "本报", "张三", 5, "旧文二" }, news.Rows[0].ItemArray.Skip(1));
            Assert.Equal(new object[] { "旧文二", "<p>乙</p>", "本报", "李四", 7, "" }, news.Rows[1].ItemArray.Skip(1));
            foreach (DataRow row in news.Rows)
            {
                // Each area href is rewritten to the article's page and given the id
                // area_list_{id}.
                Assert.Contains("href=\"/content/2003-07/08/" + row[0] + ".html\" id=\"area_list_" + row[0] + "\"", edition[4].ToString());
            }
        }
    }
}
