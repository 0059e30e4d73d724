/*
 * AJAX endpoint that deletes an image file named by the posted path p, relative to the web
 * directory, after the login and delete-permission checks. It always answers with a success text.
 */
using System;
using FeiShareLibrary;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using Mvcbll;
using Mvccom;

namespace Obvavo.admin.jquery
{
    public partial class Delsmallpic : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测登录
            Checklogin model = new Checklogin();
            model.Admincheck();
            Mvc_adminjbbll.Verifijquery("haodel");
            string p = "";
            if (Request.Form["p"] != null)
            {
                p = Request.Form["p"].ToString();
            }
            // Any path containing the logo path gets the success reply at once, with no file
            // touched.
            if(p.Contains("/images/logo.png"))
            {
                Response.Write("删除成功！");
                Response.End();

            }
           
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);

            if (p != Data.Defautlogo)
            {
                p = Fun.Webdirectory + p;
                p = Server.MapPath(p);
                // A file is deleted only if it exists and its mapped path lies under the Savedata
                // folder followed by a directory separator.
                if (File.Exists(p) && p.StartsWith(Server.MapPath(Fun.Webdirectory + Fun.Savedata) + Path.DirectorySeparatorChar))
                {
                    File.Delete(p);

                }
             
            }
            Response.Write("图片删除成功！");
            Response.End(); 
        }
    }
}
