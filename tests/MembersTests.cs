using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Mvcbll;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 会员, 会员级别, 阅读套餐, 订单 (付款状态, 发票), 充值卡
    /// </summary>
    [Collection("site")]
    public class MembersTests
    {
        /// <summary>
        /// This is the posted name prefix of controls inside the master page's content placeholder.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        private readonly Browser admin;

        public MembersTests(SiteFixture site)
        {
            admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
        }

        /// <summary>
        /// 回发 (html 为空时先打开页面): 以 ! 开始的名字是页面上的普通表单项, 其他是控件 ID
        /// </summary>
        private string Submit(string path, string html, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Fields come in name/value pairs, so an odd count throws. A name starting with !
                // is posted as-is; any other name gets the placeholder prefix.
                form[fields[i][0] == '!' ? fields[i].Substring(1) : P + fields[i]] = fields[i + 1];
            }
            // When no html is given, the page is fetched first so the postback carries its hidden
            // state.
            return Browser.Text(admin.Postback(path, html ?? admin.Html(path), form));
        }

        private string Ajax(string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            return Browser.Text(admin.Post(path, form));
        }

        private static object[] Row(string sql)
        {
            return DB.ExeDataRow(sql, null).ItemArray;
        }

        private static int Member(string name)
        {
            var user = new Mvc_userbll();
            // Topid is taken as the new user's id, so no other user may be inserted in between.
            user.Insert(name, Fun.Md5("pass1234"), "", "", 0, 1, 2, "");
            int userid = user.Topid();
            // The nickname is name + "昵称", and the order list check depends on that text.
            new Mvc_userregbll().Insert(0, userid, name + "昵称", "", 0, "", "", "", "", "", "", "", "", "", "", "", "", 1, 0, "", "");
            return userid;
        }

        private static int Package(string name, string pfixed)
        {
            // The fee is 30. The paid-order test expects a reading window from 7 days before to 30
            // days after payment.
            new E_packagebll().Insert(name, 30, "", 7, "", 30, "", pfixed, 0);
            // max(id) is the new package only while no other insert runs at the same time.
            return DB.ExecuteScalar("select max(id) from e_package");
        }

        private static int Order(string ordernum, int userid, int packageid)
        {
            // The order starts unpaid with total 30, and payway 1 lists as 支付宝. The order number
            // must be unique because the id is looked up by it.
            DB.ExecuteNonQuery("insert into e_order (ordernum,userid,packageid,status,zonger,payway) values ('" + ordernum + "'," + userid + "," + packageid + ",0,30,1)");
            return DB.ExecuteScalar("select id from e_order where ordernum='" + ordernum + "'");
        }

        [Fact]
        public void A_member_is_added_found_by_name_edited_and_deleted()
        {
            DB.ExecuteNonQuery("insert into mvc_area (areaid,cnname,parentid,depth,parentpath,sortid) values (9111,N'测省',0,0,'0',0)");
            DB.ExecuteNonQuery("insert into mvc_area (areaid,cnname,parentid,depth,parentpath,sortid) values (9112,N'测市',9111,1,'0,9111',0)");
            Assert.Contains("alert('用户添加成功！');this.location.href='Useradd.aspx'", Submit("admin/Useradd.aspx", null, "user_en_txt", "t11_zhang", "user_pwd_txt", "secret12",
                "user_pwdI_txt", "secret12", "jbid_txt", "2", "usernick_txt", "小张", "email_txt", "zh@example.com", "Upsmall1$picsmall_txt", "uploadfile/zh.jpg",
                "!sel0", "9111", "!sel1", "9112", "!sex", "2", "!birthday", "1990-05-06", "!industry", "3", "!post", "编辑", "!degree", "本科", "Add", "添加"));
            Assert.Equal(new object[] { Fun.Md5("secret12"), 2, 1 }, Row("select user_pwd,jbid,user_state from mvc_user where user_en='t11_zhang'"));
            object[] reg = Row("select a.id,a.userid,cityid,userlogo,sex,hangye,zhiwu,xueli from mvc_userreg a inner join mvc_user b on b.id=a.userid where b.user_en='t11_zhang'");
            // Columns 2 to 7 are compared because the ids are not known in advance.
            Assert.Equal(new object[] { 9112, "uploadfile/zh.jpg", (byte)2, (byte)3, "编辑", "本科" }, new[] { reg[2], reg[3], reg[4], reg[5], reg[6], reg[7] });

            string list = Submit("admin/Usermanage.aspx", null, "!key", "t11_zh", "Search1", "搜索");
            // The list shows the province and city names joined.
            Assert.Contains("t11_zhang （小张）</td><td>测省测市</td>", list);
            Assert.Contains("Useredit.aspx?id=" + reg[0] + "\"", list);
            // 绑定了微信的会员显示微信的地区
            DB.ExecuteNonQuery("insert into mvc_userweixin (userid,country,province,city) values (" + reg[1] + ",'CN','Zhejiang','Hangzhou')");
            // A WeChat binding replaces the area column with country, province and city joined.
            Assert.Contains("t11_zhang （小张）</td><td>CNZhejiangHangzhou</td>", Submit("admin/Usermanage.aspx", null, "!key", "t11_zh", "Search1", "搜索"));

            string edit = "admin/Useredit.aspx?id=" + reg[0];
            string form = admin.Html(edit);
            Assert.Contains("value=\"t11_zhang\"", form);
            Assert.Contains("value=\"1990-05-06\"", form);
            Assert.Contains("value=\"t11_zhang\"", admin.Html("admin/Useredit.aspx?userid=" + reg[1]));
            // No password fields are posted, and the stored hash must stay unchanged.
            Assert.Contains("alert('用户修改成功！')", Submit(edit, form, "user_en_txt", "t11_zhang", "jbid_txt", "1", "user_state_txt", "0", "usernick_txt", "小张二",
                "!sel0", "9111", "!sel1", "9112", "!sex", "1", "!birthday", "", "!industry", "0", "!post", "", "Add", "修改"));
            Assert.Equal(new object[] { Fun.Md5("secret12"), 1, 0 }, Row("select user_pwd,jbid,user_state from mvc_user where user_en='t11_zhang'"));
            // An empty birthday is stored as NULL.
            Assert.Equal(new object[] { "小张二", 9112, DBNull.Value }, Row("select usernick,cityid,birthday from mvc_userreg where id=" + reg[0]));

            Assert.Contains("alert('用户删除成功！')", admin.Html("admin/Useredit.aspx?action=del&userid=" + reg[1]));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from mvc_user where id=" + reg[1]) + DB.ExecuteScalar("select count(*) from mvc_userreg where id=" + reg[0]));
        }

        [Fact]
        public void A_member_level_is_added_edited_and_deleted()
        {
            const string page = "admin/Userjbmanage.aspx";
            Func<string, string, Dictionary<string, string>> row = (html, command) => new Dictionary<string, string>
            {
                ["__EVENTTARGET"] = P + "GridView1",
                ["__EVENTARGUMENT"] = command + "$" + Regex.Match(html, ">t11级别<.*?" + command + @"\$(\d+)", RegexOptions.Singleline).Groups[1].Value
            };
            Assert.Contains("用户级别添加成功", Submit(page, null, "jbname_txt", "t11级别", "haoadd_txt", "on", "Add", "添加"));
            string list = admin.Html(page);
            string form = Browser.Text(admin.Postback(page, list, row(list, "Edit")));
            Assert.Contains("value=\"t11级别\"", form);
            Assert.Contains("name=\"" + P + "haoadd_txt\" checked=\"checked\"", form);
            // Only haodel is posted. An unchecked box is not sent, so haoadd becomes false.
            Assert.Contains("用户级别修改成功", Submit(page, form, "jbname_txt", "t11级别", "haodel_txt", "on", "Edit", "修改"));
            Assert.Equal(new object[] { false, true }, Row("select haoadd,haodel from mvc_userjb where jbname=N't11级别'"));
            // The earlier list html is reused; the row index is unchanged by the edit.
            Assert.Contains("用户级别删除成功", Browser.Text(admin.Postback(page, list, row(list, "Delete"))));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from mvc_userjb where jbname=N't11级别'"));
        }

        [Fact]
        public void A_package_is_added_and_edited_and_is_not_deleted_while_an_order_uses_it()
        {
            Assert.Contains("数字报套餐添加成功", Submit("admin/Packageadd.aspx", null, "pname_txt", "t11月度", "pfee_txt", "30", "daynext_txt", "30", "!daynextdes_txt", "后30天",
                "daypre_txt", "7", "!daypredes_txt", "前7天", "sortid_txt", "1", "Add", "保存"));
            int id = DB.ExecuteScalar("select id from e_package where pname=N't11月度'");
            Assert.Contains("<td>t11月度</td><td>30.00</td>\n        <td>前 7 天, 后 30 天</td>", admin.Html("admin/Packagemanage.aspx"));

            string edit = "admin/Packageedit.aspx?id=" + id;
            string form = admin.Html(edit);
            Assert.Contains("value=\"后30天\"", form);
            Assert.Contains("数字报套餐修改成功！');this.location.href='Packagemanage.aspx?q=O\\u0027Neil'", Submit(edit, form, "pname_txt", "t11全年", "pfee_txt", "300", "startdate_txt", "2026-01-01", "enddate_txt", "2026-12-31",
                "daynext_txt", "", "daypre_txt", "", "sortid_txt", "1", "fromrefer", "Packagemanage.aspx?q=O'Neil", "Add", "保存"));
            // Start and end dates are stored together in pfixed, separated by a comma.
            Assert.Equal(new object[] { "t11全年", 300m, "2026-01-01,2026-12-31" }, Row("select pname,pfee,pfixed from e_package where id=" + id));

            // 固定期限的套餐: 付款后会员的阅读期限为套餐的日期
            int userid = Member("t11_pkg");
            Assert.Equal("ok", Ajax("admin/jquery/Upstate.aspx", "id", Order("t11-pkg", userid, id).ToString(), "paystate", "1"));
            // For a fixed-date package, paying sets the member's window to the package dates.
            Assert.Equal(new object[] { "2026-01-01", "2026-12-31" }, Row("select starttime,endtime from mvc_userreg where userid=" + userid));
            Assert.Contains("由于有相关订单存在", admin.Html("admin/Packageedit.aspx?action=del&id=" + id));
            int unused = Package("t11无订单", "");
            Assert.Contains("数字报套餐删除成功", admin.Html("admin/Packageedit.aspx?action=del&id=" + unused));
            // Only the package with an order remains.
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from e_package where id in (" + id + "," + unused + ")"));
        }

        [Fact]
        public void An_order_is_listed_set_paid_by_hand_shows_its_invoice_and_is_deleted()
        {
            int userid = Member("t11_order");
            int packageid = Package("t11订单套餐", "");
            int id = Order("t11-0001", userid, packageid);
            string list = admin.Html("admin/Ordermanage.aspx?status=0");
            Assert.Contains("<td>t11-0001</td><td><a href=\"Useredit.aspx?userid=" + userid + "\">t11_order （t11_order昵称）</a></td><td>30.00</td><td>支付宝</td>", list);
            DB.ExecuteNonQuery("update mvc_userreg set usernick=N'A&B' where userid=" + userid);
            Assert.Contains(">t11_order （A&amp;B）</a>", admin.Html("admin/Ordermanage.aspx?status=0"));
            // 每页 32 个订单: 之后的 32 个订单在第一页, 这一个在第二页
            for (int i = 0; i < 32; i++)
            {
                Order("t11-more" + i, userid, packageid);
            }
            Assert.DoesNotContain("<td>t11-0001</td>", admin.Html("admin/Ordermanage.aspx"));
            Assert.Contains("<td>t11-0001</td>", admin.Html("admin/Ordermanage.aspx?pg=2"));
            // The extra orders are removed so the later list checks see only this test's order.
            DB.ExecuteNonQuery("delete from e_order where ordernum like 't11-more%'");

            Assert.Equal("ok", Ajax("admin/jquery/Upstate.aspx", "id", id.ToString(), "paystate", "1"));
            // The window is today - 7 to today + 30, from the package's 7 and 30 days.
            Assert.Equal(new object[] { packageid.ToString(), DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd"), DateTime.Today.AddDays(30).ToString("yyyy-MM-dd") },
                Row("select packageid,starttime,endtime from mvc_userreg where userid=" + userid));
            Assert.Contains("t11订单套餐 " + DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd") + " 至 ", admin.Html("admin/Useredit.aspx?userid=" + userid));
            Assert.Contains("<td>t11-0001</td>", admin.Html("admin/Ordermanage.aspx?status=1"));
            Assert.DoesNotContain("<td>t11-0001</td>", admin.Html("admin/Ordermanage.aspx?status=0"));
            Assert.Equal("have", Ajax("admin/jquery/Upstate.aspx", "id", id.ToString(), "paystate", "0"));

            // 套餐改了天数, 按会员的付款日期重算阅读期限
            DB.ExecuteNonQuery("update e_order set paytime='2026-01-10' where id=" + id);
            // daypre becomes 0 and daynext 60.
            new E_packagebll().Update(packageid, "t11订单套餐", 30, "", 0, "", 60, "", "", 0);
            string edit = "admin/Packageedit.aspx?id=" + packageid;
            Assert.Contains("用户数据更新成功", Submit(edit, null, "update_userdate", "按本套餐重算会员的阅读期限"));
            // Recalculated from the payment date: 2026-01-10 + 60 days = 2026-03-11.
            Assert.Equal(new object[] { "2026-01-10", "2026-03-11" }, Row("select starttime,endtime from mvc_userreg where userid=" + userid));

            // With no invoice the reply body is "null".
            Assert.Equal("null", admin.Html("admin/jquery/Showfapiao.aspx?orderid=" + id));
            DB.ExecuteNonQuery("insert into e_fapiao (userid,orderid,companyname,shuihao,addtime) values (" + userid + "," + id + ",N't11公司','9133','2026-02-03 04:05:06')");
            Assert.Contains("onclick=\"showfapiao(" + id + ");\"", admin.Html("admin/Ordermanage.aspx"));
            string json = admin.Html("admin/jquery/Showfapiao.aspx?orderid=" + id);
            Assert.Contains("\"Companyname\": \"t11公司\"", json);
            Assert.Contains("\"Addtime\": \"2026-02-03 04:05:06\"", json);

            Assert.Equal("ok", Ajax("admin/jquery/Orderdel.aspx", "id", id.ToString()));
            // A second delete of the same id answers "no".
            Assert.Equal("no", Ajax("admin/jquery/Orderdel.aspx", "id", id.ToString()));
        }

        [Fact]
        public void A_card_is_made_saved_listed_and_deleted_and_a_used_card_is_not_deleted()
        {
            string form = Submit("admin/CardMake.aspx", null, "make_key", "生成卡号");
            // The generated 8-char number is read from the cardnum_txt input's value.
            string num = Regex.Match(Regex.Match(form, "<input[^>]*cardnum_txt[^>]*>").Value, "value=\"([A-Z0-9]{8})\"").Groups[1].Value;
            Assert.NotEqual("", num);
            Assert.Contains("alert('已保存！' )", Submit("admin/CardMake.aspx", form, "cardnum_txt", num, "cardfee_txt", "100", "Add", "保存"));
            int id = DB.ExecuteScalar("select id from e_card where cardnum='" + num + "'");
            Assert.Contains("<td>" + num + "</td><td>100.00</td><td><span  >未使用</span></td>", Submit("admin/Cardmanage.aspx", null, "!key", num, "Search1", "搜索"));
            Assert.Contains("会员卡号删除成功", admin.Html("admin/CardMake.aspx?action=del&id=" + id));

            // A non-zero orderid makes the card count as used.
            DB.ExecuteNonQuery("insert into e_card (cardnum,cardfee,orderid) values ('T11USED1',50,9)");
            id = DB.ExecuteScalar("select id from e_card where cardnum='T11USED1'");
            Assert.Contains("已使用", admin.Html("admin/Cardmanage.aspx"));
            Assert.Contains("由于会员卡号已被使用，系统禁止直接删除", admin.Html("admin/CardMake.aspx?action=del&id=" + id));
            // Only the used card remains.
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from e_card where cardnum in ('T11USED1','" + num + "')"));
        }
    }
}
