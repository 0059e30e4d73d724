/*
 * Runs a schema upgrade after an admin login check. It adds pretitle and nexttitle to mvc_info and
 * m_style to e_setting, then fills them with default values.
 */
using FeiShareLibrary;
using Mvcbll;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


namespace Obvavo.admin
{
    public partial class Update_57_2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            string qurysql = "alter table [dbo].[mvc_info] ADD [pretitle] [nvarchar] (160) COLLATE Chinese_PRC_CI_AS NULL,[nexttitle] [nvarchar] (160) COLLATE Chinese_PRC_CI_AS NULL ";
            DB.ExecuteNonQuery(qurysql);

            // Each UPDATE needs the ALTER before it to have added its column, so the pairs must
            // stay in this order.
            qurysql = "UPDATE [dbo].[mvc_info] SET [pretitle]='',[nexttitle]='' ";
            DB.ExecuteNonQuery(qurysql);


            qurysql = "alter table [dbo].[e_setting] ADD [m_style] [varchar] (20) COLLATE Chinese_PRC_CI_AS NULL ";
            DB.ExecuteNonQuery(qurysql);

            qurysql = "UPDATE [dbo].[e_setting] SET [m_style]='mobile' where id=1 ";
            DB.ExecuteNonQuery(qurysql);


        }
    }
}
