using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Xunit;

using static Obvavo.Tests.Rows;

namespace Obvavo.Tests
{
    /// <summary>
    /// 年份, 期, 版面, 版面分类, 期目录和它们的 AJAX 页
    /// </summary>
    [Collection("site")]
    public class IssueTests
    {
        private const string P = "ctl00$ContentPlaceHolder1$";
        private readonly Browser admin;

        public IssueTests(SiteFixture site)
        {
            admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
        }

        /// <summary>
        /// 像浏览器那样回发表单: 文本框, 选中的单选框和复选框, 下拉框的选中项, 再加上 fields
        /// </summary>
        private string Submit(string path, Dictionary<string, string> fields, string html = null)
        {
            // A page already returned, such as a grid in edit mode, can be passed in so the
            // postback continues from that state.
            html = html ?? admin.Html(path);
            var form = new Dictionary<string, string>();
            // Singleline lets a select span lines, and the lazy .*? stops at its own </select>.
            foreach (Match m in Regex.Matches(html, "<input [^>]*>|<select [^>]*>.*?</select>", RegexOptions.Singleline))
            {
                // The leading space keeps "type" and "name" from matching inside longer attribute
                // names.
                Func<string, string> attr = a => System.Net.WebUtility.HtmlDecode(Regex.Match(m.Value, " " + a + "=\"([^\"]*)\"").Groups[1].Value);
                string type = attr("type"), name = attr("name");
                if (m.Value.StartsWith("<select"))
                {
                    // A browser sends the selected option, or else the first one. The match needs
                    // selected to come before value.
                    Match selected = Regex.Match(m.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                    form[name] = (selected.Success ? selected : Regex.Match(m.Value, "<option[^>]* value=\"([^\"]*)\"")).Groups[1].Value;
                }
                else if (type == "text" || (type == "radio" || type == "checkbox") && m.Value.Contains("checked"))
                {
                    // A checkbox without a value sends "on", as browsers do.
                    form[name] = type == "checkbox" && attr("value") == "" ? "on" : attr("value");
                }
            }
            foreach (var field in fields)
            {
                form[field.Key] = field.Value;
            }
            return Browser.Text(admin.Postback(path, html, form));
        }

        private string Ajax(string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            return Browser.Text(admin.Post("admin/jquery/" + path, form));
        }

        private string Addterm(int totalqi, string year, string month, string day)
        {
            return Submit("admin/Termadd.aspx", new Dictionary<string, string> {
                { P + "year_txt$DropDownList1", year }, { P + "month_txt$DropDownList1", month }, { P + "day_txt$DropDownList1", day },
                { P + "totalqi_txt", totalqi.ToString() }, { P + "startdate_txt", "周一" }, { P + "enddate_txt", "周日" },
                { P + "qiname_txt", "测试期" + totalqi }, { P + "isshow_txt", "on" }, { "downpdf", "2" }, { "downpdfurl_txt", "http://pdf.example/" + totalqi + ".pdf" },
                { P + "Add", "添加" } });
        }

        private string Addedition(int qi, int pageclass, int numberid)
        {
            return Submit("admin/Editionadd.aspx", new Dictionary<string, string> {
                { "qi_sel", qi.ToString() }, { "selpage0", pageclass.ToString() }, { P + "numberid_txt", numberid.ToString() },
                { P + "pagetitle_txt", "版面" + numberid }, { P + "Upmappic1$map_txt", "uploadfile/p" + numberid + ".jpg" }, { "forpdf", "0" }, { P + "Add", "添加" } });
        }

        private string Links(int edition)
        {
            var row = DB.ExecuteReader("select prelink,nextlink from e_eachedition where id=" + edition).Rows[0];
            return row[0] + " " + row[1];
        }

        [Fact]
        public void Years_are_added_edited_and_deleted()
        {
            string path = "admin/Yearmanage.aspx";
            Assert.Contains("年份添加成功", Submit(path, new Dictionary<string, string> { { P + "years_txt", "2091" }, { P + "Add", "添加" } }));
            // The split leaves the text before the first row and the header row first. After
            // skipping them, the index counts data rows from 0, as Edit$ and Delete$ expect, and
            // -1 means not found.
            Func<string, int> row = y => Regex.Split(admin.Html(path), "<tr").Skip(2).ToList().FindIndex(r => r.Contains(">" + y + "<"));
            // The returned page is the grid in edit mode, and it is passed to the next Submit.
            string edit = Submit(path, new Dictionary<string, string> { { "__EVENTTARGET", P + "GridView1" }, { "__EVENTARGUMENT", "Edit$" + row("2091") } });
            Assert.Contains("value=\"2091\"", edit);
            Assert.Contains("年份修改成功", Submit(path, new Dictionary<string, string> { { P + "years_txt", "2092" }, { P + "Edit", "修改" } }, edit));
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from e_year where years=2092"));
            Assert.Contains("<option value=\"2092\">", admin.Html("admin/Termadd.aspx"));
            Assert.Contains("年份删除成功", Submit(path, new Dictionary<string, string> { { "__EVENTTARGET", P + "GridView1" }, { "__EVENTARGUMENT", "Delete$" + row("2092") } }));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from e_year where years in (2091,2092)"));
        }

        [Fact]
        public void An_issue_is_added_listed_by_year_and_month_edited_and_deleted()
        {
            Assert.Contains("刊期添加成功", Addterm(9001, "2033", "3", "7"));
            int qi = DB.ExecuteScalar("select id from e_eachqi where totalqi=9001");
            Assert.Equal("周一 2033 3 7 2033/3/7 0:00:00 测试期9001 True http://pdf.example/9001.pdf", string.Join(" ", DB.ExecuteReader("select startdate,nowyear,nowmonth,nowday,issuedate,qiname,isshow,downpdfurl from e_eachqi where id=" + qi).Rows[0].ItemArray.Select(v => v is DateTime ? ((DateTime)v).ToString("yyyy/M/d H:mm:ss") : v.ToString())));
            // The same issue number is refused even with another date.
            Assert.Contains("第9001期已经添加", Addterm(9001, "2033", "4", "1"));
            Assert.Contains("\"year\": \"2033\"", Ajax("Year.aspx"));
            Assert.Equal("{\"classtable\": [ { \"month\": \"3\"} ] }", Ajax("Month.aspx", "year", "2033"));
            Assert.Equal("{\"classtable\": [ { \"id\": \"" + qi + "\", \"classname\": \"第9001期(2033/03/07)\" } ] }", Ajax("Monthqi.aspx", "year", "2033", "month", "3"));
            Assert.Contains("第9001期", Submit("admin/Termmanage.aspx", new Dictionary<string, string> { { "qi_year", "2033" }, { "qi_month", "3" }, { P + "Search1", "查询" } }));
            Assert.DoesNotContain("第9001期", Submit("admin/Termmanage.aspx", new Dictionary<string, string> { { "qi_year", "2033" }, { "qi_month", "4" }, { P + "Search1", "查询" } }));

            string edit = "admin/Termedit.aspx?id=" + qi;
            Assert.Contains("value=\"测试期9001\"", admin.Html(edit));
            // Moving the issue to month 5 must add 2033/5 to e_allmonth.
            Assert.Contains("刊期修改成功！');this.location.href='Termmanage.aspx?q=O\\u0027Neil'", Submit(edit, new Dictionary<string, string> { { P + "qiname_txt", "改过的期" }, { P + "month_txt$DropDownList1", "5" }, { P + "fromrefer", "Termmanage.aspx?q=O'Neil" }, { P + "Add", "修改" } }));
            Assert.Equal("改过的期 5 http://pdf.example/9001.pdf", string.Join(" ", DB.ExecuteReader("select qiname,nowmonth,downpdfurl from e_eachqi where id=" + qi).Rows[0].ItemArray));
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from e_allmonth where cyear=2033 and cmonth=5"));
            Assert.Contains("刊期删除成功", admin.Html("admin/Termedit.aspx?action=del&id=" + qi));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from e_eachqi where id=" + qi));
        }

        [Fact]
        public void Pages_are_added_with_their_links_edited_and_deleted_and_hold_their_issue()
        {
            int qi = Insert("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate) values (9101,2034,6,9,'2034-06-09')");
            int a = Insert("insert into e_pageclass (classname,depth,parentpath,sortid) values (N'甲版',1,'0',1)");
            int b = Insert("insert into e_pageclass (classname,depth,parentpath,sortid) values (N'乙版',1,'0',2)");
            Assert.Contains("版面添加成功", Addedition(qi, a, 1));
            Assert.Contains("版面添加成功", Addedition(qi, b, 2));
            // A second page of the same class in one issue is refused.
            Assert.Contains("本期下甲版版面已添加", Addedition(qi, a, 3));
            int one = DB.ExecuteScalar("select id from e_eachedition where qiid=" + qi + " and pageid=" + a);
            int two = DB.ExecuteScalar("select id from e_eachedition where qiid=" + qi + " and pageid=" + b);
            // The links are built from the issue date and the page class name. The first page has
            // no previous page and the last has no next, both written as "no".
            Assert.Equal("no content/2034-06/09/node_" + two + "_乙版.html", Links(one));
            Assert.Equal("content/2034-06/09/node_" + one + "_甲版.html no", Links(two));
            Assert.Equal("uploadfile/p1.jpg", Cell("select pagepic from e_eachedition where id=" + one));

            string list = admin.Html("admin/Editionmanage.aspx?qi=" + qi);
            // The checkbox value is "id:qi", the same form that EditionDel takes.
            Assert.Contains("value=\"" + one + ":" + qi + "\"", list);
            Assert.Contains("第9101期(2034/06/09)", list);
            Assert.Contains("乙版", list);
            Assert.Equal("{\"classtable\": [ { \"id\": \"" + one + "\", \"classname\": \"甲版\" },{ \"id\": \"" + two + "\", \"classname\": \"乙版\" } ] }", Ajax("Eachqipage.aspx", "qiid", qi.ToString()));

            string edit = "admin/Editionedit.aspx?id=" + two;
            Assert.Contains("版面修改成功！');window.location.href='Editionmanage.aspx?q=O\\u0027Neil'", Submit(edit, new Dictionary<string, string> { { "qi_sel", qi.ToString() }, { "selpage0", b.ToString() }, { P + "pagetitle_txt", "改过的版" }, { P + "fromrefer", "Editionmanage.aspx?q=O'Neil" }, { P + "Add", "修改" } }));
            Assert.Equal("改过的版", Cell("select pagetitle from e_eachedition where id=" + two));

            // An issue that still has pages cannot be deleted.
            Assert.Contains("由于本刊还有版面或者内容数据", admin.Html("admin/Termedit.aspx?action=del&id=" + qi));
            int news = Insert("insert into e_news (qiid) values (" + qi + ")");
            Insert("insert into e_newsban (newsid,editionid) values (" + news + "," + one + ")");
            Assert.Contains("由于本版还有内容存在", admin.Html("admin/Editionedit.aspx?action=del&qiid=" + qi + "&id=" + one));
            // Deleting page two clears page one's next link.
            Assert.Equal("ok", Ajax("EditionDel.aspx", "ids", two + ":" + qi));
            Assert.Equal("no no", Links(one));
            Assert.Contains("此版面有内容相关联", admin.Html("admin/Pageclassadd.aspx?action=del&id=" + a));
            DB.ExecuteNonQuery("delete from e_newsban where editionid=" + one);
            Assert.Contains("版面删除成功！');this.location.href='Editionmanage.aspx?q=O\\u0027Neil'", admin.Html("admin/Editionedit.aspx?action=del&qiid=" + qi + "&id=" + one + "&fromurl=Editionmanage.aspx%3Fq%3DO'Neil"));
        }

        [Fact]
        public void Page_classes_form_a_tree()
        {
            Assert.Contains("版面添加成功", Submit("admin/Pageclassadd.aspx", new Dictionary<string, string> { { P + "classname_txt", "丙版" }, { P + "sortid_txt", "7" }, { P + "Add", "添加" } }));
            int root = DB.ExecuteScalar("select id from e_pageclass where classname=N'丙版'");
            string child = "admin/Pageclassadd.aspx?parentid=" + root;
            Assert.Contains("(2级）", admin.Html(child));
            Assert.Contains("版面添加成功", Submit(child, new Dictionary<string, string> { { P + "classname_txt", "丙版副刊" }, { P + "sortid_txt", "8" }, { P + "Add", "添加" } }));
            int sub = DB.ExecuteScalar("select id from e_pageclass where classname=N'丙版副刊'");
            // The root has depth 1 and path "0". The child has depth 2 and path "0,root".
            Assert.Equal("1 0 2 0," + root, Cell("select depth from e_pageclass where id=" + root) + " " + Cell("select parentpath from e_pageclass where id=" + root) + " "
                + Cell("select depth from e_pageclass where id=" + sub) + " " + Cell("select parentpath from e_pageclass where id=" + sub));
            Assert.Contains("丙版副刊 [8](id:" + sub + ")", admin.Html("admin/Pageclassmanage.aspx"));
            Assert.Equal("{\"classtable\": [ { \"id\": \"" + sub + "\", \"classname\": \"丙版副刊\", \"sortid\": \"8\" } ] }", Ajax("Pageclass.aspx", "p", root.ToString()));
            string edit = "admin/Pageclassadd.aspx?action=edit&parentid=" + root + "&id=" + sub;
            Assert.Contains("版面修改成功", Submit(edit, new Dictionary<string, string> { { P + "classname_txt", "丙版周刊" }, { P + "sortid_txt", "8" }, { P + "Edit", "修改" } }));
            Assert.Contains("请先删除子版面", admin.Html("admin/Pageclassadd.aspx?action=del&id=" + root));
            Assert.Contains("版面删除成功", admin.Html("admin/Pageclassadd.aspx?action=del&id=" + sub));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from e_pageclass where id=" + sub));
        }

        [Fact]
        public void An_issue_directory_is_kept_and_copied_to_another_issue()
        {
            int from = Insert("insert into e_eachqi (totalqi,issuedate) values (9201,'2035-01-02')");
            int to = Insert("insert into e_eachqi (totalqi,issuedate) values (9202,'2035-01-09')");
            string add = "admin/Qiclassadd.aspx?parentid=0&qi=" + from;
            Assert.Contains("第9201期(2035/01/02)目录分类添加", admin.Html(add));
            Assert.Contains("目录分类添加成功", Submit(add, new Dictionary<string, string> { { P + "classname_txt", "要闻" }, { P + "sortid_txt", "1" }, { P + "Add", "添加" } }));
            int top = DB.ExecuteScalar("select id from e_qiclass where qiid=" + from);
            Assert.Contains("目录分类添加成功", Submit("admin/Qiclassadd.aspx?parentid=" + top + "&qi=" + from, new Dictionary<string, string> { { P + "classname_txt", "国内" }, { P + "Add", "添加" } }));
            Assert.Contains("国内 [", admin.Html("admin/Qiclassmanage.aspx?qi=" + from));
            Assert.Equal("{\"classtable\": [ { \"id\": \"" + top + "\", \"classname\": \"要闻\" } ] }", Ajax("Qiclass.aspx", "qi", from.ToString()));
            DB.ExecuteNonQuery("update e_qiclass set classname=N'\"要闻\"' where id=" + top);
            // A class name with quotes must still give valid JSON.
            Assert.Equal("\"要闻\"", (string)Newtonsoft.Json.Linq.JObject.Parse(Ajax("Qiclass.aspx", "qi", from.ToString()))["classtable"][0]["classname"]);
            DB.ExecuteNonQuery("update e_qiclass set classname=N'要闻' where id=" + top);
            Assert.Contains("Qiclassmanage.aspx?qi=" + from + "\" style=\"color:green\">目录管理", admin.Html("admin/Termmanage.aspx?order=id"));

            string copy = "admin/Copyqiclass.aspx?qi=" + from;
            var fields = new Dictionary<string, string> { { "forqiid_txt", to.ToString() }, { "Startcopy", "开始复制" } };
            Assert.Contains("复制成功", Submit(copy, fields));
            var rows = DB.ExecuteReader("select id,classname,parentid,parentpath from e_qiclass where qiid=" + to + " order by id").Rows;
            // The copy keeps the tree: the child's parentid and parentpath point at the new top
            // row, not the old one.
            Assert.Equal("要闻 0 0|国内 " + rows[0][0] + " 0," + rows[0][0], string.Join("|", rows.Cast<System.Data.DataRow>().Select(r => r[1] + " " + r[2] + " " + r[3])));
            // A second copy into the same issue is refused.
            Assert.Contains("该刊期已有分类", Submit(copy, fields));
            Assert.Contains("请先删除子分类", admin.Html("admin/Qiclassadd.aspx?action=del&qi=" + to + "&id=" + rows[0][0]));
            Assert.Contains("分类删除成功", admin.Html("admin/Qiclassadd.aspx?action=del&qi=" + to + "&id=" + rows[1][0]));
        }

        [Fact]
        public void Adding_issues_and_pages_is_refused_after_the_use_period()
        {
            // The first admin's inputdate is kept so it can be put back.
            object setup = DB.ExecuteReader("select top 1 inputdate from mvc_admin order by id").Rows[0][0];
            int qi = Insert("insert into e_eachqi (totalqi,issuedate) values (9301,'2035-02-02')");
            int page = Insert("insert into e_pageclass (classname,depth,parentpath) values (N'丁版',1,'0')");
            // The value is passed as a parameter so the saved value goes back unchanged.
            Func<object, int> setdate = d => DB.ExecuteNonQuery("update mvc_admin set inputdate=@d where id=(select min(id) from mvc_admin)", new[] { new System.Data.SqlClient.SqlParameter("@d", d) });
            // 31 days back puts the first admin's date past the use period.
            setdate(DateTime.Now.AddDays(-31));
            try
            {
                Assert.Contains("使用期限已到", Addterm(9302, "2035", "2", "9"));
                Assert.Contains("使用期限已到", Addedition(qi, page, 1));
            }
            finally
            {
                setdate(setup);
            }
            // This runs after the restore and checks that neither refused add wrote a row.
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from e_eachqi where totalqi=9302") + DB.ExecuteScalar("select count(*) from e_eachedition where qiid=" + qi));
        }
    }
}
