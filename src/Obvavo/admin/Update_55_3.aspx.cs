/*
 * Admin-only page whose load adds a nullable tinyint status column to e_order.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Obvavo.admin
{
    public partial class Update_55_3 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            // Each load reissues the ALTER; SQL Server rejects adding a column name that already
            // exists.
            string sqlx = "alter table [dbo].[e_order] ADD [status] [tinyint]  null ";
             FeiShareLibrary.DB.ExecuteNonQuery(sqlx, null);
          
        }
    }
}
