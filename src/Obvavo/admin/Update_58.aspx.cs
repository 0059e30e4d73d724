/*
 * Applies a one-time schema change after an admin login check: it adds a nullable sortid column to
 * mvc_info, sets it to 0 on every row, and renames the isarea column of e_setting to issort,
 * running the three statements in that order.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Obvavo.admin {
    public class Update_58 : System.Web.UI.Page {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e) {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            string sql = "alter table [dbo].[mvc_info] ADD [sortid] [int]  NULL "; FeiShareLibrary.DB.ExecuteNonQuery(sql);
            sql = "UPDATE [dbo].[mvc_info] SET [sortid] =0  "; FeiShareLibrary.DB.ExecuteNonQuery(sql);
            sql = "exec sp_rename 'dbo.e_setting.isarea','issort','column'  "; FeiShareLibrary.DB.ExecuteNonQuery(sql);


        }
    }
}
