/*
 * Admin-only page that, on each load, runs five statements in sequence to create e_fapiao, mvc_log
 * and e_card, adding clustered primary keys on id to the first two.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Obvavo.admin
{
    public class Update_60_3 : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            // Each ALTER TABLE must run after its CREATE TABLE, because it names the table that
            // the previous statement makes.
            string sql = @" 
CREATE TABLE [dbo].[e_fapiao] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[userid] [int] NULL ,
	[orderid] [int] NULL ,
	[companyname] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[shuihao] [varchar] (32) COLLATE Chinese_PRC_CI_AS NULL ,
[contact] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[address] [nvarchar] (120) COLLATE Chinese_PRC_CI_AS NULL ,
	[mobile] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
[remark] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ,
	[addtime] [datetime] NULL 
) ON [PRIMARY] 
 ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
            // WITH NOCHECK skips checking existing rows, and the freshly created table has none.
            sql = @"
 ALTER TABLE [dbo].[e_fapiao] WITH NOCHECK ADD 
	CONSTRAINT [PK_e_fapiao] PRIMARY KEY  CLUSTERED 
	(
		[id]
	)  ON [PRIMARY] 
 ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
            sql = @"
CREATE TABLE [dbo].[mvc_log] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[logtype] [tinyint] NULL ,
	[logjb] [tinyint] NULL ,
	[username] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[cururl] [varchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,
	[fromurl] [varchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,
	[logcon] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	[addtime] [datetime] NULL 
) ON [PRIMARY] 
 ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
            sql = @"
ALTER TABLE [dbo].[mvc_log] WITH NOCHECK ADD 
	CONSTRAINT [PK_mvc_log] PRIMARY KEY  CLUSTERED 
	(
		[id]
	)  ON [PRIMARY] 
";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
            // e_card gets an identity id but no primary-key statement. cardfee holds up to 8
            // digits, 2 of them after the point.
            sql = @"
CREATE TABLE [dbo].[e_card] (
	[id] [int] IDENTITY (1, 1) NOT NULL ,
	[cardnum] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[cardfee] [decimal](8, 2) NULL ,
	[orderid] [int] NULL 
) ON [PRIMARY] 
 ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
        }
    }
}
