/*
 * Admin endpoint that turns an uploaded page file into display images and reports their paths as
 * JSON. After the admin login check, it takes the path p from the query string or, if present, the
 * form. A .jpg file is resized by ProcessSavejpg; any other existing file is converted by
 * PdftoJpg, and only the first page's names are used. Both methods write into a
 * Savedata/year/month folder under date-and-GUID names. The reply holds one classtable entry;
 * success is 0 only when the conversion returns 0, and 1 in every other case, even when the paths
 * are empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using System.Collections.Generic;
namespace Obvavo.admin.jquery
{
    /// <summary>
    /// pdf或jpg生成pc大图及手机大图
    /// </summary>
    public partial class MakePhoto : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin cl = new Mvcbll.Checklogin();
            // Admincheck runs before any input is read.
            cl.Admincheck();
            string p = ""; //pdf所在路径
            if (Request.QueryString["p"] != null)
            {
                p = Request.QueryString["p"].ToString();
            }

            if (Request.Form["p"] != null)
            {
                // A form value for p overrides a query-string value when both are sent.
                p = Request.Form["p"].ToString();
            }
            string pcdir = "";//要保存的pc大图路径
            string mobiledir = ""; // 要保存的移动大图路径
            int ismany = 0; //是否横过来

            // When p is the default logo, no conversion is done, and the reply is a success with
            // empty paths.
            if (p != FeiShareLibrary.Data.Defautlogo)
            {
                string webpathpdf = FeiShareLibrary.Fun.Webdirectory + p;//根目录的pdf对应的网址路径
                // The path is Webdirectory plus p mapped to disk; a missing file also falls
                // through to a success reply with empty paths.
                if (System.IO.File.Exists(Server.MapPath(webpathpdf)))
                {
                    string fileExtension = System.IO.Path.GetExtension(webpathpdf).ToLower();//小写的文件扩展名
                    // The extension is lower-cased before the comparison, so "X.JPG" counts as a
                    // JPEG, while ".jpeg", ".png" and ".pdf" all take the conversion path.
                    if (fileExtension == ".jpg")
                    {
                        ProcessSavejpg(p, out pcdir, out mobiledir, out ismany, fileExtension);
                    }
                    else
                    {
                        string dir = ""; //生成的jpg的目录
                        int ispdf = 0;// 1保存jpg
                        int isjpg = 0;//0不要复制原来文件
                        //图片尺寸获取
                        List<Pagename> pagenames;
                        int re = PdftoJpg(webpathpdf, ispdf, isjpg, out pagenames, out dir);//
                        if (re == 1)
                        {
                            int i = 0;
                            // Only the first page is used: i becomes 1 after the first element,
                            // and the loop breaks, so later pages of a multi-page file are not
                            // reported. A null first element leaves both paths empty.
                            foreach (Pagename pg in pagenames)
                            {
                                string pcname = "";
                                string mobilename = "";
                                Pagename tp = pg;
                                if (tp != null)
                                {
                                    ismany = tp.Ismany;
                                    pcname = dir + tp.Pcname;
                                    mobilename = tp.Mobilename;
                                    // An empty mobile name stays empty instead of becoming the
                                    // bare directory, so the JSON does not report a folder as a
                                    // mobile image.
                                    if (mobilename != "")
                                    {
                                        mobilename = dir + tp.Mobilename;
                                    }
                                    pcdir = pcname;
                                    mobiledir = mobilename;
                                }
                                i = i + 1;
                                if (i == 1)
                                {
                                    break;
                                }
                            }
                        }
                        // A result of 0 writes the failure JSON and ends the request; any value
                        // other than 0 or 1 falls through to the success reply with empty paths.
                        if (re == 0)
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            sb.Append("{\"classtable\": [ ");
                            sb.Append("{ \"pcpath\": \"\", \"mobilepath\": \"\",\"ismany\":0 ,\"success\":0 } ] }");
                            Response.Write(sb.ToString());
                            sb = null;
                            Response.End();
                        }
                    }
                }

            }
            System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
            sb2.Append("{\"classtable\": [ ");
            // The paths are concatenated into the JSON as they are. For example, pcdir
            // "up/3/pcX.jpg", an empty mobiledir and ismany 1 produce {"classtable": [ { "pcpath":
            // "up/3/pcX.jpg", "mobilepath": "", "ismany": 1,"success":1 } ] }.
            sb2.Append("{ \"pcpath\": \"" + pcdir + "\", \"mobilepath\": \"" + mobiledir + "\", \"ismany\": " + ismany + ",\"success\":1 }");
            sb2.Append(" ] }");
            Response.Write(sb2.ToString());
            sb2 = null;
            Response.End();

        }

        /// <summary>
        /// Resizes one image into a PC version and, when mobile output is on, a mobile version,
        /// returning their web paths through the out parameters. A wider-than-tall image sets
        /// ismany to 1, which changes both the PC and mobile size limits.
        /// </summary>
        public void ProcessSavejpg(string pdf2jpg, out string pcdir, out string mobiledir, out int ismany, string fileExtension)
        {
            pcdir = "";
            mobiledir = "";
            ismany = 0;

            #region
            // The target sizes are read from the site settings on every call.
            int pcwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;  /**pc的宽度**/
            int pcheight = Mvcbll.E_settingbll.Sitesetting.Pheight;    /**海报圈高**/
            int mobilewidth = Mvcbll.E_settingbll.Sitesetting.Mwidth;    /**手机的宽度**/

            Random r = new Random();
            string savedata = FeiShareLibrary.Fun.Savedata;
            string webpath = savedata + "/";
            // The Savedata root and its year and month subfolders are created when missing.
            // webpath and realpath are extended in step, so each returned web path matches the
            // file that was written.
            string realpath = Server.MapPath(FeiShareLibrary.Fun.Webdirectory + webpath);
            if (!System.IO.Directory.Exists(realpath))
            {
                System.IO.Directory.CreateDirectory(realpath);
            }
            string webpathdir = "";
            webpathdir = DateTime.Now.Year.ToString();
            webpath = webpath + webpathdir + "/";
            realpath = realpath + webpathdir + "/";
            if (!System.IO.Directory.Exists(realpath))
            {
                System.IO.Directory.CreateDirectory(realpath);

            }
            // DateTime.Now.Month has no leading zero, so March gives a folder named "3".
            webpathdir = DateTime.Now.Month.ToString();
            webpath = webpath + webpathdir + "/";
            realpath = realpath + webpathdir + "/";
            if (!System.IO.Directory.Exists(realpath))
            {
                System.IO.Directory.CreateDirectory(realpath);

            }
            // The GUID without hyphens is 32 hex characters; PC and mobile names share it and
            // differ only by their prefix.
            string jpgname = System.Guid.NewGuid().ToString().Replace("-", "");

            FeiShareLibrary.Map mp = new FeiShareLibrary.Map();
            string oldfilepath = Server.MapPath(FeiShareLibrary.Fun.Webdirectory + pdf2jpg);
            int width = 0, height = 0;
            width = mp.Jpgwidth(FeiShareLibrary.Fun.Webdirectory + pdf2jpg);
            height = mp.Jpgheight(FeiShareLibrary.Fun.Webdirectory + pdf2jpg);
            int success = 0;

            // A landscape image gets a PC version only when its height exceeds pcheight. With
            // pcwidth 800 and pcheight 1200, a 3000×1500 image is wider than 1600 and is scaled to
            // width 1600, while a 1500×1300 image is scaled to height 1200.
            if (width > height)
            {
                ismany = 1;

                if (height > pcheight)
                {
                    String newname = "";
                    // The name is "pc" plus a yyyyMMdd date plus the GUID. The Replace calls strip
                    // the date's hyphens; the colon and space replacements find nothing in this
                    // format.
                    newname = "pc" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + jpgname;
                    pcdir = webpath + newname + ".jpg";
                    string pcdirfile = realpath + newname + ".jpg";
                    int pcphotowidth = pcwidth * 2;
                    if (width > pcphotowidth)
                    {
                        mp.SmallPic2015(oldfilepath, pcdirfile, pcphotowidth, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    }
                    else
                    {
                        mp.SmallPic2015(oldfilepath, pcdirfile, 0, pcheight, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    }


                    success = 1;
                }
                else
                {
                    // An image within the limit is not copied: the original path is returned, and
                    // success stays 0.
                    pcdir = pdf2jpg;
                    success = 0;
                }
            }
            else
            {
                // A portrait or square image is scaled to pcwidth only when it is wider than that;
                // with pcwidth 800, a 1000-wide image becomes 800 wide, and a 700-wide one is used
                // as it is.
                if (width > pcwidth)
                {
                    String newname = "";
                    newname = "pc" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + jpgname;
                    pcdir = webpath + newname + ".jpg";
                    string pcdirfile = realpath + newname + ".jpg";
                    mp.SmallPic2015(oldfilepath, pcdirfile, pcwidth, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);

                    success = 1;
                }
                else
                {
                    pcdir = pdf2jpg;
                    success = 0;
                }

            }
            int success2 = 0;
            // Mobile output happens only when Ismobile is 1; otherwise mobiledir stays empty and
            // success2 stays 0.
            if (Mvcbll.E_settingbll.Sitesetting.Ismobile == 1)
            {
                int mobilewidth2 = mobilewidth; //针对手机大图特殊处理
                if (ismany == 1)
                {
                    // Landscape images double the mobile width limit, so Mwidth 640 becomes 1280.
                    mobilewidth2 = mobilewidth * 2;
                }
                if (width > mobilewidth2)
                {
                    String newname2 = "";
                    newname2 = "mobile" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + jpgname;
                    mobiledir = webpath + newname2 + ".jpg";
                    string mobiledirfile = realpath + newname2 + ".jpg";
                    mp.SmallPic2015(oldfilepath, mobiledirfile, mobilewidth2, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    success2 = 1;
                }
                else
                {
                    mobiledir = pdf2jpg;
                    success2 = 0;
                }
            }

            // The source file is deleted only when both new versions were written and the given
            // extension is not ".jpg".
            if (success2 == 1 && success == 1 && fileExtension != ".jpg" && System.IO.File.Exists(oldfilepath))
            {
                System.IO.File.Delete(oldfilepath);
            }
            #endregion
        }
        /// <summary>
        /// 将pdf上传转图片 保存后返回类
        /// </summary>
        /// <param name="webpathpdf">PDF文件网址路径</param>
        /// <param name="ispdf">1保存jpg</param>
        /// <param name="isjpg">0不要复制原来文件</param>
        /// <param name="pages">生成的图片</param>
        /// <param name="dir">目录</param>
        public  int PdftoJpg(string webpathpdf, int ispdf, int isjpg, out List<Pagename> pages, out string dir)
        {
            #region
            Random r = new Random();
            string savedata = FeiShareLibrary.Fun.Savedata;
            dir = savedata + "/";
            // Builds the same Savedata/year/month layout as ProcessSavejpg. dir returns the
            // web-relative folder without Webdirectory, and Page_Load puts it in front of each
            // page name.
            string realpath = Server.MapPath(FeiShareLibrary.Fun.Webdirectory + dir);
            if (!System.IO.Directory.Exists(realpath))
            {
                System.IO.Directory.CreateDirectory(realpath);
            }
            string webpathdir = "";

            webpathdir = DateTime.Now.Year.ToString();


            dir = dir + webpathdir + "/";
            realpath = realpath + webpathdir + "/";
            if (!System.IO.Directory.Exists(realpath))
            {
                System.IO.Directory.CreateDirectory(realpath);

            }

            webpathdir = DateTime.Now.Month.ToString();
            dir = dir + webpathdir + "/";
            realpath = realpath + webpathdir + "/";
            if (!System.IO.Directory.Exists(realpath))
            {
                System.IO.Directory.CreateDirectory(realpath);

            }
            string jpgname = System.Guid.NewGuid().ToString().Replace("-", "");
            FeiShareLibrary.Map mp = new FeiShareLibrary.Map();
            // webpathpdf already includes Webdirectory, so it is mapped directly, whereas
            // ProcessSavejpg adds the prefix itself.
            string oldfilepath = Server.MapPath(webpathpdf);
            string smallpre = "";
            // Every page image shares this yyyyMMdd-plus-GUID prefix, which is passed to the
            // converter as smallpre.
            smallpre = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + jpgname;
            int pcwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;
            int pcheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
            int mobilewidth = Mvcbll.E_settingbll.Sitesetting.Mwidth;
            int ismobile = Mvcbll.E_settingbll.Sitesetting.Ismobile;
            int isbase64 = 0;
            int qualitynum = Mvcbll.E_settingbll.Sitesetting.Qualitynum;
            FeiShareLibrary.PdfChange pf = new FeiShareLibrary.PdfChange();
            // The converter gets the source file, the target folder, the prefix, the flags and the
            // size settings. It fills pages through its out parameter, and its return code is
            // returned unchanged.
            int re = pf.ConvertPDF2Image(oldfilepath, realpath, smallpre, ispdf, isjpg, 0, 0, null, pcwidth, pcheight, mobilewidth, ismobile, qualitynum,3,isbase64,out pages);

            pf = null;

            #endregion
            return re;

        }
  

    }
}
