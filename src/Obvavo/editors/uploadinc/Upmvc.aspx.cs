/*
 * Upload endpoint for editor fields. It checks the session upload flag, stores each posted file
 * through Funs.Upallfile, shrinks jpg images to a width limit, and reports each stored path to the
 * parent window by calling parentcfm followed by the field name. Query options choose the callback
 * suffix (idname), the width limit (w) and the allowed extension (extname).
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvccom;
using Mvcbll;

namespace Obvavo.editors.uploadinc
{
    public class Upmvc : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string upclass = "uphao";
            if (Request.QueryString["idname"] != null)
            {
                // Non-word characters are removed because the name is appended to a JavaScript
                // function name in the reply; without idname the callback is parentcfmuphao.
                upclass = System.Text.RegularExpressions.Regex.Replace(Request.QueryString["idname"], @"\W", "");
            }

            // The default width limit is 1920 px unless w is given.
            int maxwidth = 1920;
            if (Request.QueryString["w"] != null)
            {
                maxwidth = Fun.Toint(Request.QueryString["w"]);
            }
            string extname = "jpg";
            if (Request.QueryString["extname"] != null && Request.QueryString["extname"].ToString() != "")
            {
                extname = Request.QueryString["extname"].ToString();
            }

            // Uploads need Session["updoc"] set to "1"; a missing or different value writes the
            // refusal, and Response.End stops the request.
            if (Session["updoc"] == null)
            {
                Response.Write("no right!");
                Response.End();
            }
            if (Session["updoc"].ToString() != "1")
            {
                Response.Write("no right!");
                Response.End();
            }

            int fileshow = 0;
            if (Request.QueryString["type"] != null)
            {
                fileshow = Fun.Toint(Request.QueryString["type"]);
            }

            for (int i = 0; i < Request.Files.Count; i++)
            {
                System.Web.HttpPostedFile fil = Request.Files[i];

                //上传附件
                switch (upclass)
                {
                    case "up_permit":
                        {
                            string ipaddress = Fun.GetIP() + "add3";
                            break;
                        }
                }

                Funs fu = new Mvccom.Funs();

                string filepath = "";
                string upreturn = "";
                // Passed to Upallfile along with the allowed extension; any error comes back
                // through upreturn.
                int sizenum = 4;
                filepath = fu.Upallfile(fil, this.Page, extname, sizenum, ref upreturn);
                //上传图片成功后，文件路径写入此文件里面
                string imgstr = filepath;

                //上传信息返回出错信息
                if (upreturn != "")
                {
                    // A non-empty upreturn holds the error text from Upallfile and is shown with
                    // Fun.Alertrefer.
                    Fun.Alertrefer(upreturn);
                }
                // An empty path still calls the callback, with an empty string and the jpg tag.
                if (filepath == "")
                {
                    imgstr = "";
                    Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfm" + upclass + "(imgstr,'jpg');</script>");
                }
                else
                {
                    if (extname == "jpg")
                    {
                        //按大小缩小图形                         
                        Map mm = new Map();
                        string uppath = Fun.Webdirectory + filepath;
                        int n = mm.Jpgwidth(uppath);
                        // Width is capped by maxwidth: with w=800 a 1200 px image is reduced to
                        // 800, and with w=0 the cap becomes 0, so resizing is skipped.
                        if (n > maxwidth)
                        {
                            n = maxwidth;
                        }
                        if (n > 0)
                        {
                            uppath = Server.MapPath(uppath);
                            mm.SmallPicWidth(uppath, n, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                        }
                    }
                    // The second callback argument tags the file type; any extension outside jpg,
                    // pdf, flv, rar and doc is reported as jpg.
                    switch (extname)
                    {
                        case "jpg":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfm" + upclass + "(imgstr,'jpg');</script>");
                            break;
                        case "pdf":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfm" + upclass + "(imgstr,'pdf');</script>");
                            break;
                        case "flv":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfm" + upclass + "(imgstr,'flv');</script>");
                            break;
                        case "rar":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfm" + upclass + "(imgstr,'rar');</script>");
                            break;
                        case "doc":
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfm" + upclass + "(imgstr,'doc');</script>");
                            break;
                        default:
                            Response.Write("<script type=\"text/javascript\">var imgstr='" + imgstr + "';window.parent.parentcfm" + upclass + "(imgstr,'jpg');</script>");
                            break;
                    }

                }

            }
            // Ends the response once every file has been answered.
            Response.End();

        }

    }
}
