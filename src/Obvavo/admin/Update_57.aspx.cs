/*
 * An admin-only schema step: after the login check, it adds a nullable int column goods to
 * mvc_info, then sets goods to 0 on every row, in that order on each page load.
 */
using FeiShareLibrary;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obvavo.admin
{
    public partial class Update_57 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            string sqlstr = "alter table [dbo].[mvc_info] ADD [goods] [int]  NULL ";
            DB.ExecuteNonQuery(sqlstr, null);

            sqlstr = "UPDATE [dbo].[mvc_info] SET [goods]=0 ";
            DB.ExecuteNonQuery(sqlstr, null);
        }
    }
}
