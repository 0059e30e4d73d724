/*
 * Receives one or more uploaded files and reports each one back to the parent window of the upload
 * frame. Each file is saved through Funs.Upfile. For pictures (ispdf 0), a non-GIF image is
 * resized with SmallPicWidth to at most the w query value, 2600 by default, at the configured
 * quality, and parentcfm3 is called. For any non-zero ispdf, parentcfm3pdf is called with the
 * saved path instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
 
using Mvcbll;
using Mvcmode;
using Mvccom;
using FeiShareLibrary;
using System.IO;


namespace Obvavo.editors.uploadinc
{
    public partial class Uponepic : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            HttpPostedFile file;
            string path = "";
            string allfiles = "";
            string allfileids = "";
            int nowwidth = 2600;
            int ispdf = 0;

            if ((Request.QueryString["w"] != null) && (Request.QueryString["w"].ToString() != ""))
            {
                nowwidth = Fun.Toint(Request.QueryString["w"].ToString());
            }

            if ((Request.QueryString["ispdf"] != null) && (Request.QueryString["ispdf"].ToString() != ""))
            {
                ispdf = Fun.Toint(Request.QueryString["ispdf"].ToString());
            }


            for (int i = 0; i < Request.Files.Count; i++) //这里可以多选支持一次多个的
            {
                file = Request.Files[i];
                Funs fs = new Funs();
                Map ap = new FeiShareLibrary.Map();
                int picid = 0;
                path = fs.Upfile(file, Page, 2);

                allfileids = path;
                if (ispdf == 0)
                {
                    allfiles = Fun.Webdirectory + path;
                    //自动压图
                    int widths = ap.Jpgwidth(allfiles);
                    // Example: a 3000-wide picture with w 2600 is resized to 2600; a 1200-wide one
                    // goes to SmallPicWidth at its own width of 1200. A width of 0 or less skips
                    // resizing.
                    if (widths > nowwidth) { widths = nowwidth; }
                    if (widths > 0)
                    {
                        // The width is read from the web path, but resizing works on the physical
                        // file path.
                        allfiles = Server.MapPath(allfiles);
                        string extension = Path.GetExtension(file.FileName).ToLower();

                        if (extension != ".gif")
                        {
                            ap.SmallPicWidth(allfiles, widths, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                        }
                    }
                    // The script gets the path relative to the web directory, and a picid that
                    // stays 0.
                    Response.Write("<script>var imgstr='" + allfileids + "';var picid=" + picid + ";window.parent.parentcfm3(imgstr,picid);</script>");
                }
                else
                {
                    Response.Write("<script>var imgstr='" + allfileids + "';var picid=" + picid + ";window.parent.parentcfm3pdf(imgstr,picid);</script>");
                }
            }
            Response.End();

        }
    }

}
