/*
 * Handles image uploads from the editor. Each posted file is saved through Funs.Upfile and its
 * width is read. When the width is positive, a Mvc_corppic row is inserted, the image is resized
 * to at most 800 pixels wide, and JavaScript is written that passes the web path and the new
 * picture id to window.parent.parentcfm.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using System.Data.SqlClient;
namespace Obvavo.editors.uploadinc
{
    public partial class CorpUp : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
            System.Web.HttpPostedFile file;

            string savedir = "";
            string imgsave = "";
            string imgsave2 = "";
            int picid = 0;

            int ishtml = 1;//编辑器是否为html编辑器
            if (Request.Form["ishtml5"] != null)
            {
                // An ishtml5 value of 0 wraps each output in a script tag; a missing field keeps
                // the default of 1, and any non-zero value writes bare JavaScript.
                ishtml = Fun.Toint(Request.Form["ishtml5"].ToString());
            }

            for (int i = 0; i < Request.Files.Count; i++)
            {
                file = Request.Files[i];

                Mvccom.Funs bl = new Mvccom.Funs();
                Map ft = new Map();
                savedir = bl.Upfile(file, this.Page, 0);
                imgsave = Fun.Webdirectory + savedir;
                imgsave2 = imgsave;

                // The width is read from the saved file's web path and capped at 800, so 1200
                // becomes 800 and 600 stays 600; SmallPicWidth then rewrites the file at that
                // width.
                int firstwidth = ft.Jpgwidth(imgsave);
                if (firstwidth > 800)
                {
                    firstwidth = 800;
                }
               
                // A width of 0 skips the insert and writes nothing for that file.
                if (firstwidth > 0)
                {
                    Mvcbll.Mvc_corppic c = new Mvcbll.Mvc_corppic();
                    c.Insert(0,savedir,0);
                    // picid is read with Topid right after the insert and is then used in the
                    // script sent to the parent window.
                    picid = c.Topid();

                    imgsave = Server.MapPath(imgsave);
                    ft.SmallPicWidth(imgsave, firstwidth, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    if (ishtml==0)
                    {
                        Response.Write("<script  type=\"text/javascript\">");
                    }
                    // Each file writes its own call, so several uploaded files call parentcfm
                    // several times in one response.
                    Response.Write("var imgstr='" + imgsave2 + "';var picid=" + picid + ";window.parent.parentcfm(imgstr,picid);");
                    if (ishtml == 0)
                    {
                        Response.Write("</script>");
                    }
                   
                }
            }
            // The response ends only after every file has been handled.
            Response.End();

        }
    }
}
