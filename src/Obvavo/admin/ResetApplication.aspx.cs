/*
 * Restarts the application from an admin page: a browser confirm dialog guards the button, and the
 * click handler calls Mvccom.ResetApp.ResetApplication, then alerts and redirects to Default.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Obvavo.admin
{
    public class ResetApplication : System.Web.UI.Page
    {
        protected Button Button1;
        protected Button Button2;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Returning the confirm result cancels the postback when the admin declines.
            Button1.Attributes.Add("onclick", "return confirm('确定重启?')");
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            Mvccom.ResetApp ra = new Mvccom.ResetApp();
            ra.ResetApplication();
            Response.Write("<script>alert('重启成功！');this.location.href='Default.aspx';</script>");
            Response.End();
        }
    }
}
