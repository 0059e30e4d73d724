/*
 * Admin maintenance page that rewrites the stored content of every mvc_info article into the
 * current page-break form. After the login check it flushes a progress message and reads all rows.
 * For each row it applies ArticlePage.RepReplace, then the image-paragraph regex, and writes the
 * result back through Update.
 */
namespace Obvavo.admin
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using FeiShareLibrary;
	using Mvcbll;
	using System.Text.RegularExpressions;

	/// <summary>
	///		Update_Page 的摘要说明。
	/// </summary>
	public class Update_Page : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		#region 页面加载处理
		protected void Page_Load(object sender, System.EventArgs e)
		{
			Checklogin cl = new Checklogin();
			cl.Admincheck();

			// The flush sends the progress text to the browser before the long pass over all
			// articles starts.
			Response.Write("正在更新……");
			Response.Flush();

			string sql = "select id,[content] from  mvc_info ";
			System.Data.SqlClient.SqlDataReader dr;
			dr = DB.DataReader(sql, null);
			string content="";
			Mvccom.ArticlePage Aupage=new Mvccom.ArticlePage();
			
			int id=0;
			while (dr.Read())
			{
				id=(Fun.Toint(dr["id"].ToString()));
				content=dr["content"].ToString();
				content=Aupage.RepReplace(content);

				#region 替换有上下标签的content书页分隔符
				// Matches a whole <p>…</p> that holds an img whose src is the editor's trans.gif
				// under Fun.Webdirectory. It replaces that paragraph with one holding only
				// Aupage.PageBreak. The ([^/]*?) part allows no slash between the <p> tag and the
				// img.
				Regex myRegex1 = new Regex("<p([^<>]*?)>([^/]*?)<img ([^<>]*?)src=\""+Fun.Webdirectory+"editors/tiny_mce3.4/themes/advanced/img/trans.gif\"([^<>]*?) />((?!</p>).)*</p>" , RegexOptions.Compiled | RegexOptions.IgnoreCase);
				content =myRegex1.Replace(content,"<p>"+Aupage.PageBreak+"</p>");
				#endregion

				Update(content, id);
			}
			dr.Close();
			dr.Dispose();

			Response.Write("文章内容更新完成!<br>本次更新使文章分页性能提升！");
		}

		/// <summary>
		/// Returns what DB.ExecuteNonQuery reports for the single-row update. The content is sent
		/// as NText, so long articles are not limited by a declared size.
		/// </summary>
		protected int Update(string content, int id)
		{
			int flag;

			string sqlstr="update [mvc_info]  set  [content]=@content where id=@id ";
			System.Data.SqlClient.SqlParameter[] parms = new System.Data.SqlClient.SqlParameter[]
				{
					new System.Data.SqlClient.SqlParameter("@content",System.Data.SqlDbType.NText),
					new System.Data.SqlClient.SqlParameter("@id",System.Data.SqlDbType.Int,4)
				};
			parms[0].Value = content;
			parms[1].Value = id;
			flag = DB.ExecuteNonQuery(sqlstr,parms);
			return flag;
		}
		#endregion
	}
}
