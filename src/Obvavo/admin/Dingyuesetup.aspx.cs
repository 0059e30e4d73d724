/*
 * Lets the logged-in admin view and save the outgoing mail settings kept for that admin in the
 * e_smtp table. On the first GET, Page_Load stores where to return to in a hidden field and calls
 * Showdata, which fills the text boxes and id_txt from the admin's row. On submit, Edit_Click
 * first sends a test mail built from the entered values. It saves them only if that mail succeeds,
 * and either way the page is reloaded through a script alert. Session["Id"] must be set before
 * either method runs, since both call ToString on it.
 */
namespace Obvavo.admin
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Mvcbll;
	using FeiShareLibrary;

	/// <summary>
	///		Dingyuesetup 的摘要说明。
	/// </summary>
	public class Dingyuesetup : System.Web.UI.Page
	{
		/// <summary>
		/// Set on every request from the site setting, postbacks included, because it sits outside
		/// the IsPostBack check.
		/// </summary>
		public int typeid;

		protected System.Web.UI.WebControls.Literal Literal1;
		protected System.Web.UI.WebControls.TextBox smtpemail_txt;
		protected System.Web.UI.WebControls.TextBox smtpchen_txt;
		protected System.Web.UI.WebControls.TextBox smtppass_txt;
		protected System.Web.UI.WebControls.TextBox smtpserver_txt;
		protected System.Web.UI.WebControls.HiddenField action_txt;
		protected System.Web.UI.WebControls.HiddenField id_txt;
		protected System.Web.UI.WebControls.HiddenField fromrefer;
		protected System.Web.UI.WebControls.Button Add;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

		public Admin Master
		{
			get { return (Admin) this.Page.Master; }
		}

		#region 页面加载处理
		protected void Page_Load(object sender, System.EventArgs e)
		{
			Webd();
			typeid=E_settingbll.Sitesetting.E_type;
			if (!Page.IsPostBack)
			{
				// The button posts back only when the client-side checkform() returns true.
				this.Add.Attributes.Add("onclick","return checkform();");
				string fromrefer = "Dingyuemanage.aspx";
				if (Request.UrlReferrer != null)
				{
					// A known referrer replaces the default of Dingyuemanage.aspx.
					fromrefer = Request.UrlReferrer.ToString();
				}
				this.fromrefer.Value = fromrefer;

				string action = "";
				if (Request.QueryString["action"]!=null)
				{
					action=Request.QueryString["action"].ToString();
				}
				Literal1.Text = "发送邮箱服务器设置";
				Showdata();
			}
		}
		#endregion

		#region 数据绑定 Showdata()
		/// <summary>
		/// When the admin has no e_smtp row, the boxes stay as rendered and id_txt stays empty, so
		/// Edit_Click's later Update call gets Fun.Toint of an empty value.
		/// </summary>
		protected void Showdata() 
		{
			int adminid = Fun.Toint(Session["Id"].ToString());
			Mvc_adminjbbll.Verifi("haosee","Dingyuemanage.aspx");
			string sqlStr = "select id,adminid,smtpchen,smtpemail,smtpserver,smtppass from e_smtp where adminid= "+adminid;
			System.Data.SqlClient.SqlDataReader dr = DB.DataReader(sqlStr, null);

			//e_smtp表有数据
			if (dr.Read())
			{
				this.id_txt.Value = dr["id"].ToString();
				smtpchen_txt.Text = dr["smtpchen"].ToString();
				smtpemail_txt.Text = dr["smtpemail"].ToString();
				smtppass_txt.Text = dr["smtppass"].ToString();
				smtpserver_txt.Text = dr["smtpserver"].ToString();
			}
			dr.Close();
			dr.Dispose();
		}
		#endregion

		#region 邮件发送参数设置
		protected void Edit_Click(object sender, System.EventArgs e) 
		{
			Mvc_adminjbbll.Verifi("haoedit",null);

			E_smtpbll Esmtpbll=new E_smtpbll();

			string smtpchen = smtpchen_txt.Text;
			string smtpemail = smtpemail_txt.Text;
			string smtppass = smtppass_txt.Text;
			string smtpserver = smtpserver_txt.Text;
			//设置发送对象
			Mvcmode.E_smtp em = new Mvcmode.E_smtp();
			em.Smtpemail=smtpemail;
			em.Smtppass=smtppass;
			em.Smtpserver=smtpserver;
			// The port is fixed at 587, whatever server the admin enters.
			em.Smtpport = 587;
			int issystemsmtp =0;
			int adminid=Fun.Toint(Session["Id"].ToString());
			Mvccom.EmailAsync ema = new Mvccom.EmailAsync();
			// The test mail goes from and to the same entered address, so a working setup puts it
			// in the admin's own inbox. The subject starts with Data.Bkname.
			ema.SendMailSmtp(Data.Bkname+"后台邮件配置测试", "恭喜您，测试成功！可以用此邮箱给订阅用户发送邮件了。", smtpchen, smtpemail, smtpemail, "", "utf-8", em);
			// The settings are stored only when the test send reports success, so a failing
			// configuration is never saved.
			if (ema.Flag)
			{
				int result=0;
				result= Esmtpbll.Insert(adminid,issystemsmtp,smtpchen,smtpemail,smtpserver,smtppass);
				// An Insert result of 0 switches to updating the existing row, using the id that
				// Showdata put into the hidden field.
				if (result==0)
				{
					int id=Fun.Toint(this.id_txt.Value);
					result= Esmtpbll.Update(adminid,issystemsmtp,smtpchen,smtpemail,smtpserver,smtppass,id);
				}
				// Both outcomes reload the page with a fresh GET, so Showdata re-reads whatever is
				// now stored.
				Response.Write("<script>alert('一封测试邮件已发到你邮箱，邮箱配置成功!');window.location.href='Dingyuesetup.aspx';</script>");
			}
			else
			{
				Response.Write("<script>alert('对不起,邮箱配置错误，请检查邮箱地址、密码、SMTP服务器是否正确!');window.location.href='Dingyuesetup.aspx';</script>");
			}

		}
		#endregion

		protected string Webd()
		{
			return Fun.Webdirectory;
		}
	}
}
