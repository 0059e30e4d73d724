/*
 * Runs a one-off schema update when the page is visited. After the admin check, it adds nullable
 * pagename, newstitle and issuedate columns to e_ping, then sets all three to empty strings on
 * every existing row.
 */
using Mvccom;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Mvcbll;
using Mvcmode;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Update_55_2 : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            // SQL Server rejects adding a column that already exists, so this ALTER only succeeds
            // against a table that lacks these columns.
            string sql = "alter table [dbo].[e_ping] ADD [pagename] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL,[newstitle] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,[issuedate] [varchar] (30) COLLATE Chinese_PRC_CI_AS NULL ";
            DB.ExecuteNonQuery(sql);

            string sql2 = "UPDATE [dbo].[e_ping] SET [pagename]='',[newstitle]='',[issuedate]='' ";
            DB.ExecuteNonQuery(sql2);
        }
    }
}
