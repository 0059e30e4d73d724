using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 广告位置和广告, 友情链接, 地区和本地区域
    /// </summary>
    [Collection("site")]
    public class AdsAreasTests
    {
        /// <summary>
        /// This is the name prefix that posted controls get inside the content placeholder.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        private readonly Browser admin;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own signed-in browser.
        /// </summary>
        public AdsAreasTests(SiteFixture site)
        {
            admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
        }

        /// <summary>
        /// 打开页面, 填写表单 (控件 ID 不带前缀), 按按钮 (最后一个字段), 返回回答
        /// </summary>
        private string Submit(string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Names starting "key" are posted unprefixed, as the search box "key" is. The pair
                // count must be even.
                form[(fields[i].StartsWith("key") ? "" : P) + fields[i]] = fields[i + 1];
            }
            // The page is fetched fresh so the postback carries its current hidden state.
            return Browser.Text(admin.Postback(path, admin.Html(path), form));
        }

        private string Ajax(string path, string name, object value)
        {
            return Browser.Text(admin.Post(path, new Dictionary<string, string> { { name, value.ToString() } }));
        }

        /// <summary>
        /// 用页面上的上传框 (UphtmlDoc 的表单) 上传一个 .jpg, 返回处理页交给页面的路径
        /// </summary>
        private string UploadJpg(string path)
        {
            // The dialog src is HTML-decoded because & appears as &amp; in the attribute. The
            // leading "/" is dropped so the path is relative like all other Browser paths.
            string dialog = WebUtility.HtmlDecode(Regex.Match(admin.Html(path), "src=\"/(editors/UphtmlDoc.aspx\\?pictype=[^\"]*)\"").Groups[1].Value);
            // The file is posted to the form action found in the dialog page.
            string action = Regex.Match(admin.Html(dialog), "action=\"/([^\"]*)\"").Groups[1].Value;
            var file = new MultipartFormDataContent { { new StringContent("0"), "ishtml5" }, { new ByteArrayContent(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }), "upfile", "logo.jpg" } };
            // Returns the imgstr path the handler writes into its script, or empty if there is
            // none.
            return Regex.Match(Browser.Text(admin.Post(action, file)), "imgstr='([^']*)'").Groups[1].Value;
        }

        private static int Id(string sql)
        {
            return DB.ExecuteScalar(sql);
        }

        private static object[] Row(string sql)
        {
            return DB.ExecuteReader(sql).Rows[0].ItemArray;
        }

        [Fact]
        public void An_ad_position_is_added_edited_and_gives_its_size_to_the_ad_form()
        {
            Assert.Contains("广告位置添加成功", Submit("admin/Adtypeadd.aspx", "classname_txt", "测试位置9", "classen_txt", "side9", "adwidth_txt", "250", "adheight_txt", "80", "sortid_txt", "5", "Add", "添加"));
            int id = Id("select id from mvc_adtype where classen='side9'");
            Assert.Contains("测试位置9 (side9) (250-80) [" + id + "]", admin.Html("admin/Adtypemanage.aspx"));
            // The answer is "width,height" of the position. An unknown type 0 gives "0,0".
            Assert.Equal("250,80", Ajax("admin/jquery/Getadtypewidth.aspx", "type", id));
            Assert.Contains("广告位置修改成功", Submit("admin/Adtypeadd.aspx?action=edit&id=" + id, "classname_txt", "测试位置9", "classen_txt", "side9", "adwidth_txt", "300", "adheight_txt", "90", "Edit", "修改"));
            Assert.Equal("300,90", Ajax("admin/jquery/Getadtypewidth.aspx", "type", id));
            Assert.Equal("0,0", Ajax("admin/jquery/Getadtypewidth.aspx", "type", 0));
            Assert.Contains("广告位置删除成功", admin.Html("admin/Adtypeadd.aspx?action=del&id=" + id));
            Assert.Equal(0, Id("select count(*) from mvc_adtype where classen='side9'"));
        }

        [Fact]
        public void An_ad_is_added_listed_with_its_picture_edited_and_deleted()
        {
            DB.ExecuteNonQuery("insert into mvc_adtype (classname,classen,adwidth,adheight,sortid) values (N'广告测试位','adtest9',120,60,9)");
            int type = Id("select id from mvc_adtype where classen='adtest9'");
            // Only the upload's path form is checked. The ad itself is saved with the path typed
            // in.
            Assert.StartsWith("uploadfile/", UploadJpg("admin/ADadd.aspx")); // 广告可以是图片或 Flash
            Assert.Contains("广告添加成功", Submit("admin/ADadd.aspx", "adtitle_txt", "春季广告9", "typeid_txt", type.ToString(), "Upsmall1$picsmall_txt", "uploadfile/ad9.jpg",
                "adlink_txt", "http://example.com/9", "adwidth_txt", "120", "adheight_txt", "60", "addes_txt", "说明", "Add", "添加"));
            int id = Id("select id from mvc_ad where adtitle=N'春季广告9'");
            // The page number is the count of smaller ids / 18 + 1. With 40 earlier ads, 40 / 18 +
            // 1 = 3.
            string list = admin.Html("admin/ADmanage.aspx?pg=" + ((Id("select count(*) from mvc_ad where id<" + id) / 18) + 1));
            Assert.Contains("<a href=\"http://example.com/9\"  target=\"_blank\"><img src=\"/uploadfile/ad9.jpg\" width=\"120\" height=\"60\" alt=\"春季广告9\" />", list);
            Assert.Contains("value=\"uploadfile/ad9.jpg\"", admin.Html("admin/ADedit.aspx?id=" + id));

            // Switching to a .swf file is accepted, and the row below keeps that path.
            Assert.Contains("广告修改成功", Submit("admin/ADedit.aspx?id=" + id, "adtitle_txt", "夏季广告9", "typeid_txt", type.ToString(), "Upsmall1$picsmall_txt", "uploadfile/ad9.swf",
                "adlink_txt", "http://example.com/9b", "adwidth_txt", "100", "adheight_txt", "50", "addes_txt", "新", "Add", "修改"));
            Assert.Equal(new object[] { type, "夏季广告9", "uploadfile/ad9.swf", "http://example.com/9b", 100, 50, "新" }, Row("select typeid,adtitle,adfile,adlink,adwidth,adheight,addes from mvc_ad where id=" + id));
            Assert.Contains("广告删除成功", admin.Html("admin/ADedit.aspx?action=del&id=" + id));
            Assert.Equal(0, Id("select count(*) from mvc_ad where id=" + id));
        }

        [Fact]
        public void A_link_is_added_found_by_the_search_edited_and_deleted()
        {
            string logo = UploadJpg("admin/Linkadd.aspx");
            Assert.StartsWith("uploadfile/", logo);
            Assert.Contains("友情链接保存成功", Submit("admin/Linkadd.aspx", "linkname_txt", "测试链接九甲", "linkurl_txt", "http://a9.example/", "linklogo_txt$map_txt", logo, "linktype_txt", "1", "Save", "保存"));
            Assert.Contains("this.location.href='Linksmanage.aspx?q=O\\u0027Neil'", Submit("admin/Linkadd.aspx", "linkname_txt", "测试链接九乙", "linkurl_txt", "http://b9.example/", "fromrefer", "Linksmanage.aspx?q=O'Neil", "Save", "保存"));
            int id = Id("select id from e_link where linkname=N'测试链接九甲'");
            // 首页的友情链接: 图片链接显示标志, 文字链接显示名称 (首页要有一期和它的一个版面)
            int qi = Rows.Insert("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow) values (9901,2001,1,1,'2001-01-01',1)");
            Rows.Insert("insert into e_eachedition (qiid,numberid,pagetitle) values (" + qi + ",1,N'链接测试版')");
            // The issue and its edition are removed even when an assertion fails.
            try
            {
                string home = admin.Html("");
                // The logo src is the uploaded path prefixed with Fun.Webdirectory.
                Assert.Contains("linkid=" + id + "')\"><img src=\"" + Fun.Webdirectory + logo + "\" alt=\"测试链接九甲\" /></a>", home);
                Assert.Contains("\">测试链接九乙</a>", home);
            }
            finally
            {
                DB.ExecuteNonQuery("delete from e_eachedition where qiid=" + qi + ";delete from e_eachqi where id=" + qi);
            }
            string found = Submit("admin/Linksmanage.aspx", "key", "链接九甲", "Search1", "搜索");
            Assert.Contains("<a href=\"http://a9.example/\" target=\"_blank\">测试链接九甲</a>", found);
            Assert.DoesNotContain("测试链接九乙", found);
            // The search matches only the first link, so there is one record.
            Assert.Contains("共 1 条记录", found);

            Assert.Contains("this.location.href='Linksmanage.aspx?q=O\\u0027Neil'", Submit("admin/Linkedit.aspx?id=" + id, "linkname_txt", "测试链接九丙", "linkurl_txt", "http://c9.example/", "linklogo_txt$map_txt", "", "linktype_txt", "0", "linkpage_txt", "1", "fromrefer", "Linksmanage.aspx?q=O'Neil", "Save", "保存"));
            // An empty logo is stored as an empty string.
            Assert.Equal(new object[] { "测试链接九丙", "http://c9.example/", "", 0, 1 }, Row("select linkname,linkurl,linklogo,linktype,linkpage from e_link where id=" + id));
            Assert.Contains("友情链接删除成功", admin.Html("admin/Linkedit.aspx?action=del&id=" + id));
            Assert.Equal(0, Id("select count(*) from e_link where id=" + id));
        }

        /// <summary>
        /// The same add, list, JSON and delete steps run for areas and for local areas.
        /// </summary>
        [Theory]
        [InlineData("Cityadd", "Citymanage", "mvc_area", "jquery/Areaclass.aspx", "请输入地区名称")]
        [InlineData("LocalAreaadd", "LocalAreamanage", "mvc_city", "jquery/jq_cityid.aspx", "请输入区域名称")]
        public void An_area_and_its_child_are_added_listed_read_as_json_and_deleted(string add, string manage, string table, string json, string message)
        {
            string name = table + "测试";
            Submit("admin/" + add + ".aspx", "cnname_txt", name + "省", "pinyin_txt", "sheng", "sortid_txt", "1", "Add", "添加");
            int top = Id("select areaid from " + table + " where cnname=N'" + name + "省'");
            Submit("admin/" + add + ".aspx?parentid=" + top, "cnname_txt", name + "市", "Add", "添加");
            int child = Id("select areaid from " + table + " where cnname=N'" + name + "市'");
            // A child of a top entry has depth 1 and parentpath "0," + top.
            Assert.Equal(new object[] { top, 1, "0," + top }, Row("select parentid,depth,parentpath from " + table + " where areaid=" + child));
            // The JSON lists the direct children of p.
            Assert.Equal("{\"classtable\": [ { \"id\": \"" + child + "\", \"classname\": \"" + name + "市\" } ] }", Ajax("admin/" + json, "p", top));
            Assert.Contains(">" + name + "省 [" + top + "]</a>", admin.Html("admin/" + manage + ".aspx"));

            // An empty name is refused by server-side validation, shown as a list item.
            Assert.Contains("<li>" + message + "</li>", Submit("admin/" + add + ".aspx?action=edit&parentid=" + top + "&id=" + child, "cnname_txt", "", "Edit", "修改"));
            Assert.Contains("删除成功", admin.Html("admin/" + add + ".aspx?action=del&id=" + child));
            // Once the child is deleted, the list for top is empty.
            Assert.Equal("{\"classtable\": [  ] }", Ajax("admin/" + json, "p", top));
        }

        [Fact]
        public void The_area_tree_expands_through_City_aspx_and_the_depth_button_recalculates_depths()
        {
            Submit("admin/Cityadd.aspx", "cnname_txt", "树测试省", "Add", "添加");
            int top = Id("select areaid from mvc_area where cnname=N'树测试省'");
            Submit("admin/Cityadd.aspx?parentid=" + top, "cnname_txt", "树测试市", "Add", "添加");
            int child = Id("select areaid from mvc_area where cnname=N'树测试市'");
            Submit("admin/Cityadd.aspx?parentid=" + child, "cnname_txt", "树测试区", "Add", "添加");
            // The tree shows only top entries. Children are fetched through City.aspx.
            string tree = admin.Html("admin/Citymanage.aspx");
            Assert.Contains("<img id=\"img" + top + "\" class=\"treeone\"", tree);
            Assert.Contains("<div id=\"province" + top + "\" class=\"twocity twocityadd\">", tree);
            Assert.DoesNotContain("树测试市", tree);
            string sub = Ajax("admin/jquery/City.aspx", "p", top);
            Assert.Contains("|2| <a href=\"Cityadd.aspx?action=edit&parentid=" + top + "&id=" + child + "\" >树测试市", sub);
            Assert.Contains("|3| <a href=\"Cityadd.aspx?action=edit&parentid=" + child + "&id=", sub);

            // The grandchild's depth is broken on purpose. The button must rebuild it from the
            // tree: top 0, child 1, grandchild 2.
            DB.ExecuteNonQuery("update mvc_area set depth=7 where parentid=" + child);
            Assert.Contains("更新完成", Submit("admin/Citymanage.aspx", "update_bu", "x"));
            Assert.Equal(2, Id("select depth from mvc_area where parentid=" + child));
        }
    }
}
