/*
 * Receives uploaded files, stores each one through Funs.Upfile_admin, shrinks jpg images, and
 * hands each stored path back to the parent window's parentcfm3 function by writing a script.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Mvccom;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.editors.uploadinc
{
    public class Uplit : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The extension defaults to jpg when the query gives none.
            string extname = "jpg";
            if (Request.QueryString["extname"] != null && Request.QueryString["extname"].ToString() != "")
            {
                extname = Request.QueryString["extname"].ToString();
            }

            for (int i = 0; i < Request.Files.Count; i++)
            {
                System.Web.HttpPostedFile fil = Request.Files[i];
                Funs fu = new Mvccom.Funs();
                Map mm = new Map();
                string imgstr1 = "";
                string imgstr = "";
                string uppath = "";
                imgstr1 = fu.Upfile_admin(fil, this.Page, extname, 1);
                //上传图片成功后，文件路径写入此文件里面
                uppath = Fun.Webdirectory + imgstr1;
                imgstr = imgstr1;
                if (extname == "jpg")
                {
                    //按大小缩小图形                     
                    int n = mm.Jpgwidth(uppath);
                    // Width is capped at 1024: a 3000 px image is reduced to 1024, and an 800 px
                    // one is passed on at 800.
                    if (n > 1024)
                    {
                        n = 1024;
                    }
                    // A width of 0 or less skips resizing; the virtual path is mapped to a
                    // physical one only for this call.
                    if (n > 0)
                    {
                        uppath = Server.MapPath(uppath);
                        mm.SmallPicWidth(uppath, n, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    }
                }
                // One script is written per file, so several uploads call the parent once each.
                Response.Write("<script>var imgstr='" + imgstr + "';window.parent.parentcfm3(imgstr);</script>");
            }
            Response.End();
        }
    }
}
