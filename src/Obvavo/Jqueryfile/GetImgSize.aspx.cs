/*
 * Returns an image's pixel size as the plain text "width,height". The image is named by a virtual
 * path passed in the "picfile" field, and its size is read by loading the file with
 * System.Drawing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using FeiShareLibrary;

namespace Obvavo.Jqueryfile
{
    public partial class GetImgSize : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            string picurl = "";
            if (Request.QueryString["picfile"] != null)
            {
                picurl = Fun.rep(Request.QueryString["picfile"].ToString());
            }
            // A form value, when present, replaces the query-string value.
            if (Request.Form["picfile"] != null)
            {
                picurl = Fun.rep(Request.Form["picfile"].ToString());
            }

            // Response.End stops the request here, so an empty path never reaches MapPath.
            if (picurl == "")
            {
                Response.Write("找不到路径!");
                Response.End();

            }

            string outtxt = "";
            string path = Server.MapPath(picurl);
            System.Drawing.Image myimg = System.Drawing.Image.FromFile(path);

            int picwidth = myimg.Width;
            int picheight = myimg.Height;
            // The image is disposed right after its size is read, which releases the file; for
            // example, a 640×480 picture yields "640,480".
            myimg.Dispose();

            outtxt = picwidth + "," + picheight;

            Response.Write(outtxt);
            Response.End();
        }
    }
}
