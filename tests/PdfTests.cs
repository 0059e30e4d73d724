using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using FeiShareLibrary;
using Mvcbll;
using Xunit;

using static Obvavo.Tests.Rows;

namespace Obvavo.Tests
{
    /// <summary>
    /// PDF 转版面图, 整期 PDF 分版, PDF 任务的文字和图片提取, 版面热点
    /// </summary>
    [Collection("site")]
    public class PdfTests
    {
        private readonly SiteFixture site;
        private readonly Browser admin;

        public PdfTests(SiteFixture site)
        {
            this.site = site;
            admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
        }

        /// <summary>
        /// 写一个 PDF: 每页 (宽, 高, 文字行...) 左下角有一张 2x2 的 RGB 图片, 文字一行一段往下排
        /// </summary>
        private static byte[] Pdf(params object[][] pages)
        {
            var objs = new List<string> { "<</Type/Catalog/Pages 2 0 R>>", "", "<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>",
                "<</Type/XObject/Subtype/Image/Width 2/Height 2/ColorSpace/DeviceRGB/BitsPerComponent 8/Length 12>>stream\n\xff\0\0\0\xff\0\0\0\xff\xff\xff\xff\nendstream" };
            var kids = new List<string>();
            foreach (object[] p in pages)
            {
                string c = "q 40 0 0 40 20 20 cm /I Do Q BT /F 20 Tf 20 " + ((int)p[1] - 50) + " Td " + string.Join(" 0 -60 Td ", p.Skip(2).Select(t => "(" + t + ") Tj")) + " ET";
                // Length counts chars, which is the byte count because the content is ASCII.
                objs.Add("<</Length " + c.Length + ">>stream\n" + c + "\nendstream");
                // After the content stream is added, objs.Count is that stream's 1-based object
                // number. After the page is added, objs.Count is the page's own number, which goes
                // into kids.
                objs.Add("<</Type/Page/Parent 2 0 R/MediaBox[0 0 " + p[0] + " " + p[1] + "]/Contents " + objs.Count + " 0 R/Resources<</Font<</F 3 0 R>>/XObject<</I 4 0 R>>>>>>");
                kids.Add(objs.Count + " 0 R");
            }
            // Object 2 can only be written once every page object number is known, so it stays an
            // empty placeholder until here.
            objs[1] = "<</Type/Pages/Kids[" + string.Join(" ", kids) + "]/Count " + kids.Count + ">>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            // The count includes the free object 0, so it is one more than the number of objects.
            var xref = new StringBuilder("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
            for (int i = 0; i < objs.Count; i++)
            {
                // Offsets are counted in chars. That equals bytes only because the file is written
                // as ISO-8859-1 with one byte per char. Each xref entry is exactly 20 bytes, as
                // the format requires.
                xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
                pdf.Append(i + 1 + " 0 obj\n" + objs[i] + "\nendobj\n");
            }
            // The string argument is built before Append runs, so pdf.Length here is the offset
            // where "xref" starts, which is the value startxref must give.
            pdf.Append(xref + "trailer\n<</Size " + (objs.Count + 1) + "/Root 1 0 R>>\nstartxref\n" + pdf.Length + "\n%%EOF\n");
            return Encoding.GetEncoding("iso-8859-1").GetBytes(pdf.ToString());
        }

        /// <summary>
        /// 把文件放进网站的上传目录 (像上传后那样), 返回相对网站目录的路径
        /// </summary>
        private string Put(string name, byte[] data)
        {
            Directory.CreateDirectory(Path.Combine(site.WebRoot, "uploadfile/pdftest"));
            File.WriteAllBytes(Path.Combine(site.WebRoot, "uploadfile/pdftest", name), data);
            return "uploadfile/pdftest/" + name;
        }

        private string File_(string path)
        {
            return Path.Combine(site.WebRoot, path);
        }

        private Size Size_(string path)
        {
            // Image.FromFile keeps the file locked until disposed, so the size is read inside
            // using.
            using (var img = Image.FromFile(File_(path)))
            {
                return img.Size;
            }
        }

        private string Ajax(string page, params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                form[pairs[i]] = pairs[i + 1];
            }
            return Browser.Text(admin.Post("admin/jquery/" + page, form));
        }

        private static string Row(string sql)
        {
            // Values from the first row are joined with "|", so bit columns show as True/False.
            return string.Join("|", DB.ExecuteReader(sql).Rows[0].ItemArray);
        }

        [Fact]
        public void A_page_pdf_becomes_the_page_image_of_the_configured_width_and_a_broken_pdf_fails()
        {
            string json = Ajax("MakePhoto.aspx", "p", Put("one.pdf", Pdf(new object[] { 300, 400, "Onepage" })));
            var m = System.Text.RegularExpressions.Regex.Match(json, "^\\{\"classtable\": \\[ \\{ \"pcpath\": \"(uploadfile/\\d+/\\d+/[0-9a-f]+_1\\.jpg)\", \"mobilepath\": \"\", \"ismany\": 0,\"success\":1 \\} \\] \\}$");
            Assert.True(m.Success, json);
            // The page is scaled to a width of 1000 with the aspect kept: 400 * 1000 / 300 = 1333.
            Assert.Equal(new Size(1000, 1333), Size_(m.Groups[1].Value));

            Assert.Equal("{\"classtable\": [ { \"pcpath\": \"\", \"mobilepath\": \"\",\"ismany\":0 ,\"success\":0 } ] }", Ajax("MakePhoto.aspx", "p", Put("broken.pdf", Encoding.ASCII.GetBytes("not a pdf"))));
            Assert.Equal("{\"classtable\": [ { \"pcpath\": \"\", \"mobilepath\": \"\" } ],\"msg\":\"发布失败！原因：服务器PDF环境错误。\" ,\"page\":0 ,\"success\":0 }",
                Ajax("MakeqiPhoto.aspx", "p", "uploadfile/pdftest/broken.pdf", "id", "0"));

            // 库: 横版宽度加倍, 手机版, 保留原大图
            string dir = Path.GetTempPath() + Guid.NewGuid().ToString("N") + "/";
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(dir + "t.pdf", Pdf(new object[] { 300, 400, "A" }, new object[] { 400, 300, "B" }));
            List<Pagename> pages;
            // The return value is the page count.
            Assert.Equal(2, new PdfChange().ConvertPDF2Image(dir + "t.pdf", dir, "x", 0, 1, 0, 0, null, 500, 700, 320, 1, 80, 3, 0, out pages));
            Assert.Equal("x_1.jpg mx_1.jpg x_1_big.jpg 0|x_2.jpg mx_2.jpg x_2_big.jpg 1", string.Join("|", pages.Select(p => p.Pcname + " " + p.Mobilename + " " + p.Pdfname + " " + p.Ismany)));
            Func<string, int> width = f => { using (var img = Image.FromFile(dir + f)) return img.Width; };
            // Page 1 is portrait, page 2 landscape. Widths double for the landscape page (500 to
            // 1000, 320 to 640). The big images are 3x the point width: 300 gives 900, 400 gives
            // 1200.
            Assert.Equal("500 320 900 1000 640 1200", string.Join(" ", new[] { "x_1.jpg", "mx_1.jpg", "x_1_big.jpg", "x_2.jpg", "mx_2.jpg", "x_2_big.jpg" }.Select(width)));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void An_issue_pdf_becomes_one_page_per_pdf_page_named_by_the_page_classes()
        {
            int qi = Insert("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow) values (6101,2061,3,5,'2061-03-05',1)");
            int group = Insert("insert into e_pageclass (classname,parentid,depth,parentpath,sortid) values (N'整期测试',0,1,'0',60)");
            // sortid is 3, 2, 1, so the classes sort as 丙叠, 乙叠, 甲叠. PDF pages take class names in
            // that order.
            int[] cls = new[] { "甲叠", "乙叠", "丙叠" }.Select((n, i) => Insert("insert into e_pageclass (classname,parentid,depth,parentpath,sortid) values (N'" + n + "'," + group + ",2,'0," + group + "'," + (3 - i) + ")")).ToArray();
            string pdf = Put("issue.pdf", Pdf(new object[] { 300, 400, "First" }, new object[] { 400, 300, "Second" }));

            string json = Ajax("MakeqiPhoto.aspx", "p", pdf, "id", qi.ToString(), "pdf", "1", "bigpageid", group.ToString());
            Assert.Equal("{\"classtable\": [ { \"pcpath\": \"\", \"mobilepath\": \"\" } ] ,\"msg\":\"本期版面发布成功！\" ,\"page\":2 ,\"success\":1}", json);
            var rows = DB.ExecuteReader("select id,pageid,numberid,pagetitle,pagepic,pagepdf,pagepath,ismany,prelink,nextlink from e_eachedition where qiid=" + qi + " order by numberid").Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(cls[2] + "|1|Page 丙叠|丙叠|0", string.Join("|", rows[0]["pageid"], rows[0]["numberid"], rows[0]["pagetitle"], rows[0]["pagepath"], rows[0]["ismany"]));
            // The landscape second page is marked 跨版 with ismany 1.
            Assert.Equal(cls[1] + "|2|Page 乙叠(跨版)|乙叠|1", string.Join("|", rows[1]["pageid"], rows[1]["numberid"], rows[1]["pagetitle"], rows[1]["pagepath"], rows[1]["ismany"]));
            Assert.Equal(1000, Size_(rows[0]["pagepic"].ToString()).Width);
            Assert.Equal(new Size(1866, 1400), Size_(rows[1]["pagepic"].ToString()));
            // Each page gets its own split PDF, which holds only that page's text.
            Assert.StartsWith("%PDF", File.ReadAllText(File_(rows[1]["pagepdf"].ToString())));
            Assert.Equal("Second", Pdftext(File_(rows[1]["pagepdf"].ToString())));
            Assert.Equal("no", rows[0]["prelink"]);
            // The link is built from the issue date, the next edition's id and its class name. The
            // first page's prelink is "no".
            Assert.Equal("content/2061-03/05/node_" + rows[1]["id"] + "_乙叠.html", rows[0]["nextlink"]);
            // The issue cover is the first page image, and downpic stays empty.
            Assert.Equal(rows[0]["pagepic"] + "|", Row("select qipic,downpic from e_eachqi where id=" + qi));

            // Publishing into an issue that already has pages is refused with success 3.
            Assert.Contains("\"msg\":\"发布失败！本期已有发布版面！\",\"page\":0 ,\"success\":3", Ajax("MakeqiPhoto.aspx", "p", pdf, "id", qi.ToString()));
        }

        private static string Pdftext(string pdf)
        {
            // This needs pdftotext on the PATH. "-" sends the text to stdout, and ReadToEnd
            // returns once the process closes it.
            var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            return p.StandardOutput.ReadToEnd().Trim();
        }

        [Fact]
        public void Page_images_are_resized_for_area_editing_and_deleted_but_never_the_default_logo()
        {
            // Put only makes the path. The Bitmap save below overwrites the empty file.
            string big = Put("big.jpg", new byte[0]);
            using (var bmp = new Bitmap(1500, 900)) bmp.Save(File_(big), System.Drawing.Imaging.ImageFormat.Jpeg);
            string small = Ajax("MakePagemap.aspx", "p", big);
            Assert.Matches("^uploadfile/\\d+/\\d+/pc\\d{8}[0-9a-f]{32}\\.jpg$", small);
            // Scaled to width 1000: 1500x900 becomes 1000x600.
            Assert.Equal(new Size(1000, 600), Size_(small));
            // With many=1 the original path comes back unchanged.
            Assert.Equal(big, Ajax("MakePagemap.aspx", "p", big, "many", "1"));

            Assert.Equal("图片删除成功！", Ajax("Delsmallpic.aspx", "p", small));
            Assert.False(File.Exists(File_(small)));
            Directory.CreateDirectory(File_("images"));
            File.WriteAllText(File_(Data.Defautlogo), "logo");
            // The reply reports success, yet the default logo must still exist afterwards.
            Assert.Equal("图片删除成功！", Ajax("Delsmallpic.aspx", "p", Data.Defautlogo));
            Assert.Equal("删除成功！", Ajax("Delsmallpic.aspx", "p", "/images/logo.png"));
            Assert.True(File.Exists(File_(Data.Defautlogo)));
            File.WriteAllText(File_("images/keep.png"), "keep");
            // The reply is ignored. Only the file surviving is checked.
            Ajax("Delsmallpic.aspx", "p", "images/keep.png");
            Assert.True(File.Exists(File_("images/keep.png")));
        }

        [Fact]
        public void A_pdf_task_is_listed_its_text_and_images_extracted_then_edited_and_deleted()
        {
            string pdf = Put("task.pdf", Pdf(new object[] { 300, 400, "Headline", "Paragraphtext" }));
            int qi = Insert("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate) values (6102,2062,4,6,'2062-04-06')");
            int id = Insert("insert into e_pdf (qiid,pname,pdfpath) values (" + qi + ",N'任务6102','" + pdf + "')");
            string list = admin.Html("admin/Pdfmanage.aspx?q=" + Uri.EscapeDataString("任务6102"));
            Assert.Contains("第6102期(2062/04/06)", list);
            Assert.Contains("<a href=\"#\" onclick=\"pdfprocess(this," + id + ");\">马上处理</a>", list);

            Assert.Equal("ok", Ajax("PdfProcess.aspx", "pdfid", id.ToString()));
            // A task is processed only once, and a second call finds nothing left to do.
            Assert.Equal("找不到未处理的PDF任务!", Ajax("PdfProcess.aspx", "pdfid", id.ToString()));
            Assert.Equal(id + "|" + qi + "|0|Headline|Paragraphtext", Row("select pdfid,qiid,editionid,title,content from e_pdfcon where pdfid=" + id));
            // The two text lines become one paragraph joined by <br>.
            Assert.StartsWith("True|PdfProcess/temppdf/任务6102.txt|<p>Headline<br>\r\nParagraphtext</p>\r\n", Row("select isextract,textpath,pcontent from e_pdf where id=" + id));
            Assert.True(File.Exists(File_("PdfProcess/temppdf/任务6102_up.txt")));
            var pic = DB.ExecuteReader("select picpath,tmppath from e_pdfpic where pdfid=" + id).Rows;
            // The embedded 2x2 image is extracted as .ppm and kept as a .jpg of the same size.
            Assert.Equal("PdfProcess/temppdf/任务6102/img-000.jpg|PdfProcess/temppdf/任务6102/img-000.ppm", string.Join("|", pic[0].ItemArray));
            Assert.Equal(new Size(2, 2), Size_(pic[0][0].ToString()));
            Assert.Contains("已处理", admin.Html("admin/Pdfmanage.aspx?qi=" + qi));

            string edit = "admin/Pdfedit.aspx?id=" + id;
            string html = admin.Html(edit);
            Assert.Contains("value=\"任务6102\"", html);
            Assert.Contains("PDF任务修改成功", Browser.Text(admin.Postback(edit, html, new Dictionary<string, string> {
                { "qi_sel", qi.ToString() }, { "ctl00$ContentPlaceHolder1$pname_txt", "改过的任务" }, { "ctl00$ContentPlaceHolder1$pdfpath_txt$picurl_txt", pdf }, { "ctl00$ContentPlaceHolder1$Add", "修改" } })));
            // Saving the edit resets isextract to False.
            Assert.Equal("改过的任务|False|" + pdf, Row("select pname,isextract,pdfpath from e_pdf where id=" + id));
            Assert.Contains("PDF任务删除成功", admin.Html("admin/Pdfedit.aspx?action=del&id=" + id));
            Assert.Equal(0, DB.ExecuteScalar("select count(*) from e_pdf where id=" + id));
        }

        [Fact]
        public void The_free_edition_refuses_area_editing_and_a_saved_page_map_shows_on_the_page()
        {
            Assert.Equal("当前版本不支持该功能!", admin.Html("admin/Hotmanage.aspx"));
            Assert.Equal("当前版本不支持该功能!", admin.Html("admin/Hotedit.aspx?id=1"));

            int qi = Insert("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow) values (6103,2063,5,7,'2063-05-07',1)");
            int cls = Insert("insert into e_pageclass (classname) values (N'热区版')");
            int ed = Insert("insert into e_eachedition (qiid,pageid,numberid,pagetitle,pagepic) values (" + qi + "," + cls + ",1,N'热区测试','uploadfile/hot.jpg')");
            // 免费版的检查挡住的保存 (Hotedit.Edit_Click 的最后一步)
            E_eacheditionbll.Update_pagemap("<map id=\"usemap\" name=\"usemap\"><area shape=\"rect\" coords=\"10,20,110,220\" href=\"#\" id=\"area_list_6103\"></map>", ed);
            // A browser with no admin login checks the public page.
            Assert.Contains("<area shape=\"rect\" coords=\"10,20,110,220\" href=\"#\" id=\"area_list_6103\">", new Browser(site).Html("content/2063-05/07/node_" + ed + "_热区版.html"));
        }
    }
}
