/*
 * Converts an uploaded PDF, named by the path p, into page images for issue qiid, records one
 * edition row per page and relinks each edition's next page. The JSON reply's success is 1 for a
 * publish, 0 for a failure and 3 when the issue already has editions. PdftoJpg builds a
 * Savedata/year/month folder and has PdfChange.ConvertPDF2Image write the images and return a page
 * count plus a Pagename list. ProcessMulSaveData then inserts those pages in order. ProcessJpg
 * makes resized pc, pdf-named and mobile copies of one page image, based on its aspect and the
 * site settings.
 */
using System;
using FeiShareLibrary;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using Mvcbll;
using System.Collections.Generic;

namespace Obvavo.admin.jquery
{
    public partial class MakeqiPhoto : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测登录
            Checklogin model = new Checklogin();
            model.Admincheck();

            string p = "";
            if (Request.QueryString["p"] != null)
            {
                p = Request.QueryString["p"].ToString();
            }
            // A posted p overrides one from the query string.
            if (Request.Form["p"] != null)
            {
                p = Request.Form["p"].ToString();
            }
            int qiid = 0;
            if (Request.Form["id"] != null)
            {
                qiid = Fun.Toint(Request.Form["id"].ToString());
            }

            int isjpg=0;
            if (Request.Form["jpg"] != null)
            {
                isjpg =Fun.Toint( Request.Form["jpg"].ToString());
            }
            int ispdf = 0;
            if (Request.Form["pdf"] != null)
            {
                ispdf = Fun.Toint(Request.Form["pdf"].ToString());
            }
            // pdf=1 forces jpg to 0, so the two flags are never passed to the converter as 1
            // together.
            if (ispdf == 1)
            {
                isjpg = 0;

            }
            int bigpageid = 0;
            if (Request.Form["bigpageid"] != null)
            {
                bigpageid = Fun.Toint(Request.Form["bigpageid"].ToString());
            }
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);

            string pcimgPath = "";
            string mobileimgPath = "";
            int results = 0;
            // The default logo path skips conversion and goes straight to the success reply with
            // page 0.
            if (p != Data.Defautlogo)
            {
                p = Fun.Webdirectory + p;

                //判断是否存在文件
                if (File.Exists(Server.MapPath(p)))
                {
                    string savename = Path.GetExtension(p).ToLower();
                    if (savename != ".pdf")
                    {
                        results = 0;
                    }
                    else
                    {
                        // When the issue already has editions the reply is success 3, and
                        // Response.End ends the request, so the next branch runs only when it has
                        // none.
                        bool isedition = E_eacheditionbll.Isedition(qiid);
                        if (isedition)
                        {

                            StringBuilder jsonb = new StringBuilder();
                            jsonb.Append("{\"classtable\": [ ");
                            jsonb.Append("{ \"pcpath\": \"\", \"mobilepath\": \"\"} ],\"msg\":\"发布失败！本期已有发布版面！\",\"page\":0 ,\"success\":3 }");
                            Response.Write(jsonb.ToString());
                            jsonb = null;
                            Response.End();
                        }

                        if (!isedition)
                        {
                            string savedir = "";
                            List<Pagename> pages;

                            // results is the converted page count; 0 leads to the failure reply.
                            results = PdftoJpg(p, ispdf, isjpg, qiid, out pages, out savedir);
                            if (results > 0)
                            {
                                // dir is the web-relative folder from PdftoJpg, which is prefixed
                                // to each page's file names.
                                ProcessMulSaveData(pages, savedir, results, qiid, bigpageid);

                                string nextid = "";
                                string nextpg = "";
                                //默认更新所有版面的上一版跳转
                                string sql1 = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";
                                SqlParameter[] parameters1 ={
								new SqlParameter("@qiid",SqlDbType.Int),
						};
                                parameters1[0].Value = qiid;
                                SqlDataReader dr = DB.DataReader(sql1, parameters1);
                                int sid = 0;
                                string pd = "";
                                while (dr.Read())
                                {
                                    // Reset for every row so that a row where EditionNext assigns
                                    // nothing does not keep the previous row's links.
                                    nextid = "";
                                    nextpg = "";
                                    sid = Fun.Toint(dr[0].ToString());
                                    pd = dr[1].ToString();

                                    E_eacheditionbll.EditionNext(qiid, sid, pd, ref nextid, ref nextpg);


                                    // An empty result is stored as "no" rather than as an empty
                                    // string.
                                    if (nextid == "")
                                    {
                                        nextid = "no";
                                    }

                                    if (nextpg == "")
                                    {
                                        nextpg = "no";
                                    }

                                    E_eacheditionbll.Update_Edition_Href(sid, nextid, nextpg); 
                                }
                                dr.Close();
                                dr.Dispose();
                            }
                        }

                    }
                }

                // The same failure reply serves a missing file, a non-PDF file and a conversion
                // that produced no pages.
                if (results == 0)
                {
                    StringBuilder jsonb = new StringBuilder();
                    jsonb.Append("{\"classtable\": [ ");
                    jsonb.Append("{ \"pcpath\": \"\", \"mobilepath\": \"\" } ],\"msg\":\"发布失败！原因：服务器PDF环境错误。\" ,\"page\":0 ,\"success\":0 }");
                    Response.Write(jsonb.ToString());
                    jsonb = null;
                    Response.End();
                }
            }

            // Reached after a publish or for the default logo; page carries results, and both
            // paths stay empty here.
            StringBuilder json = new StringBuilder();
            json.Append("{\"classtable\": [ ");
            json.Append("{ \"pcpath\": \"");
            json.Append(pcimgPath); 
            json.Append("\", \"mobilepath\": \"");
            json.Append(mobileimgPath);
            json.Append("\" }");
            json.Append(" ] ,\"msg\":\"本期版面发布成功！\" ,\"page\":" + results + " ,\"success\":1}");

            Response.Write(json.ToString());
            json = null;
            Response.End(); 
        }


       /// <summary>
       /// Inserts the pages in list order with a running page number, and a double page takes up
       /// two numbers: for single, double, single the numbers are 1, 2 and 4.
       /// </summary>
       public void ProcessMulSaveData(System.Collections.Generic.List<Pagename> pages, string dir, int pagenum, int qiid, int bigpageid)
        {
            int pagenumcount = 0;
            for (int i = 0; i < pages.Count; i++)
            {
                int ismany = 0;
                string pcname = "";
                string pdfname = "";
                string mobilename = "";
                Pagename cg = pages[i];
                // A null entry still gets an edition row, with empty names and ismany 0.
                if (null != cg)
                {
                    ismany = cg.Ismany;
                    // The pc name is always prefixed with dir, but the mobile and pdf names only
                    // when non-empty, so missing copies stay empty strings.
                    pcname = dir + cg.Pcname;
                    mobilename = cg.Mobilename;
                    if (mobilename != "")
                    {
                        mobilename =dir + cg.Mobilename;
                    }
                    pdfname = cg.Pdfname;
                    if (pdfname != "")
                    {
                        pdfname = dir + cg.Pdfname;
                    }
                }
                pagenumcount++;
                string language = "";
                //返回本次修改的锁定栏目id,并返回language版面名称
                int pageid = E_pageclassbll.PageidFromNum(pagenumcount, bigpageid, ref language);
              
                string pagename = E_pageclassbll.Classn(pageid, ismany);
                string pagetitle = "Page " + pagename;
                // Only page one, and only when its pc path is longer than 10 characters, passes
                // its pc and mobile paths to UpdateDown_Qipic for the issue.
                if(pcname.Length>10 && pagenumcount==1)
                {
                    E_eachqibll.UpdateDown_Qipic(pcname, mobilename, qiid);
                } 
                E_eacheditionbll.Insert(qiid, pageid, pagenumcount, pagetitle, pcname , pdfname, "", mobilename, 0, "", language, ismany);
                if (ismany == 1)
                {
                    // The extra increment gives the next page a number after both halves of a
                    // double page.
                    pagenumcount++;
                }
            }
        }
       /// <summary>
       /// Takes the image at pdf2jpg and writes resized copies into path2, returning web paths
       /// under dir. When a copy is not made, its path is pdf2jpg itself. ismany is 1 when the
       /// image is wider than tall.
       /// </summary>
       public void ProcessJpg(string pdf2jpg,string dir,string path2,int pwidth,int mwidth,string pcfilename,string mobilefilename,string pdfname,int isjpg, out string pcdir, out string mobiledir, out string pdfdir, out int ismany)
       {
           pcdir = "";
           mobiledir = "";
           pdfdir = "";
            ismany = 0;
           Map wa = new Map();

           // The mapped path is used for resizing and for the final delete, while Jpgwidth and
           // Jpgheight take the web path.
           string realAllPath = Server.MapPath(Fun.Webdirectory + pdf2jpg);

           int cabjpgwidth = wa.Jpgwidth(Fun.Webdirectory + pdf2jpg);
           int cabjpgheight = wa.Jpgheight(Fun.Webdirectory + pdf2jpg);
           //双版
           if (cabjpgwidth > cabjpgheight)
           {
               ismany = 1;
           }
           else
           {
               ismany = 0;
           }

   
           //生成pc版图片
           int ret1 = 0;
           if (ismany == 1)
           {
               // minwidth holds the Pheight setting; a double page is resized only when it is
               // taller than this.
               int minwidth =Mvcbll.E_settingbll.Sitesetting.Pheight;
              
               if (cabjpgheight > minwidth)
               {
                   pcdir = dir + pcfilename + ".jpg";
                   string sonpath2 = path2 + pcfilename + ".jpg";
                   // With Pwidth 800 a 3000x2000 double page is wider than 1600, so it is resized
                   // to width 1600; a page 1500 wide would be resized with height Pheight instead.
                   int nowpcwidth = pwidth * 2;
                   if (cabjpgwidth > nowpcwidth)
                   {
                       wa.SmallPic2015(realAllPath, sonpath2, nowpcwidth,0,Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                   }
                   else
                   {
                       wa.SmallPic2015(realAllPath, sonpath2, 0, minwidth,Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                   }
                   ret1 = 1;
               }
               else
               {
                   // When no copy is made the source image itself serves as the pc image.
                   pcdir = pdf2jpg;
                   ret1 = 0;
               }
           }
           else //单版
           {
               if (cabjpgwidth > pwidth)
               {
                   pcdir = dir + pcfilename + ".jpg";
                   string sonpath2 = path2 + pcfilename + ".jpg";
                   wa.SmallPic2015(realAllPath, sonpath2, pwidth, 0,Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                   ret1 = 1;
               }
               else
               {
                   pcdir = pdf2jpg;
                   ret1 = 0;
               }
           }
           //生成pdf图片
           int ret2 = 1;
           if (isjpg == 1)
           {
               // Widths above 1900, or 3200 for a double page, get a pdf-named copy at that width.
               int pdfshop = 1900;
               if (ismany == 1)
               {
                   pdfshop = 3200;
               }
               if (cabjpgwidth > pdfshop)
               {
                   pdfdir = dir + pdfname + ".jpg";
                   string sonpath2 = path2 + pdfname + ".jpg";
                   wa.SmallPic2015(realAllPath, sonpath2, pdfshop, 0,Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                   ret2 = 1;
               }
               else
               {
                   pdfdir = pdf2jpg;
                   ret2 = 0;
               }
           }
           //手机版生成
           int ret3 = 1;
           // Mobile copies are made only when the Ismobile setting is 1, at twice Mwidth for a
           // double page.
           if (Mvcbll.E_settingbll.Sitesetting.Ismobile == 1)
           {
               int mobilewidth = mwidth;
               if (ismany == 1)
               {
                   mobilewidth = mwidth*2;
               }
               if (cabjpgwidth > mobilewidth)
               {  
                   mobiledir = dir + mobilefilename + ".jpg";
                   string mobilepath2 = path2 + mobilefilename + ".jpg";
                   wa.SmallPic2015(realAllPath, mobilepath2, mobilewidth, 0,Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                   ret3 =1;
               }
               else
               {
                   mobiledir = pdf2jpg;
                   ret3 = 0;
               }
           }

           // ret2 and ret3 start at 1, so skipped steps do not block the delete; the source is
           // kept whenever any returned path still points to it.
           if (ret3 == 1  && ret1 == 1  && ret2 == 1 && File.Exists(realAllPath))
           {
               File.Delete(realAllPath);

           }
       }

       /// <summary>
       /// Returns the page count from ConvertPDF2Image and, through out parameters, the page list
       /// and the web folder the images went into.
       /// </summary>
       public int PdftoJpg(string webpathpdf, int ispdf,int isjpg,int qiid, out System.Collections.Generic.List<Pagename> pages, out string dir)
        {
            Random rm = new Random();
            string saveT = Fun.Savedata;
            // dir grows in step with path, one as a web-relative path and one as a physical path,
            // so both name the same Savedata/year/month folder.
            dir = saveT + "/";
            string path = Server.MapPath(Fun.Webdirectory + dir);
            if (!Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string part = "";
            //创建年目录
            part = DateTime.Now.Year.ToString();
            dir = dir + part + "/";
            path = path + part + "/";
            if (!Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            //创建月目录
            part = DateTime.Now.Month.ToString();
            dir = dir + part + "/";
            path = path + part + "/";
            if (!Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string  value = qiid.ToString();

            Map map = new Map();

            string path2 = Server.MapPath(webpathpdf);

            string f2 = "";

            // The base name is the date as yyyyMMdd with the issue id appended; for qiid 12 that
            // is eight digits followed by 12. The colon and space replacements find nothing in
            // this format.
            f2 = DateTime.Now.ToString("yyyy-MM-dd",
                                           System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-",
                                                                                                          "").Replace(
                                                                                                              ":",
                                                                                                              "").Replace
                                                                                                              (" ",
                                                                                                               "") + value;

            //标准文件参数
            PdfChange m1 = new PdfChange();

            int pcwidth =Mvcbll.E_settingbll.Sitesetting.Pwidth;
            int pcheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
            int mwidth = Mvcbll.E_settingbll.Sitesetting.Mwidth; 
            int ismobile = Mvcbll.E_settingbll.Sitesetting.Ismobile; 
            int qualitynum = Mvcbll.E_settingbll.Sitesetting.Qualitynum; 

            // Image sizes, the mobile flag and the quality all come from the site settings; the
            // converter writes into path and fills pages.
            int num = m1.ConvertPDF2Image(path2, path, f2, ispdf, isjpg, 0, 0, null, pcwidth, pcheight, mwidth, ismobile, qualitynum, 3.0, 1, out pages);

            m1 = null;
            return num;
        }
    }
}
