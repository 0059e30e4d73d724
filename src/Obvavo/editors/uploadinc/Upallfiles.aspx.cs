/*
 * Saves each posted file through Mvccom.Funs.Upallfile and answers the uploading parent window
 * with script callbacks. The extname query value picks both the type code passed to Upallfile and
 * which callback is written. The w, upid and tablename query values and the ishtml5 form value
 * control resizing, the callback name, a database insert and the script wrapping. Each file in
 * Request.Files is handled in turn, so several files give several callbacks in one response, and
 * no files give an empty response.
 */
namespace Obvavo.editors.uploadinc
{
    public class Upallfiles : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            System.Web.HttpPostedFile file;

            // Without an extname query value the upload is treated as jpg, so it is resized and
            // reported with type 'jpg'.
            string extname = "jpg";
            if (Request.QueryString["extname"] != null && Request.QueryString["extname"].ToString() != "")
            {
                extname = Request.QueryString["extname"].ToString();
            }


            string imgstr = "";//缩略图
            // This is the upper bound in pixels for jpg widths, and a w query value replaces it.
            int imgwidth = 1920;

            string upid = "";//父窗体赋值标识
            string tablename = "";

            // With the default 1, the pdf and failure replies are written as bare script text,
            // with no script tags and no editor hiding. Only an explicit 0 wraps them in tags.
            int ishtml5 = 1;//是否支持h5标签
            if (Request.Form["ishtml5"] != null)//是否支持h5标签
            {
                ishtml5 = FeiShareLibrary.Fun.Toint(Request.Form["ishtml5"].ToString());
            }

            if (Request.QueryString["w"] != null && Request.QueryString["w"].ToString() != "")
            {
                imgwidth = FeiShareLibrary.Fun.Toint(Request.QueryString["w"].ToString());
            }

            if (Request.QueryString["upid"] != null && Request.QueryString["upid"].ToString() != "")
            {
                // Every non-word character is stripped because upid is appended to the
                // parentcfmmap function name. For example, a-1 becomes a1 and the call is
                // parentcfmmapa1.
                upid = System.Text.RegularExpressions.Regex.Replace(Request.QueryString["upid"].ToString(), @"\W", "");
            }
            if (Request.QueryString["tablename"] != null && Request.QueryString["tablename"].ToString() != "")
            {
                tablename = Request.QueryString["tablename"].ToString();
            }
            for (int i_up = 0; i_up < Request.Files.Count; i_up++)
            {
                file = Request.Files[i_up];
                Mvccom.Funs Mvccom_Funs = new Mvccom.Funs();
                FeiShareLibrary.Map Fn_map = new FeiShareLibrary.Map();
                string upnames = "";
                string errortip = "";
                string fullimg;
                // The fourth argument of Upallfile is 3 for jpg and for every extension without
                // its own case (flv, rar, doc and others), 5 for exe, 6 for txt and 7 for pdf. The
                // pdf case skips the Alertrefer call and hands errortip back to the page in its
                // callback instead.
                switch (extname)
                {
                    case "jpg":
                        upnames = Mvccom_Funs.Upallfile(file, Page, extname, 3, ref errortip);
                        if (errortip != "")
                        {
                            FeiShareLibrary.Fun.Alertrefer(errortip);
                        }
                        break;

                    case "exe":
                        upnames = Mvccom_Funs.Upallfile(file, Page, extname, 5, ref errortip);
                        if (errortip != "")
                        {
                            FeiShareLibrary.Fun.Alertrefer(errortip);
                        }
                        break;

                    case "txt":
                        upnames = Mvccom_Funs.Upallfile(file, Page, extname, 6, ref errortip);
                        if (errortip != "")
                        {
                            FeiShareLibrary.Fun.Alertrefer(errortip);
                        }
                        break;

                    case "pdf":
                        upnames = Mvccom_Funs.Upallfile(file, Page, extname, 7, ref errortip);
                        break;
                    default:
                        upnames = Mvccom_Funs.Upallfile(file, Page, extname,3, ref errortip);
                        if (errortip != "")
                        {
                            FeiShareLibrary.Fun.Alertrefer(errortip);
                        }
                        break;
                }
                // An empty file name from Upallfile marks a failed upload. In that case the reply
                // always goes to parentqipdf with an empty imgstr and the error text, whatever the
                // extension.
                if (upnames == "")
                {

                    //上传失败
                    if (ishtml5 == 0)
                    {
                        Response.Write("<script  type=\"text/javascript\">");
                    }
                    Response.Write("var imgstr='" + upnames + "';var msg='" + errortip + "';");
                    Response.Write("window.parent.parentqipdf(imgstr,msg);");//处理
                    if (ishtml5 == 0)
                    {
                        Response.Write("try{window.parent.document.getElementById('zoomtueditor').style.display='none';window.parent.document.getElementById('wrapeditor').style.display='none';}");
                        Response.Write("catch (Error){\t}");
                    }

                    if (ishtml5 == 0)
                    {
                        Response.Write("</script>");
                    }
                }
                else
                {

                    // Jpgwidth reads the site path built here, and Server.MapPath turns it into a
                    // disk path only for SmallPicWidth.
                    fullimg = FeiShareLibrary.Fun.Webdirectory + upnames;
                    imgstr = upnames;
                    if (extname == "jpg")
                    {
                        // Only jpg uploads are resized. A 2400-pixel image with the default limit
                        // is scaled to 1920, while an 800-pixel image keeps 800, and a width of 0
                        // or less skips resizing.
                        int nowimgwidth = Fn_map.Jpgwidth(fullimg);
                        if (nowimgwidth > imgwidth)
                        {
                            nowimgwidth = imgwidth;
                        }
                        if (nowimgwidth > 0)
                        {
                            fullimg = Server.MapPath(fullimg);

                            Fn_map.SmallPicWidth(fullimg, nowimgwidth, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                        }
                    }

                    switch (tablename)
                    {
                        case "mvc_info":
                            //多图模块
                            Mvcbll.Mvc_infopicbll.Insert(0, upnames, 0);
                            Mvcbll.Mvc_infopicbll.Topid();

                            break;


                    }



                    // Apart from pdf, each reply calls parentcfmmap plus upid with the image path
                    // and a type word. Extensions without a case report 'jpg'.
                    switch (extname)
                    {
                        case "jpg":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfmmap" + upid + "(imgstr,'jpg');</script>");//处理
                            break;
                        // A successful pdf goes through parentqipdf just like a failure, passing
                        // whatever errortip Upallfile returned.
                        case "pdf":
                            if (ishtml5 == 0)
                            {
                                Response.Write("<script  type=\"text/javascript\">");
                            }
                            Response.Write("var imgstr='" + imgstr + "';var msg='" + errortip + "';");
                            Response.Write("window.parent.parentqipdf(imgstr,msg);");//处理
                            if (ishtml5 == 0)
                            {
                                Response.Write("try{window.parent.document.getElementById('zoomtueditor').style.display='none';window.parent.document.getElementById('wrapeditor').style.display='none';}");
                                Response.Write("catch (Error){\t}");
                            }

                            if (ishtml5 == 0)
                            {
                                Response.Write("</script>");
                            }

                            break;
                        case "flv":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfmmap" + upid + "(imgstr,'flv');</script>");//处理

                            break;
                        case "rar":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfmmap" + upid + "(imgstr,'rar');</script>");//处理

                            break;
                        case "exe":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfmmap" + upid + "(imgstr,'exe');</script>");//处理

                            break;
                        case "doc":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfmmap" + upid + "(imgstr,'doc');</script>");//处理

                            break;
                        case "txt":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfmmap" + upid + "(imgstr,'txt');</script>");//处理

                            break;
                        default:
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfmmap" + upid + "(imgstr,'jpg');</script>");//处理

                            break;

                    }
                }



            }
            // Ends the response after all files so that no page markup follows the script replies.
            Response.End();
        }
    }
}
