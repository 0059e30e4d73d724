/*
 * An admin page for composing a mail. On first load it stores where to return to and fills the
 * sender fields from the current admin's row in e_smtp; if there is no row, it redirects to the
 * setup page and ends the response. The click handlers all call Savetoserver with a mode: 0 stores
 * the message, 1 sends it, and 2 stores and sends it. The SMTP address, password and server pass
 * from Showdata to Savetoserver through hidden fields, so sending relies on a page that Showdata
 * rendered. Each action ends with a script alert and a jump back to the stored referrer.
 */
namespace Obvavo.admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Mvcmode;
	using Mvccom;
	using FeiShareLibrary;
	using Mvcbll;

	/// <summary>
	///		Dingyueemail 的摘要说明。
	/// </summary>
	public class Dingyueemail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal Literal1;
		protected System.Web.UI.WebControls.TextBox toemail_txt;
		protected System.Web.UI.WebControls.TextBox title_txt;
		protected System.Web.UI.WebControls.TextBox fromemail_txt;
		protected System.Web.UI.WebControls.TextBox fromchen_txt;
		protected tinyMCE bodystr_txt;
		protected Obvavo.admin.controls.Upallfiles addfile_txt;
		protected System.Web.UI.WebControls.HiddenField action_txt;
		protected System.Web.UI.WebControls.HiddenField id_txt;
		protected System.Web.UI.WebControls.HiddenField fromrefer;
		protected System.Web.UI.WebControls.HiddenField smtpemail_txt;
		protected System.Web.UI.WebControls.HiddenField smtppass_txt;
		protected System.Web.UI.WebControls.HiddenField smtpserver_txt;
		protected System.Web.UI.WebControls.Button Save;
		protected System.Web.UI.WebControls.Button SaveandSend;
		protected System.Web.UI.WebControls.Button Sendto;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

		/// <summary>
		/// Filled on every request from the site settings' E_type value.
		/// </summary>
		public int typeid;

		public Admin Master
		{
			get { return (Admin) this.Page.Master; }
		}

		#region 页面加载处理
		/// <summary>
		/// The editor and upload settings are applied on postbacks too, because Page_Load runs
		/// before the button handlers that read addfile_txt.Map.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			string webd=Webd();
			typeid=E_settingbll.Sitesetting.E_type;

			bodystr_txt.Width = Unit.Percentage(99);
			bodystr_txt.Heightpx = "320";
			addfile_txt.Webd = webd;
			addfile_txt.Upid = "htmlfile";
			addfile_txt.Extname="txt";
			if (!Page.IsPostBack)
			{
				string fromrefer = "Dingyueemailmanage.aspx";
				// Without a Referer header the return target stays the mail management page.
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
				Literal1.Text = "写邮件";
				Showdata();
			}
		}
		#endregion

		#region 数据绑定 Showdata()
		protected void Showdata() 
		{
			// The admin id comes from the session, so the lookup returns the SMTP settings of
			// whoever is logged in.
			int adminid = Fun.Toint(Session["Id"].ToString());
			string sqlStr = "select id,adminid,smtpchen,smtpemail,smtpserver,smtppass from e_smtp where adminid= "+adminid;
			System.Data.SqlClient.SqlDataReader dr = DB.DataReader(sqlStr, null);
			bool flag=true;
			try
			{
				// Only the first matching row is used.
				if (dr.Read())
				{
					fromemail_txt.Text = dr["smtpemail"].ToString();
					fromchen_txt.Text = dr["smtpchen"].ToString();
					smtpemail_txt.Value = dr["smtpemail"].ToString();
					smtppass_txt.Value = dr["smtppass"].ToString();
					smtpserver_txt.Value = dr["smtpserver"].ToString();
				}
				else
				{
					Response.Write("<script>alert('对不起，请先配置好发送邮件服务器信息!');window.location.href='Dingyuesetup.aspx';</script>");
					flag=false;
				}
			}
			finally
			{
				// The reader is closed in finally before Response.End, which stops the request and
				// would skip any later cleanup.
				dr.Close();
				dr.Dispose();
			}
			if (flag==false)
			{
				Response.End();
			}
		}
		#endregion

		#region 保存邮件
		protected void Save_Click(object sender, System.EventArgs e) 
		{
			Mvc_adminjbbll.Verifi("haoadd",null);
	
			Savetoserver(0);
		}
		#endregion

		#region 发送邮件
		protected void Send_Click(object sender, System.EventArgs e) 
		{
			Savetoserver(1);
		}
		#endregion

		#region 保存并发送
		protected void Edit_Click(object sender, System.EventArgs e) 
		{
			Mvc_adminjbbll.Verifi("haoadd",null);
	
			Savetoserver(2);
		}
		#endregion

		#region 保存发送处理
		private void Savetoserver(int type) 
		{
			int adminid=Fun.Toint(Session["Id"].ToString());
			string smtpemail = smtpemail_txt.Value;
			string smtppass = smtppass_txt.Value;
			string smtpserver = smtpserver_txt.Value;

			E_smtp em = new E_smtp();
			em.Smtpemail=smtpemail;
			em.Smtppass=smtppass;
			em.Smtpserver=smtpserver;
			// The port is fixed at 587 whatever the stored settings hold.
			em.Smtpport = 587;

			string fromchen=fromchen_txt.Text;
			string fromemail=fromemail_txt.Text;
			string passwd="";
			string toemail=toemail_txt.Text;
			string titlestr=title_txt.Text;
			string bodystr=bodystr_txt.Text;
			string txtname=addfile_txt.Map;
			// These values come from the raw form post rather than from server controls, so the
			// form must always contain bodycode_txt and htmltype_txt.
			string fromcode=Request.Form["bodycode_txt"].ToString();
			int emailformat = Fun.Toint(Request.Form["htmltype_txt"].ToString());
			int explain =0 ;
			int temptype = 0;
			// When istxt is absent, temptype stays 0 and the editor body is used. Values outside
			// the UInt16 range make Convert throw.
			if (Request.Form["istxt"]!=null)
			{
				temptype = Convert.ToUInt16(Request.Form["istxt"].ToString());
			}

			Email em1 = new Email();

			string msg="";
			string webD=Webd();
			string txtpath="";
			txtpath=Server.MapPath(webD+txtname);
			// In mode 1 the body is read from the uploaded text file, and msg stays empty if no
			// file was uploaded. Otherwise the editor text is passed through Bodyprocess with the
			// chosen format.
			if (temptype == 1)
			{

				msg="";
				if (txtname != "")
				{
					//发送模板内容
					msg   =   em1.Bodyfromtxt(txtpath);
				}

			}
			else 
			{
				msg = em1.Bodyprocess(bodystr,emailformat);
			}
			string msg1="";

			E_bodybll Ebodybll = new E_bodybll();
			// Insert stores the raw editor text and file name, not the processed msg. Only the
			// send-only case deletes the uploaded file after sending, and case 2 stores explain as
			// 1 instead of 0. Any other mode shows an alert with an empty message.
			switch(type)
			{
				case 0://save
					msg1="邮件保存成功!";
					Ebodybll.Insert(adminid,fromemail,fromchen,toemail,passwd,titlestr,bodystr,txtname,fromcode,emailformat,explain,temptype);
					break;
				case 1:
					msg1="邮件发送成功!";
					EmailAsync ema = new EmailAsync();
					ema.SendMailSmtp(titlestr, msg, fromchen, fromemail, toemail, "", fromcode,em);
					if(txtname!="" && System.IO.File.Exists(txtpath))
					{
						System.IO.File.Delete(txtpath);
					}
					break;
				case 2:
					explain = 1;
					msg1="邮件保存并发送成功!";
					Ebodybll.Insert(adminid,fromemail,fromchen,toemail,passwd,titlestr,bodystr,txtname,fromcode,emailformat,explain,temptype);
					EmailAsync ema1 = new EmailAsync();
					ema1.SendMailSmtp(titlestr, msg, fromchen, fromemail, toemail, "", fromcode,em);
					break;
			}
			string fromrefer = "";
			fromrefer = this.fromrefer.Value;
			// An empty hidden field sends the browser back to this page.
			if (fromrefer == "")
			{
				fromrefer = "Dingyueemail.aspx";
			}
			// The referrer is JavaScript-string-encoded before it goes inside the quoted script
			// literal.
			Response.Write ("<script>alert('"+msg1+"');this.location.href='"+System.Web.HttpUtility.JavaScriptStringEncode(fromrefer)+"';</script>");
		}
		#endregion

		protected string Webd()
		{
			return Fun.Webdirectory;
		}
	}
}
