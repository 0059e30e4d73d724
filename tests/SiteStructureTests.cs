using System.Collections.Generic;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 新闻分类, 单页栏目, 公司信息, 网站标题, 网站设置, 模板, 单一登录
    /// </summary>
    [Collection("site")]
    public class SiteStructureTests
    {
        /// <summary>
        /// WebForms name prefix of controls inside the content placeholder.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        private readonly Browser admin;

        public SiteStructureTests(SiteFixture site)
        {
            admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
        }

        /// <summary>
        /// 打开页面 (或用给出的页面), 填写表单 (控件 ID 不带前缀), 按按钮 (最后一个字段), 返回回答
        /// </summary>
        private string Submit(string path, string html, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                // WebForms hidden fields (starting "__") and issort_txt are posted without the
                // prefix; every other id gets P.
                form[(fields[i].StartsWith("__") || fields[i] == "issort_txt" ? "" : P) + fields[i]] = fields[i + 1];
            }
            // Passing html posts back from a page already loaded, keeping state from an earlier
            // step such as a selected edit row.
            return Browser.Text(admin.Postback(path, html ?? admin.Html(path), form));
        }

        private string Ajax(string path, object p)
        {
            // These admin jquery endpoints take their argument in the single field "p".
            return Browser.Text(admin.Post(path, new Dictionary<string, string> { { "p", p.ToString() } }));
        }

        private static object[] Row(string sql)
        {
            return DB.ExecuteReader(sql).Rows[0].ItemArray;
        }

        [Fact]
        public void A_category_and_its_child_make_a_tree_and_a_category_with_children_or_news_is_not_deleted()
        {
            Assert.Contains("分类添加成功", Submit("admin/Classadd.aspx", null, "classname_txt", "分类测试甲", "classen_txt", "cta", "sortid_txt", "3", "Add", "添加"));
            int top = DB.ExecuteScalar("select id from e_class where classen='cta'");
            Submit("admin/Classadd.aspx?parentid=" + top, null, "classname_txt", "分类测试乙", "classen_txt", "ctb", "Add", "添加");
            int child = DB.ExecuteScalar("select id from e_class where classen='ctb'");
            // The child gets depth 1 and the path "parent,child", e.g. top 7 and child 8 give
            // "7,8".
            Assert.Equal(new object[] { top, 1, top + "," + child }, Row("select parentid,depth,parentpath from e_class where id=" + child));
            string tree = admin.Html("admin/Classmanage.aspx");
            Assert.Contains("__|1| <a href=\"Classadd.aspx?action=edit&parentid=0&id=" + top + "\" >分类测试甲 [" + top + "]</a>", tree);
            Assert.Contains("__|2| <a href=\"Classadd.aspx?action=edit&parentid=" + top + "&id=" + child + "\" >分类测试乙 [" + child + "]</a>", tree);
            string json = "{\"classtable\": [ { \"id\": \"" + child + "\", \"classname\": \"分类测试乙\" } ] }";
            Assert.Equal(json, Ajax("admin/jquery/Class_elecbak.aspx", top));
            Assert.Equal(json, Ajax("admin/jquery/Class.aspx", top));

            // A parent with children is refused. The inserted news row then blocks the child until
            // it is removed, so the child is deleted before the parent.
            Assert.Contains("请先删除子分类", admin.Html("admin/Classadd.aspx?action=del&id=" + top));
            DB.ExecuteNonQuery("insert into e_news (classid) values (" + child + ")");
            Assert.Contains("此分类下有内容相关联，不能删除", admin.Html("admin/Classadd.aspx?action=del&id=" + child));
            DB.ExecuteNonQuery("delete from e_news where classid=" + child);
            Assert.Contains("分类修改成功", Submit("admin/Classadd.aspx?action=edit&id=" + child, null, "classname_txt", "分类测试丙", "classen_txt", "ctb", "isrefer_txt", "on", "referurl_txt", "http://c.example/", "Edit", "修改"));
            Assert.Equal(new object[] { "分类测试丙", true, "http://c.example/", top + "," + child }, Row("select classname,isrefer,referurl,parentpath from e_class where id=" + child));
            Assert.Contains("分类删除成功", admin.Html("admin/Classadd.aspx?action=del&id=" + child));
            Assert.Contains("分类删除成功", admin.Html("admin/Classadd.aspx?action=del&id=" + top));
        }

        [Fact]
        public void A_company_column_is_added_with_content_and_pictures_and_edited_under_its_parent()
        {
            string page = admin.Html("admin/Corpadd.aspx");
            Assert.Contains("<textarea id=\"ctl00_ContentPlaceHolder1_content_txt\" name=\"ctl00$ContentPlaceHolder1$content_txt\" rows=\"15\" style=\"width:99%;height:320px\">", page);
            // The editor script referenced by the page must itself be served.
            string script = Regex.Match(page, "<script src=\"(/node_modules/tinymce/tinymce.min.js)\">").Groups[1].Value;
            Assert.Equal(System.Net.HttpStatusCode.OK, admin.Get(script.Substring(1)).StatusCode);
            // A picture row with corpid 0 stands unattached until the new column claims it
            // (checked below).
            DB.ExecuteNonQuery("insert into mvc_corppic (corpid,picurl,flag) values (0,'uploadfile/corp9.jpg',0)");
            int pic = DB.ExecuteScalar("select max(id) from mvc_corppic");
            Assert.Contains("栏目添加成功", Submit("admin/Corpadd.aspx", page, "classname_txt", "关于测试", "classen_txt", "abouttest", "classkey_txt", "关键", "classdes_txt", "描述",
                "content_txt", "<p>我们<font>的</font>报社</p>", "Up1$picid_txt", pic.ToString(), "Upmappic1$map_txt", "uploadfile/big9.jpg", "Uponepic1$picurl_txt", "uploadfile/small9.jpg", "Add", "添加"));
            int top = DB.ExecuteScalar("select id from mvc_corp where classen='abouttest'");
            // The font tag is stripped on save: "<p>我们<font>的</font>报社</p>" is stored as
            // "<p>我们的报社</p>".
            Assert.Equal(new object[] { "<p>我们的报社</p>", "uploadfile/big9.jpg", "uploadfile/small9.jpg", 0, top.ToString() }, Row("select [content],map1,map2,depth,parentpath from mvc_corp where id=" + top));
            Assert.Equal(top, DB.ExecuteScalar("select corpid from mvc_corppic where id=" + pic));

            Submit("admin/Corpadd.aspx?parentid=" + top, null, "classname_txt", "联系测试", "classen_txt", "contacttest", "content_txt", "电话", "Add", "添加");
            int child = DB.ExecuteScalar("select id from mvc_corp where classen='contacttest'");
            Assert.Equal(new object[] { top, 1, top + "," + child }, Row("select parentid,depth,parentpath from mvc_corp where id=" + child));
            Assert.Contains(">联系测试 [" + child + "]</a>", admin.Html("admin/Corpmanage.aspx"));
            Assert.Equal("{\"classtable\": [ { \"id\": \"" + child + "\", \"classname\": \"联系测试\" } ] }", Ajax("admin/jquery/Corp.aspx", top));

            string edit = admin.Html("admin/Corpadd.aspx?action=edit&id=" + top);
            Assert.Contains("&lt;p&gt;我们的报社&lt;/p&gt;</textarea>", edit);
            Assert.Contains("showeditpic('" + pic + "');", edit);
            Assert.Contains("value=\"uploadfile/small9.jpg\"", edit);
            Assert.Contains("栏目修改成功", Submit("admin/Corpadd.aspx?action=edit&id=" + top, edit, "classname_txt", "关于我们测试", "content_txt", "<p>新</p>", "isrefer_txt", "on", "referurl_txt", "http://a.example/",
                "Upmappic1$map_txt", "uploadfile/big10.jpg", "Edit", "修改"));
            Assert.Equal(new object[] { "关于我们测试", "<p>新</p>", true, "uploadfile/big10.jpg", "" }, Row("select classname,[content],isrefer,map1,map2 from mvc_corp where id=" + top));
            Assert.Contains("栏目删除成功", admin.Html("admin/Corpadd.aspx?action=del&id=" + child));
        }

        [Fact]
        public void Company_info_is_saved_and_read_back()
        {
            Assert.Contains("修改成功", Submit("admin/Companyinfo.aspx", null, "companyname_txt", "示例报社", "simname_txt", "示例", "address_txt", "新华路1号", "postcode_txt", "100000",
                "tel_txt", "010-1234", "fax_txt", "010-5678", "email_txt", "info@example.com", "Add", "修改"));
            string page = admin.Html("admin/Companyinfo.aspx");
            Assert.Contains("value=\"新华路1号\"", page);
            Assert.Contains("value=\"info@example.com\"", page);
        }

        [Fact]
        public void A_title_is_added_and_edited_only_with_the_licensed_paper_name()
        {
            // A title is accepted only if it contains Data.Bkname, both on add and on edit.
            Assert.Contains("您的网站标题中应含有所授权的报刊名称", Submit("admin/Seomanage.aspx", null, "classid_txt", "2", "title_txt", "别的报纸", "Add", "添加"));
            Assert.Contains("网站标题信息添加成功", Submit("admin/Seomanage.aspx", null, "classid_txt", "2", "title_txt", Data.Bkname + " 内页", "keywords_txt", "内页词", "description_txt", "内页描述", "Add", "添加"));
            // Only one title entry per classid is allowed.
            Assert.Contains("信息已经添加，请勿重复添加", Submit("admin/Seomanage.aspx", null, "classid_txt", "2", "title_txt", Data.Bkname + " 又一", "Add", "添加"));
            string list = admin.Html("admin/Seomanage.aspx");
            Assert.Contains("内页信息", list);
            Assert.Contains("首页信息", list);

            // The edit button's postback target for the 内页 row is read from the encoded
            // __doPostBack call; Singleline lets .*? span lines.
            string row = Regex.Match(list, "内页信息.*?__doPostBack\\(&#39;([^&]*editbtn)&#39;", RegexOptions.Singleline).Groups[1].Value;
            string form = Submit("admin/Seomanage.aspx", list, "__EVENTTARGET", row, "__EVENTARGUMENT", "");
            Assert.Contains("value=\"内页词\"", form);
            Assert.Contains("没有修改成功", Submit("admin/Seomanage.aspx", form, "title_txt", "别的报纸", "Edit", "修改"));
            Assert.Contains("网站标题信息修改成功", Submit("admin/Seomanage.aspx", form, "title_txt", Data.Bkname + " 新", "keywords_txt", "新词", "Edit", "修改"));
            Assert.Equal(new object[] { Data.Bkname + " 新", "新词" }, Row("select title,keywords from mvc_seo where classid=2"));
        }

        private string Settings(params string[] fields)
        {
            // Each call posts this full baseline first. Later fields with the same name win, so
            // Settings() with no arguments restores the baseline.
            var all = new List<string> { "e_type_txt", "1", "e_style_txt", "red", "pwidth_txt", "1000", "pheight_txt", "1400", "qualitynum_txt", "90", "issort_txt", "0", "isping_txt", "on" };
            all.AddRange(fields);
            all.AddRange(new[] { "Add", "修改" });
            return Submit("admin/SiteSetting.aspx", null, all.ToArray());
        }

        [Fact]
        public void Settings_are_saved_read_back_at_once_and_the_free_edition_refuses_paid_reading()
        {
            DBIP.ExecuteScalar("insert into mvc_class (classname,parentid) values (N'新闻网站分类',9999)", null);
            Assert.Contains("修改成功！要重启应用程序才能生效", Settings("sitename_txt", "别的名字", "pwidth_txt", "1200", "isintime_txt", "on", "isuserlogin_txt", "on", "isdatesort_txt", "on"));
            // sitename reads back as Data.Bkname although another name was posted.
            Assert.Equal(new object[] { Data.Bkname, 1200, 1, 1, 1 }, Row("select sitename,pwidth,isintime,isuserlogin,isdatesort from e_setting where id=1"));
            // 按时间排序: 一个月的刊期按日期列出
            int early = DB.ExecuteScalar("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow) values (9402,2041,3,1,'2041-03-01',0);select @@identity");
            DB.ExecuteNonQuery("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow) values (9401,2041,3,20,'2041-03-20',0)");
            Assert.StartsWith("{\"classtable\": [ { \"id\": \"" + early + "\"", Browser.Text(admin.Post("admin/jquery/Monthqi.aspx", new Dictionary<string, string> { { "year", "2041" }, { "month", "3" } })));
            // 缓存的设置已更新: 分类取自新闻网站 (DBIP)
            Assert.Contains("\"classname\": \"新闻网站分类\"", Ajax("admin/jquery/Class.aspx", 9999));
            string page = admin.Html("admin/SiteSetting.aspx");
            Assert.Contains("value=\"1200\"", page);
            Assert.Contains("<option value=\"red\" selected=\"selected\">红色经典</option>", page);
            Assert.Contains("<span id=\"mobandes\">红色经典风格的电脑版模板</span>", page);
            Assert.DoesNotContain("iscms_txt", page); // 免费版没有跨域CMS的开关

            // Enabling fees is refused, and the pwidth 1300 in the same post is not saved.
            Assert.Contains("只有增强版以上才可使用收费功能", Settings("isfee_txt", "on", "pwidth_txt", "1300"));
            Assert.Contains("修改成功", Settings());
            Assert.Equal(new object[] { 1000, false, 0, 0 }, Row("select pwidth,isfee,isintime,isuserlogin from e_setting where id=1"));
            // After the reset the class list no longer comes from DBIP.
            Assert.Equal("{\"classtable\": [  ] }", Ajax("admin/jquery/Class.aspx", 9999));
        }

        [Fact]
        public void A_template_is_added_listed_described_edited_and_deleted()
        {
            Assert.Contains("模板添加成功", Submit("admin/Mobanadd.aspx", null, "classname_txt", "蓝色测试", "classen_txt", "bluetest", "classdes_txt", "蓝色的模板", "Add", "添加"));
            int id = DB.ExecuteScalar("select id from e_moban where classen='bluetest'");
            Assert.Contains("<td>蓝色测试</td><td>bluetest</td>", admin.Html("admin/Mobanmanage.aspx"));
            Assert.Equal("蓝色的模板", Ajax("admin/jquery/Getmobandes.aspx", "bluetest"));
            Assert.Contains("<option value=\"bluetest\">蓝色测试</option>", admin.Html("admin/SiteSetting.aspx"));
            Assert.Contains("模板修改成功", Submit("admin/Mobanadd.aspx?action=edit&id=" + id, null, "classname_txt", "蓝色测试", "classen_txt", "bluetest", "classdes_txt", "新说明", "Edit", "修改"));
            Assert.Equal("新说明", Ajax("admin/jquery/Getmobandes.aspx", "bluetest"));
            Assert.Contains("模板删除成功", admin.Html("admin/Mobanadd.aspx?action=del&id=" + id));
            Assert.Equal("", Ajax("admin/jquery/Getmobandes.aspx", "bluetest"));

            // 刊物类型为报纸时加的模板也可选; 目录名含 mobile 的是手机版模板
            Settings("e_type_txt", "0");
            Submit("admin/Mobanadd.aspx", null, "classname_txt", "手机测试", "classen_txt", "mobilered", "Add", "添加");
            string page = admin.Html("admin/SiteSetting.aspx");
            // Settings are reset right after the page is read, so the paper type stays 1 for other
            // tests.
            Settings();
            // Everything after the m_style_txt select belongs to the mobile list; the new template
            // must appear only there.
            int mobile = page.IndexOf("m_style_txt\" name=");
            Assert.Contains("<option value=\"mobilered\">手机测试</option>", page.Substring(mobile));
            Assert.DoesNotContain("mobilered", page.Substring(0, mobile));
            Assert.Contains("<td>mobilered</td><td>手机版</td>", admin.Html("admin/Mobanmanage.aspx"));
        }

        [Fact]
        public void The_single_sign_on_key_is_made_and_saved_with_the_user_url()
        {
            string made = Submit("admin/SSO.aspx", null, "make_key", "生成KEY");
            Assert.Contains("alert('生成成功！');", made);
            // The generated key is 32 lowercase hex characters.
            string key = Regex.Match(made, "value=\"([0-9a-f]{32})\"").Groups[1].Value;
            Assert.Equal(32, key.Length);
            Assert.Contains("已保存", Submit("admin/SSO.aspx", made, "signkey_txt", key, "userurl_txt", "http://user.example/login", "Add", "保存"));
            // A second save from a fresh page updates the same row; the count stays 1.
            Assert.Contains("已保存", Submit("admin/SSO.aspx", null, "signkey_txt", key, "userurl_txt", "http://user.example/in", "Add", "保存"));
            Assert.Equal(new object[] { 1, key, "http://user.example/in" }, Row("select count(*),max(signkey),max(userurl) from e_signon"));
            Assert.Matches("上次保存时间：\\d", admin.Html("admin/SSO.aspx"));
        }
    }
}
