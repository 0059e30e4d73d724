/*
 * An admin page for one submission row in e_article. On first load, action=del with a nonzero id
 * deletes the row and ends the response. Otherwise Showdata fills the form and marks the row as
 * read. The id and attachment path are kept in hidden fields, so Edit_Click can write the edited
 * values back with isread 1 and then alert and return to the stored referrer.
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
	///		Tougaoedit 的摘要说明。
	/// </summary>
	public class Tougaoedit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal Literal1;
		protected System.Web.UI.WebControls.TextBox title_txt;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.TextBox contact_txt;
		protected System.Web.UI.HtmlControls.HtmlTextArea content_txt;
		protected System.Web.UI.WebControls.Literal fordoc_show;
		protected System.Web.UI.WebControls.Literal fordoc_down;
		protected System.Web.UI.WebControls.TextBox tel_txt;
		protected System.Web.UI.WebControls.TextBox email_txt;
		protected System.Web.UI.WebControls.Literal addtime_txt;
		protected System.Web.UI.WebControls.HiddenField action_txt;
		protected System.Web.UI.WebControls.HiddenField id_txt;
		protected System.Web.UI.WebControls.HiddenField fromrefer;
		protected System.Web.UI.WebControls.HiddenField fordoc_txt;
		protected System.Web.UI.WebControls.Button Add;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

		public int typeid;

		public Admin Master
		{
			get {return (Admin) this.Page.Master;}
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			Webd();
			typeid=E_settingbll.Sitesetting.E_type;
			if (!Page.IsPostBack)
			{
				// The Add postback only goes ahead when the client-side checkform returns true.
				this.Add.Attributes.Add("onclick","return checkform();");
				string fromrefer = "Tougaomanage.aspx";
				if (Request.UrlReferrer != null)
				{
					fromrefer = Request.UrlReferrer.ToString();
				}
				this.fromrefer.Value = fromrefer;

				string action = "";
				if (Request.QueryString["action"]!=null)
				{
					action=Request.QueryString["action"].ToString();
				}
				int id=0;
				if (Request.QueryString["id"]!=null)
				{
					// Int32.Parse throws on a non-numeric id, and with no id the value stays 0, so
					// a delete is never run.
					id=Int32.Parse(Request.QueryString["id"].ToString());
				}
				if (action == "del" && id != 0)
				{
					Mvc_adminjbbll.Verifi("haodel","Tougaomanage.aspx");

					E_articlebll ebll=new E_articlebll();
					ebll.Del(id);
					Response.Write ("<script>alert('投稿删除成功！');this.location.href='Tougaomanage.aspx';</script>");
					// Ending here keeps the edit form from rendering after the delete script.
					Response.End();
				}
				else
				{
					Literal1.Text = "投稿修改";
					Showdata(id);
				}
			}
		}

		#region 数据绑定 Showdata()
		protected void Showdata(int id) 
		{
			string sqlStr = "select id,title,[content],fordoc,contact,tel,email,isread,addtime from e_article where id=" + id;
			System.Data.SqlClient.SqlDataReader dr = DB.DataReader(sqlStr, null);

			//e_article表有数据
			if (dr.Read())
			{
				// id_txt is only set when a row matched, so Edit_Click can only target a row that
				// was actually shown.
				this.id_txt.Value = id.ToString();
				title_txt.Text = dr["title"].ToString();
				contact_txt.Text=dr["contact"].ToString();
				bool isread = false;
				if(dr["isread"]!=DBNull.Value)
				{
					isread=Convert.ToBoolean(dr["isread"]);
				}
				content_txt.Value = dr["content"].ToString();
				string doc=dr["fordoc"].ToString();
				this.fordoc_txt.Value=doc;
				// The attachment path is HTML-encoded for display, and the download link joins it
				// to the web directory and attribute-encodes the result.
				this.fordoc_show.Text=System.Web.HttpUtility.HtmlEncode(doc);
				string fileurl=Fun.Webdirectory+doc;
				this.fordoc_down.Text="<a href=\""+System.Web.HttpUtility.HtmlAttributeEncode(fileurl)+"\" target=\"_blank\">下载</a>";
				tel_txt.Text = dr["tel"].ToString();
				email_txt.Text = dr["email"].ToString();
				addtime_txt.Text = dr["addtime"].ToString();
			}
			dr.Close();
			dr.Dispose();

			// This runs on every first view, even when no row matched, in which case zero rows
			// change.
			sqlStr = " update e_article  set isread=1  where id=" + id;
			DB.ExecuteNonQuery(sqlStr,null);
		}
		#endregion

		#region 处理方法 修改投稿信息
		protected void Edit_Click(object sender, System.EventArgs e) 
		{
			Mvc_adminjbbll.Verifi("haoedit",null);
			int id=Fun.Toint(this.id_txt.Value);
			string title=title_txt.Text;
			string content=content_txt.Value;
			string tel=tel_txt.Text;
			string email=email_txt.Text;
			string contact=contact_txt.Text;
			string fordoc=this.fordoc_txt.Value;
			// Saving an edit always leaves the submission marked as read.
			int isread=1;

			E_articlebll Earticlebll=new E_articlebll();
			Earticlebll.Update(title, content, fordoc, contact, tel, email,isread, id);

			string fromrefer = "";
			fromrefer = this.fromrefer.Value;
			if (fromrefer == "")
			{
				fromrefer = "Tougaomanage.aspx";
			}
			// The referrer is JavaScript-string-encoded because it is placed inside a quoted
			// script string.
			Response.Write ("<script>alert('投稿修改成功！');this.location.href='"+System.Web.HttpUtility.JavaScriptStringEncode(fromrefer)+"';</script>");
		}
		#endregion

		protected string Webd()
		{
			return Fun.Webdirectory;
		}
	}
}
