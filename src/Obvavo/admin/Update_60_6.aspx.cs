/*
 * Admin-only page whose load adds a nullable varchar(80) doccode column with Chinese_PRC_CI_AS
 * collation to mvc_info.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Obvavo.admin
{
    public partial class Update_60_6 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            string sqlx = "  ";
            // The first assignment is overwritten here; on a second run SQL Server rejects the
            // duplicate column.
            sqlx = "alter table [dbo].[mvc_info] ADD [doccode] [varchar] (80) COLLATE Chinese_PRC_CI_AS NULL ";
           FeiShareLibrary.DB.ExecuteNonQuery(sqlx, null);

           

         
        }
    }
}
