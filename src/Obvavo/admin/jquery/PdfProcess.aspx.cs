/*
 * Extracts one pending PDF into stored images and article records. It loads the `e_pdf` row for
 * the posted `pdfid` that has `isextract=0`. `PdfExport` then writes a text file and page images
 * under `PdfProcess/temppdf`. Each image is registered, after converting `.ppm` to `.jpg` and
 * shrinking any image over 2600 px. Next the text is split into blank-line-separated blocks, each
 * block gets a title and body, and they are inserted via `E_pdfconbll`. A short single-line block
 * is held in `ttstr` as the title for the block after it. Finally the HTML and a cleaned `_up`
 * text file are saved, the PDF is marked extracted, and the reply is "ok".
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Obvavo.admin.jquery
{
    public partial class PdfProcess : System.Web.UI.Page
    {
        /// <summary>
        /// The local `hb` declared inside `Page_Load` hides this field, so the method's HTML is
        /// built in the local one.
        /// </summary>
        public StringBuilder hb = new StringBuilder();
        public int i;
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin ck = new Checklogin();
            ck.Admincheck();
            Mvc_adminjbbll.Verifijquery("haoedit");           
            // Replies are encoded with the site's configured encoding, `Fun.Webcode`.
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            int pdfid = 0;
            // A missing `pdfid` leaves 0; a non-numeric value makes `int.Parse` throw.
            if (Request.Form["pdfid"] != null)
            { pdfid = int.Parse(Request.Form["pdfid"].ToString()); }
            Int32 qiid = 0;
            Int32 editionid = 0;
            string sname = "";
            string path = "";
            // The `isextract=0` filter means a PDF already marked at the end of this method is not
            // found again, so it ends at the empty-path check.
            string sql5 = "select qiid,editionid,pname,pdfpath,addtime from e_pdf where isextract=0 and id= @id ";
            SqlParameter[] prams5 ={ 
                      new SqlParameter("@id", SqlDbType.Int)
                                  };
            prams5[0].Value = pdfid;
            SqlDataReader myreader = FeiShareLibrary.DB.DataReader(sql5, prams5);
            if (myreader.Read())
            {
                qiid = Fun.Toint(myreader["qiid"].ToString());
                editionid = Fun.Toint(myreader["editionid"].ToString());
                sname = myreader["pname"].ToString();
                path = myreader["pdfpath"].ToString();
            }
            myreader.Close();
            myreader.Dispose();
            // `Response.End` stops the request here, so the steps below run only when a pending
            // row with a path was found.
            if (path.Length == 0)
            {
                Response.Write("找不到未处理的PDF任务!");
                Response.End();
            }

            string wd = Fun.Webdirectory;

            //pdf解析,图片提取
            string restxt = "";
            string oppath = "";
            if (path.Length > 0)
            {
                PdfCode.PdfExport pdfexport = new PdfCode.PdfExport();
                //原文件pdf绝对物理路径
                string oldpath = System.Web.HttpContext.Current.Server.MapPath(wd + path);
                //生成到文件绝对物理路径
                restxt = "PdfProcess/temppdf/" + sname + ".txt";
                restxt = System.Web.HttpContext.Current.Server.MapPath(wd + restxt);
                pdfexport.Pdftotext(oldpath, restxt);
                //指定生成到文件绝对物理目录
                oppath = System.Web.HttpContext.Current.Server.MapPath(wd + "PdfProcess/temppdf/" + sname + "/");
                pdfexport.Pdftoimage(oldpath, 1, oppath);
                //因为显示目录有延迟，所以等待8秒
                System.Threading.Thread.Sleep(8000);
            }
           
            // `GetFiles` throws if the export did not create this folder.
            DirectoryInfo TheFolder = new DirectoryInfo(oppath);
            //遍历文件夹
            FileInfo[] FileList = TheFolder.GetFiles();
            string tmpname = "";
            string tmppath = "";

            string opath = "";  //文件绝对路径
            string picpath = ""; //图片相对路径
            string fix = "";  //文件后缀

            int maxwidth = 3000;
            int maxheight = 3000;
            int width = 0;
            int height = 0;
            E_pdfpicbll epb = new E_pdfpicbll();
            Map mp = new Map();
            foreach (FileInfo NextFile in FileList) //遍历
            {
                // Hidden files are skipped, and each remaining file is treated as a page image.
                if ((NextFile.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                {
                    tmpname = NextFile.Name;
                    tmppath = "PdfProcess/temppdf/" + sname + "/" + tmpname;
                    // Drops the last four characters and adds ".jpg", assuming a three-letter
                    // extension: "p-1.ppm" becomes "p-1.jpg".
                    picpath = "PdfProcess/temppdf/" + sname + "/" + tmpname.Substring(0, tmpname.Length - 4) + ".jpg";

                     //原始文件路径
                    path = NextFile.FullName;
                   // `fix` is the lowercased last four characters; a name shorter than four
                   // characters makes `Substring` throw.
                   fix = tmpname.Substring(tmpname.Length - 4,4).ToLower();

                   //生产图片绝对路径
                   switch (fix)
                   {
                       // A `.ppm` is converted to a `.jpg` at the derived path. A `.jpg` keeps the
                       // derived path, and any other type keeps its own name lowercased, without
                       // conversion.
                       case ".ppm":
                            opath = Server.MapPath(wd + picpath);                          
                            //转换图片为jpeg格式
                            epb.ConvertJpeg(path, opath);
                            break;
                       case ".jpg":
                            opath = Server.MapPath(wd + picpath);                          
                            break;
                       case ".gif":
                            picpath = "PdfProcess/temppdf/" + sname + "/" + tmpname.ToLower();
                            opath = Server.MapPath(wd + picpath);
                            break;
                       case ".png":
                            picpath = "PdfProcess/temppdf/" + sname + "/" + tmpname.ToLower();
                            opath = Server.MapPath(wd + picpath);
                            break;
                       default:
                            picpath = "PdfProcess/temppdf/" + sname + "/" + tmpname.ToLower();
                            opath = Server.MapPath(wd + picpath);
                            break;
                   }
                  
                    // Size is read through the site-relative path, while resizing below uses the
                    // physical path `opath`.
                    width = mp.Jpgwidth(wd + picpath);
                    height = mp.Jpgheight(wd + picpath);
                    // Only images over 2600 px on a side are shrunk. Integer division picks the
                    // side: 4000x2000 gives 2, above 1, so height is limited. 2800x3000 gives 1,
                    // so width is limited.
                    if (width > 2600 || height > 2600)
                    {
                        if (height > width && (Math.Abs((height / width) * -1)) > 1)
                        {
                            // The target is capped at 3000: a 4000 px side becomes 3000, while a
                            // 2800 px side is passed unchanged. Quality comes from site settings.
                            if (height > maxheight)
                            {
                                height = maxheight;
                            }
                            mp.SmallPicHeight(opath, height, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                        }
                        else
                        {
                            if (width > maxwidth)
                            {
                                width = maxwidth;
                            }
                            mp.SmallPicWidth(opath, width, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                        }
                    }                   
                    // Each page is recorded with its image path and its exported file path.
                    epb.Insert(pdfid, picpath, tmppath, 0);

                }
            }
            string filecon = "PdfProcess/temppdf/" + sname + ".txt";
            string fileconpath = System.Web.HttpContext.Current.Server.MapPath(wd + filecon);
            // The exported text is read as UTF-8.
            string pdfcon = System.IO.File.ReadAllText(fileconpath, System.Text.Encoding.GetEncoding("utf-8"));

            string brstrr = "";
            string upstrr = "";
            // Blank lines separate blocks; each block becomes one `<p>` and is a candidate
            // article.
            string[] retxt = System.Text.RegularExpressions.Regex.Split(pdfcon, "\r\n\r\n", RegexOptions.IgnoreCase);
            StringBuilder hb = new StringBuilder();
            StringBuilder hbnews = new StringBuilder();
            StringBuilder txtstrr = new StringBuilder();
            string newsc = "";
            string brtxtstrr = "";
            string ttstr = "";
            // `n` numbers blocks from 1 and is appended to placeholder titles; `n2` numbers lines
            // inside a block.
            int n = 0; int n2 = 0;
            bool istitle = false;
            E_pdfconbll epc = new E_pdfconbll();
            foreach (string mat in retxt)
            {
                n++;
                brstrr = "";
                brtxtstrr = "";
                upstrr = "";
                newsc = "";
                istitle = false;
                // Line breaks become `<br>` markers. A paragraph indent (a space followed by two
                // full-width spaces) is protected by a placeholder, then every other half-width
                // space is removed. The indent is restored and forced onto a new line, and the
                // last two replacements collapse doubled breaks around indents. The protection
                // must come before the space removal, or the indent's leading space would be lost.
                brstrr = System.Text.RegularExpressions.Regex.Replace(mat, "\r\n", "<br>\r\n", RegexOptions.IgnoreCase);             
                brstrr = System.Text.RegularExpressions.Regex.Replace(brstrr, " 　　", "#prebreakblock#", RegexOptions.IgnoreCase);             
                brstrr = System.Text.RegularExpressions.Regex.Replace(brstrr, " ", "", RegexOptions.IgnoreCase);
                brstrr = System.Text.RegularExpressions.Regex.Replace(brstrr, "#prebreakblock#", " 　　", RegexOptions.IgnoreCase);
                brstrr = System.Text.RegularExpressions.Regex.Replace(brstrr, " 　　", "<br>\r\n 　　", RegexOptions.IgnoreCase);
                brstrr = System.Text.RegularExpressions.Regex.Replace(brstrr, "<br>\r\n<br>\r\n 　　", "<br>\r\n 　　", RegexOptions.IgnoreCase);               
                brstrr = System.Text.RegularExpressions.Regex.Replace(brstrr, "<br>\r\n 　　<br>\r\n 　　", " 　　", RegexOptions.IgnoreCase);
             

                //  每一段br标示转行符
                upstrr = "";
                // Splitting on the markers gives the block's lines.
                string[] brretxt = System.Text.RegularExpressions.Regex.Split(brstrr, "<br>\r\n", RegexOptions.IgnoreCase);
                // In a multi-line block, a first line of 2 to 29 trimmed characters becomes the
                // title and is left out of the body. A first line of 0 or 1 characters also counts
                // as a title line but gets the numbered placeholder. A first line of 30 or more
                // stays in the body, and the title is any pending `ttstr` or the placeholder.
                if (brretxt.Length > 1)
                {
                    if (brretxt[0].Trim().Length < 30)
                    {
                        if (brretxt[0].Trim().Length > 1)
                        {
                            upstrr = brretxt[0];
                            istitle = true;
                          
                            ttstr = "";
                        }
                        else
                        {
                            upstrr = "未知标题" + n;
                            istitle = true;                          
                            ttstr = "";
                            
                        }
                    }
                    else
                    {
                        upstrr = "未知标题" + n;
                        if (ttstr != "")
                        {
                            upstrr = ttstr;
                        }
                        ttstr = "";
                    }
                }
                else
                {

                    // In a single-line block, a short line is not inserted but held in `ttstr` as
                    // the next block's title; a 0 or 1 character line holds the unnumbered
                    // placeholder. A long line is inserted as body under the pending title or a
                    // placeholder.
                    if (brretxt[0].Trim().Length < 30)
                    {
                        if (brretxt[0].Trim().Length > 1)
                        {
                            ttstr = brretxt[0];
                        }
                        else
                        {
                            ttstr = "未知标题";
                        }
                    }
                    else
                    {
                        upstrr = "未知标题" + n;
                        if (ttstr != "")
                        {
                            upstrr = ttstr;
                        }
                        ttstr = "";
                    }
                }

                //遍历
                n2 = 0;
                hbnews = new StringBuilder();
                foreach (string mat2 in brretxt)
                {
                    n2++;

                    // The first line is dropped from the body only when it was taken as the title.
                    if (istitle && n2 == 1)
                    {
                        hbnews.Append("");
                    }
                    else
                    {
                        // Lines are joined with no separator, since the split removed the markers:
                        // "a" and "b" become "ab".
                        hbnews.Append(mat2);                      
                    }

                }

                newsc = hbnews.ToString();
              
                //如果不是标题则，则添加，如果是等下一次添加
                if (ttstr == "" && ttstr != "未知标题")
                {
                    epc.Insert(pdfid, qiid, editionid, upstrr, newsc, 0);
                }

                //如果为上一次的未知标题
                if (ttstr == "未知标题")
                {
                    ttstr = "";
                }

                // Every block goes into the HTML and the plain text, whether or not it was
                // inserted. In the text, the markers turn back into line breaks and blocks are
                // separated by blank lines.
                hb.Append("<p>");
                hb.Append(brstrr);
                hb.Append("</p>\r\n");
                brtxtstrr = System.Text.RegularExpressions.Regex.Replace(brstrr, "<br>\r\n", "\r\n", RegexOptions.IgnoreCase);
                txtstrr.Append(brtxtstrr);
                txtstrr.Append("\r\n\r\n");
            }
            //填充修改表
            #region 修改完的文章
            pdfcon = hb.ToString();

            //转换txt文章内容到pdf中
            E_pdfbll epp = new E_pdfbll();
            // Saves the assembled HTML and the relative text path on this PDF's row.
            epp.UpdateText (pdfcon, filecon, pdfid);       

             //去除<p>标签和换行的文本文件生成
            epp.UpdateIsextract(1, pdfid);
            string txtstr = txtstrr.ToString();

            // `_up` goes before the extension: `temppdf/a1.txt` becomes `temppdf/a1_up.txt`.
            string upfilecon = fileconpath.Substring(0, fileconpath.Length - 4) + "_up" + fileconpath.Substring(fileconpath.Length - 4, 4);

            PdfCode.PdfReader pr = new PdfCode.PdfReader();
            pr.WriteFile(upfilecon, txtstr, "utf-8");
          

             // "ok" is the success reply; the early exit above writes a message instead.
             Response.Write("ok");         
            #endregion
            hb = null;
            hbnews = null;
            txtstrr = null;
            Response.End(); 
        }
    }
}
