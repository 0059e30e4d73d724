/*
 * Runs a one-off schema change on the settings table after an admin login check. It renames column
 * run_type to mwidth, retypes it as a nullable int, then sets it to 1078 on every row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Mvcbll;
using Mvcmode; 
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Update_60 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            string sql;
            sql = " exec sp_rename 'dbo.e_setting.run_type','mwidth','column' ";
            DB.ExecuteNonQuery(sql, null);

            // sp_rename keeps the old column's type, so this ALTER is what makes mwidth an int.
            sql = " alter table [dbo].[e_setting] alter column  mwidth [int]  NULL ";
            DB.ExecuteNonQuery(sql, null);

            sql = "UPDATE [dbo].[e_setting] SET [mwidth]= 1078 ";
            DB.ExecuteNonQuery(sql, null);

        }
    }

}
