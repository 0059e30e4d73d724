/*
 * After the admin login check, this page adds a nullable editor column to e_setting and sets it to
 * 'tinymce' on the row with id 1.
 */
namespace Obvavo.admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using FeiShareLibrary;
	using Mvcbll;

	/// <summary>
	///		Update_50 的摘要说明。
	/// </summary>
	public class Update_50 : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		#region 页面加载处理
		protected void Page_Load(object sender, System.EventArgs e)
		{
			Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
			logincheck.Admincheck();
			//为setting表增加editor字段

			string sql="alter table [dbo].[e_setting] ADD [editor] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ";
			DB.ExecuteNonQuery(sql, null);

			// This update must run as its own later statement, because the column has to exist
			// first.
			sql="UPDATE [dbo].[e_setting] SET [editor]='tinymce' where id=1 ";
			DB.ExecuteNonQuery(sql, null);

		}
		#endregion
	}
}
