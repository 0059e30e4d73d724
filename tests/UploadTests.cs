using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 上传处理页 (editors/uploadinc) 和上传框, 删除图片, 文件浏览, 图片优化, 图片大小
    /// </summary>
    [Collection("site")]
    public class UploadTests
    {
        private readonly SiteFixture site;
        /// <summary>
        /// This is a minimal PDF. Uploads are compared with it byte for byte, so a PDF must be
        /// saved unchanged.
        /// </summary>
        private static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.1\n1 0 obj<</Type/Catalog>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n");

        public UploadTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// This makes a solid-colour JPEG. Only its pixel size matters to the tests.
        /// </summary>
        private static byte[] Jpg(int width, int height)
        {
            using (var bmp = new Bitmap(width, height))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.SteelBlue);
                }
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 像上传框 (UphtmlDoc) 那样提交一个文件, 返回处理页的回答
        /// </summary>
        private string Upload(string path, string filename, byte[] data)
        {
            using (var client = new HttpClient())
            {
                // The form matches the one the dialog posts: ishtml5 "0" and the file in "upfile".
                var form = new MultipartFormDataContent { { new StringContent("0"), "ishtml5" }, { new ByteArrayContent(data), "upfile", filename } };
                // A new HttpClient has no session cookie, so every upload here is anonymous.
                return client.PostAsync(site.BaseUrl + path, form).Result.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// 回答中的文件路径 (相对网站目录)
        /// </summary>
        private static string Saved(string answer)
        {
            // The answer script holds imgstr='...'. Dropping the leading slash makes the path
            // relative to WebRoot. If there is no match the result is "".
            return Regex.Match(answer, "imgstr='/?([^']*)'").Groups[1].Value;
        }

        private int Width(string path)
        {
            // Image.FromFile keeps the file open until disposal, so later deletes and checks are
            // not blocked.
            using (var img = Image.FromFile(Path.Combine(site.WebRoot, path)))
            {
                return img.Width;
            }
        }

        private Browser Admin()
        {
            var admin = new Browser(site);
            admin.Admin(1, "admin", 1, "1");
            return admin;
        }

        /// <summary>
        /// The w parameter sets the saved width: 3000 becomes 1000 or 800. Uplit without w gives
        /// 1024.
        /// </summary>
        [Theory]
        [InlineData("editors/uploadinc/Uponepic.aspx?w=1000", "parentcfm3(imgstr,picid)", 1000)]
        [InlineData("editors/uploadinc/Upallfiles.aspx?extname=jpg&w=800&upid=tv1", "parentcfmmaptv1(imgstr,'jpg')", 800)]
        [InlineData("editors/uploadinc/Uplit.aspx", "parentcfm3(imgstr)", 1024)]
        public void A_picture_posted_to_a_handler_is_saved_in_the_data_folder_shrunk_and_handed_to_the_parent_page(string handler, string callback, int width)
        {
            string answer = Upload(handler, "page.jpg", Jpg(3000, 1500));
            Assert.Contains("window.parent." + callback, answer);
            // The folder is uploadfile/{year}/{month}/ with the month not zero-padded.
            Assert.StartsWith("uploadfile/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/", Saved(answer));
            Assert.Equal(width, Width(Saved(answer)));
        }

        [Fact]
        public void The_upload_dialog_posts_for_its_parent_input_and_Upzoompic_keeps_only_a_mobile_copy()
        {
            string dialog = new Browser(site).Html("editors/UphtmlDoc.aspx?pictype=jpg&input=zoompic_txt&save=" + Uri.EscapeDataString("/editors/uploadinc/Upzoompic.aspx?w=640"));
            // The dialog's form targets the iframe named up_ plus the input name.
            Assert.Contains("action=\"/editors/uploadinc/Upzoompic.aspx?w=640\" method=\"post\" enctype=\"multipart/form-data\" target=\"up_zoompic_txt\"", dialog);

            string answer = Upload("editors/uploadinc/Upzoompic.aspx?w=640", "zoom.jpg", Jpg(1300, 1800));
            Assert.Contains("window.parent.parentcfmzoompic(imgstr)", answer);
            string saved = Saved(answer);
            Assert.StartsWith("mobile", Path.GetFileName(saved));
            Assert.Equal(640, Width(saved));
            // Taking "mobile" out of the file name gives the path of the full-size copy, which
            // must not exist.
            Assert.False(File.Exists(Path.Combine(site.WebRoot, saved.Replace("/mobile", "/"))));
        }

        [Fact]
        public void Pdfs_are_saved_and_article_and_column_pictures_are_recorded_with_their_id()
        {
            string answer = Upload("editors/uploadinc/Uponepic.aspx?ispdf=1", "page.pdf", Pdf);
            Assert.Contains("window.parent.parentcfm3pdf(imgstr,picid)", answer);
            // The PDF is saved byte for byte.
            Assert.Equal(Pdf, File.ReadAllBytes(Path.Combine(site.WebRoot, Saved(answer))));
            answer = Upload("editors/uploadinc/Upallfiles.aspx?extname=pdf", "qi.pdf", Pdf);
            Assert.Contains("var msg='';window.parent.parentqipdf(imgstr,msg)", answer);
            Assert.EndsWith(".pdf", Saved(answer));

            // Each entry is handler:table.
            foreach (var up in new[] { "Up.aspx:mvc_infopic", "CorpUp.aspx:mvc_corppic" })
            {
                answer = Upload("editors/uploadinc/" + up.Split(':')[0], "pic.jpg", Jpg(1000, 500));
                Assert.Contains("window.parent.parentcfm(imgstr,picid)", answer);
                string picid = Regex.Match(answer, "picid=(\\d+)").Groups[1].Value;
                Assert.Equal(Saved(answer), DB.ExecuteReader("select picurl from " + up.Split(':')[1] + " where id=" + picid).Rows[0][0]);
                // Both handlers shrink 1000 wide to 800.
                Assert.Equal(800, Width(Saved(answer)));
            }
            // With tablename=mvc_info this handler also records the picture in mvc_infopic.
            answer = Upload("editors/uploadinc/Upallfiles.aspx?tablename=mvc_info&upid=pics", "pic.jpg", Jpg(100, 50));
            Assert.Contains("window.parent.parentcfmmappics(imgstr,'jpg')", answer);
            Assert.Equal(1, DB.ExecuteScalar("select count(*) from mvc_infopic where picurl='" + Saved(answer) + "'"));
        }

        [Fact]
        public void Handlers_refuse_files_of_another_type_and_Upmvc_wants_its_session()
        {
            string data = Path.Combine(site.WebRoot, "uploadfile");
            Directory.CreateDirectory(data);
            // Refused uploads must write no file, so the count is taken before and compared after.
            int files = Directory.GetFiles(data, "*", SearchOption.AllDirectories).Length;
            byte[] text = Encoding.ASCII.GetBytes("text");
            // Each handler reports a refused type in its own way: an alert with back, a message to
            // parentqipdf, or an empty imgstr with picid 0.
            Assert.Contains("<script>alert('只能上传 jpg 文件!');history.back();</script>", Upload("editors/uploadinc/Upallfiles.aspx?extname=jpg", "a.txt", text));
            Assert.Contains("var imgstr='';var msg='只能上传 pdf 文件!';window.parent.parentqipdf(imgstr,msg);", Upload("editors/uploadinc/Upallfiles.aspx?extname=pdf", "a.jpg", Jpg(10, 10)));
            Assert.Contains("var imgstr='';var picid=0;window.parent.parentcfm3(imgstr,picid);", Upload("editors/uploadinc/Uponepic.aspx", "a.txt", text));
            Assert.Equal("no right!", Upload("editors/uploadinc/Upmvc.aspx", "a.jpg", Jpg(10, 10)));
            Assert.Equal(files, Directory.GetFiles(data, "*", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void Deleting_an_article_or_column_picture_removes_row_and_file_and_lists_the_other_pictures()
        {
            foreach (var up in new[] { "Up.aspx:Delpic.aspx:mvc_infopic", "CorpUp.aspx:CorpDelpic.aspx:mvc_corppic" })
            {
                string[] u = up.Split(':');
                string answer = Upload("editors/uploadinc/" + u[0], "pic.jpg", Jpg(100, 50));
                string picid = Regex.Match(answer, "picid=(\\d+)").Groups[1].Value;
                string file = Path.Combine(site.WebRoot, Saved(answer));
                // ps lists the ids to show again: 99, which has no row, and the one being deleted.
                var form = new Dictionary<string, string> { ["p"] = picid, ["ps"] = "99," + picid };

                // An anonymous post is redirected and must leave the file in place.
                Assert.Equal(HttpStatusCode.Found, new Browser(site).Post("admin/jquery/" + u[1], form).StatusCode);
                Assert.True(File.Exists(file));

                string list = Browser.Text(Admin().Post("admin/jquery/" + u[1], form));
                // After the delete only 99 is listed, and the deleted id has no delete link.
                Assert.Contains("图片编号: <span style='color:red'>99</span>", list);
                Assert.DoesNotContain("delfun(" + picid + ")", list);
                Assert.False(File.Exists(file));
                Assert.Equal(0, DB.ExecuteScalar("select count(*) from " + u[2] + " where id=" + picid));
            }
        }

        [Fact]
        public void The_file_pickers_list_and_open_folders_go_up_and_pick_into_the_openers_field()
        {
            // A random folder name keeps runs from seeing each other's files.
            string dir = "/uploadfile/browse" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(site.WebRoot + dir + "/sub");
            File.WriteAllBytes(site.WebRoot + dir + "/page1.pdf", Pdf);
            Assert.Equal(HttpStatusCode.Found, new Browser(site).Get("admin/FileBrowse.aspx").StatusCode);

            var admin = Admin();
            // Links carry n, the opener's field, from folder to folder. & is HTML-encoded in them.
            Assert.Contains("FileBrowse.aspx?fpath=" + dir + "&amp;n=downpdf_txt2", admin.Html("admin/FileBrowse.aspx?n=downpdf_txt2"));
            string folder = admin.Html("admin/FileBrowse.aspx?n=downpdf_txt2&fpath=" + dir);
            Assert.Contains("FileBrowse.aspx?fpath=" + dir + "/sub&amp;n=downpdf_txt2", folder);
            Assert.Contains("FileBrowse.aspx?fsel=" + dir + "/page1.pdf&amp;n=downpdf_txt2", folder);
            foreach (Match icon in Regex.Matches(folder, "<img src=\"(images/[^\"]*)\""))
            {
                // Every icon the listing shows must exist under admin/.
                Assert.True(File.Exists(Path.Combine(site.WebRoot, "admin", icon.Groups[1].Value)), icon.Value);
            }
            // r=1 goes up from sub to its parent, which lists page1.pdf.
            Assert.Contains("fsel=" + dir + "/page1.pdf", admin.Html("admin/FileBrowse.aspx?r=1&fpath=" + dir + "/sub"));
            // Picking a file writes its path without the leading slash into the opener's field and
            // closes the window.
            Assert.Contains("window.opener.document.getElementById(\"downpdf_txt2\").value=\"" + dir.Substring(1) + "/page1.pdf\";window.close();",
                admin.Html("admin/FileBrowse.aspx?n=downpdf_txt2&fsel=" + dir + "/page1.pdf"));
            // Quotes in a file name (%22) come out as \" inside the JavaScript string.
            Assert.Contains(".value=\"" + dir.Substring(1) + "/\\\"1\\\".pdf\";", admin.Html("admin/FileBrowse.aspx?n=downpdf_txt2&fsel=" + dir + "/%221%22.pdf"));

            // 版面的 PDF 地址框由选择链接打开文件浏览
            string opener = admin.Html("admin/Editionadd.aspx");
            Assert.Contains("id=\"pagepdf_txt2\"", opener);
            Assert.Contains("window.open('FileBrowse.aspx?n=pagepdf_txt2'", opener);

            Assert.Contains("DirBrowse.aspx?fsel=" + dir + "/sub&amp;n=webdir_txt", admin.Html("admin/DirBrowse.aspx?fpath=" + dir));
            Assert.Contains("getElementById(\"webdir_txt\").value=\"" + dir.Substring(1) + "/sub\"", admin.Html("admin/DirBrowse.aspx?fsel=" + dir + "/sub"));
            Assert.Contains(".value=\"" + dir.Substring(1) + "/\\\"1\\\"\";", admin.Html("admin/DirBrowse.aspx?fsel=" + dir + "/%221%22"));
        }

        [Fact]
        public void Webimage_shrinks_the_jpgs_of_a_folder_and_GetImgSize_answers_their_size()
        {
            string dir = "uploadfile/img" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(Path.Combine(site.WebRoot, dir, "sub"));
            File.WriteAllBytes(Path.Combine(site.WebRoot, dir, "a.jpg"), Jpg(3000, 1500));
            File.WriteAllBytes(Path.Combine(site.WebRoot, dir, "sub/b.jpg"), Jpg(3000, 1500));

            var admin = Admin();
            string answer = Browser.Text(admin.Postback("admin/Webimage.aspx", admin.Html("admin/Webimage.aspx"), new Dictionary<string, string>
            {
                ["webdir_txt"] = dir,
                ["ctl00$ContentPlaceHolder1$qualitynum_txt"] = "80",
                ["ctl00$ContentPlaceHolder1$imgwidth_txt"] = "1000",
                ["ctl00$ContentPlaceHolder1$Add"] = "开始处理"
            }));
            Assert.Contains("/" + dir + "目录文件处理成功!", answer);
            // The 3000×1500 pictures come out 1800×900, and the one in sub is processed too.
            Assert.Equal("1800,900", admin.Html("Jqueryfile/GetImgSize.aspx?picfile=/" + dir + "/a.jpg"));
            Assert.Equal("1800,900", admin.Html("Jqueryfile/GetImgSize.aspx?picfile=/" + dir + "/sub/b.jpg"));
            // Without picfile the page answers with the not-found text.
            Assert.Equal("找不到路径!", admin.Html("Jqueryfile/GetImgSize.aspx"));
        }
    }
}
