using System;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public partial class Update_56 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();

            //为所有的数据库加入套用版，免去手动操作;

            string sql = @"

alter table [dbo].[mvc_userreg]   alter column  [packageid] [varchar] (120) COLLATE Chinese_PRC_CI_AS NULL;
alter table [dbo].[mvc_userreg]   alter column [starttime] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL;
alter table [dbo].[mvc_userreg]   alter column [endtime] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL;

";

            DB.ExecuteNonQuery(sql, null);


        }
    }
}
