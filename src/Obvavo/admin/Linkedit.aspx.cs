/*
 * Admin page for editing one friendship link; it also handles deletion through the query string.
 * On first load it remembers the referring page, deletes the link and leaves if action=del comes
 * with an id, and otherwise fills the form from the e_link row. Saving reads the form back,
 * updates the row whose id is kept in a hidden field, and then returns the browser to the
 * remembered page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mvcmode;
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvcbll;

namespace Obvavo.admin
{
	public class Linkedit : System.Web.UI.Page
	{
		protected Literal Literal1;
		protected TextBox linkname_txt;
		protected DropDownList linktype_txt;
		protected Obvavo.admin.controls.Upallfiles linklogo_txt;
		protected TextBox linkurl_txt;
		protected DropDownList linkpage_txt;
		protected HiddenField action_txt;
		protected HiddenField id_txt;
		protected HiddenField fromrefer;
		protected Button Save;
		protected ValidationSummary ValidationSummary1;

		public Admin Master
		{
			get { return (Admin)base.Master; }
		}
		public int typeid;
		protected void Page_Load(object sender, EventArgs e)
		{
			string webd = Webd();
			// The upload control is set up on every request, before the postback check, so it is
			// ready for both display and save.
			this.linklogo_txt.Webd = webd;
			this.linklogo_txt.Upid = "adfile";
			this.linklogo_txt.Extname = "swf";

			typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
			if (!this.IsPostBack)
			{
				//当前页面来源
				string refer = "Linksmanage.aspx";
				// The referrer is captured only on the first load, since on a postback it would
				// point back at this page.
				if (Request.UrlReferrer != null)
				{
					refer = Request.UrlReferrer.ToString();
				}
				this.fromrefer.Value = refer;
				string action = "";
				if (Request.QueryString["action"] != null)
				{
					action = Request.QueryString["action"].ToString();
				}
				int id = 0;
				if (Request.QueryString["id"] != null)
				{
					id = int.Parse(Request.QueryString["id"].ToString());
				}
				if (action == "del" && id != 0)
				{
					// Delete permission is checked before the row is removed; Response.End then
					// stops the rest of the page.
					Mvc_adminjbbll.Verifi("haodel", "Linksmanage.aspx");
					E_linkbll lk = new Mvcbll.E_linkbll();
					lk.Del(id);
					Response.Write("<script>alert('友情链接删除成功！');this.location.href='Linksmanage.aspx';</script>");
					Response.End();
				}
				this.Literal1.Text = "修改友情链接";
				Showdata(id);
			}
		}
		protected void Showdata(int id)
		{
			string sql = "select linkname,linkurl,linklogo,linktype,linkpage,hits,addtime from e_link where id= " + id + "";
			SqlDataReader da = DB.DataReader(sql, null);
			
			if (da.Read())
			{
				this.id_txt.Value = id.ToString();
				this.linkname_txt.Text = da["linkname"].ToString();
				this.linkurl_txt.Text = da["linkurl"].ToString();
				string type = da["linktype"].ToString();
				// Setting SelectedValue can throw when the stored value is not among the list
				// items; the catch falls back to no selection.
				try
				{
					this.linktype_txt.SelectedValue = type;
				}
				catch
				{
					this.linktype_txt.SelectedValue = null;
				}
				string pageposition = da["linkpage"].ToString();
				try
				{
					this.linkpage_txt.SelectedValue = pageposition;
				}
				catch
				{
					this.linkpage_txt.SelectedValue = null;
				}
				string logostr = da["linklogo"].ToString();
				this.linklogo_txt.Map = logostr;
			}
			da.Close();
			da.Dispose();
		}
		protected void Save_Click(object sender, EventArgs e)
		{
			Mvcbll.Mvc_adminjbbll.Verifi("haoadd", null);
			//设置内容  
			Savetoserver(2);
		}
		private void Savetoserver(int type)
		{
			// The id comes from the hidden field that Showdata filled on the first load, so this
			// always updates an existing row.
			int id = Fun.Toint(this.id_txt.Value);
			string linkname = linkname_txt.Text;
			string linkurl = linkurl_txt.Text;

			string linklogo = linklogo_txt.Map;
			int linktype = Fun.Toint(linktype_txt.SelectedValue);
			int linkpage = Fun.Toint(linkpage_txt.SelectedValue);

			string v_addsucceed = "";
			Mvcbll.E_linkbll ada = new Mvcbll.E_linkbll();
			v_addsucceed = "友情链接保存成功!";
			ada.Update(linkname, linkurl, linklogo, linktype, linkpage, id);

			string url = "";
			url = this.fromrefer.Value;
			if (url == "")
			{
				url = "Linksmanage.aspx";
			}
			// The URL is JavaScript-escaped because it is placed inside a quoted script string.
			Response.Write("<script>alert('" + v_addsucceed + "');this.location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>");
		}
		protected string Webd()
		{
			return Fun.Webdirectory;
		}
	}
}
