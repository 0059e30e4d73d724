/*
 * Applies a one-time schema change after Checklogin.Admincheck. It creates the mvc_userweixin
 * table with a clustered primary key on id and an index on userid, adds zonger and payway columns
 * to e_order, and backfills them. The statements run in sequence on every load of the page, and
 * each depends on the earlier ones: the table must exist before its key and index, and the columns
 * before the UPDATE. A second run would meet an existing table and columns.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Update_60_2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            string strSql = " CREATE TABLE [dbo].[mvc_userweixin] ("
            + "\t[id] [int] IDENTITY (1, 1) NOT NULL ,"
            + "\t[userid] [int] NULL ,"
            + "\t[openid] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,"
            + "\t[nickname][nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,"
            + "\t[sex] [tinyint] NULL ,"
            + "\t[city] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,"
            + "\t[province] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,"
            + "\t[country] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,"
            + "\t[headimgurl] [varchar] (200) COLLATE Chinese_PRC_CI_AS NULL ,"
            + "\t[privilege] [varchar] (300) COLLATE Chinese_PRC_CI_AS NULL ,"
            + "\t[unionid] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]   ";
            FeiShareLibrary.DB.ExecuteNonQuery(strSql, null);
             strSql = " ALTER TABLE [dbo].[mvc_userweixin] WITH NOCHECK ADD "
	+"\tCONSTRAINT [PK_mvc_userweixin] PRIMARY KEY  CLUSTERED "
	+"\t("
	+"\t\t[id]"
	+"\t)  ON [PRIMARY]  ";
             FeiShareLibrary.DB.ExecuteNonQuery(strSql, null);
strSql = "CREATE  INDEX [mvc_userweixin_userid] ON [dbo].[mvc_userweixin]([userid]) ON [PRIMARY] ";
 FeiShareLibrary.DB.ExecuteNonQuery(strSql, null);
             strSql = "alter table [dbo].[e_order] ADD [zonger] [decimal](10,2) NULL ,[payway] [tinyint]  NULL ";
             FeiShareLibrary.DB.ExecuteNonQuery(strSql, null);
             // Every order joined to a package through packageid gets payway 2 and zonger set to
             // that package's pfee. Orders with no matching package keep NULL in both columns.
             strSql = "UPDATE [dbo].[e_order] SET [payway]=2 ,[zonger] =b.pfee from  [dbo].[e_order] as a,[dbo].[e_package] as b where a.packageid=b.id ";
 FeiShareLibrary.DB.ExecuteNonQuery(strSql, null);
        }
    }
}
