/*
 * Admin-only page that, on every load, adds five nullable profile columns to mvc_userreg with one
 * ALTER TABLE statement.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Obvavo.admin
{
    public class Update_55 : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            // The text columns use the Chinese_PRC_CI_AS collation. SQL Server rejects a second
            // run because the columns already exist.
            string sql = "alter table [dbo].[mvc_userreg] ADD [birthday] [datetime] NULL , [sex] [tinyint] NULL ,[hangye] [tinyint] NULL , [zhiwu] [nvarchar](50) COLLATE Chinese_PRC_CI_AS NULL ,[xueli] [nvarchar](50) COLLATE Chinese_PRC_CI_AS NULL ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
        }
    }
}
