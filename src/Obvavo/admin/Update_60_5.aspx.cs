/*
 * Admin-only page that adds a nullable int column, scoreall, to e_ping each time it loads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Obvavo.admin
{
    public class Update_60_5 : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            string sql = "  ";
            // Replaces the placeholder string before the single statement runs.
            sql = @"alter table [dbo].[e_ping] ADD [scoreall] [int] NULL";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
        }
    }
}
