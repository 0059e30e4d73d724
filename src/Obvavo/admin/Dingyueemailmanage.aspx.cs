/*
 * Admin page that lists the email bodies owned by the logged-in admin, 18 per page, with an
 * optional title search. DataToSource does the work for the first load, the search button and the
 * page-jump button: it picks the page, builds the WHERE clause, binds a paged reader to the
 * repeater and renders the pager links. The State, ValidState and SendState helpers turn bound
 * flag values into coloured labels for the repeater template.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Mvcbll;

namespace Obvavo.admin
{
	public class Dingyueemailmanage : System.Web.UI.Page
	{
		protected Button Search1;
		protected Repeater Repeater1;
		protected Literal noms;
		protected Literal Message;
		protected TextBox gopage;
		protected Button Submithao;

		public Admin Master
		{
			get { return (Admin)base.Master; }
		}
		public string keyword = "";
		public int typeid;
		protected void Page_Load(object sender, EventArgs e)
		{
			typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
			if (!IsPostBack)
			{
				// Wires the client-side number check on the jump box so it runs before the page
				// jump posts back.
				this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
				DataToSource(0);
			}

		}
		private void DataToSource(int inp)
		{
			int page = 1;
			int totalnum = 0;
			if (Request.QueryString["pg"] != null)
			{
				page = short.Parse(Request.QueryString["pg"].ToString());
			}
			// An explicit page from a button handler overrides the pg query value; 0 keeps it.
			if (inp > 0)
			{
				page = inp;
			}
			// A total passed in tl is reused, and the count query below is skipped.
			if (Request.QueryString["tl"] != null)
			{
				totalnum = int.Parse(Request.QueryString["tl"].ToString());
			}
			int adminid = Fun.Toint(Session["Id"].ToString());

			string tablename = " e_body ";
			string tablefile = "id,fromemail,fromchen,toemail,title,bodystr,addfile,bodycode,htmltype,issend,istxt,addtime";
			string tableid = "id";
			int pagesize = 18;

			// Rows are always limited to the admin id stored in the session.
			string pagewhere = "  adminid=" + adminid + "";

			string keystr = "";
			if (Request.QueryString["q"] != null)
			{
				keystr = Request.QueryString["q"].Trim().ToString();
			}
			if (keystr != "")
			{
				keyword = Fun.Urldecode(keystr);
			}
			if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
			{
				// A posted search key takes precedence over the q query value.
				keyword = Fun.haorep(Request.Form["key"].ToString());
			}
			if (keyword != null && keyword != "")
			{
				// Single quotes are doubled so the keyword stays inside the N'...' literal.
				pagewhere = pagewhere + " and title like  N'%" + keyword.Replace("'", "''") + "%' ";
			}
			SqlDataReader dr = DB.mfpagedr(tablename, tablefile, tableid, pagesize, page, 1, pagewhere, "id");

			try
			{
				this.Repeater1.DataSource = dr;
				this.Repeater1.DataBind();
			}
			catch
			{
				// If binding fails, the repeater gets no rows and this placeholder row is shown
				// instead.
				this.noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
			}
			dr.Close();
			dr.Dispose();
			int pagecount = 0;
			int total = 0;
			if (totalnum != 0)
			{
				total = int.Parse(totalnum.ToString());
			}
			else
			{
				String mysql = "";
				mysql = "select count(" + tableid + ") from " + tablename + " where " + pagewhere + "";
				total = DB.ExecuteScalar(mysql, null);
			}
			// Integer division, then round up: with total 40 and pagesize 18, 40/18 = 2 and the
			// remainder 4 adds one page, giving 3.
			pagecount = Math.Abs(total / pagesize * (-1)) + ((total % pagesize == 0) ? 0 : 1);
			string para = "";
            if (keyword != "")
            {
                para = para + "&amp;q=" + System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(Fun.Webcode));
            }
			if (para != "")
			{
				// Drops the leading "&amp;" (5 characters) so the pager gets the q=... part on its
				// own.
				para = para.Substring(5, para.Length - 5);
			}
			Showpage cls = new Showpage();
			this.Message.Text = cls.morepages("Dingyueemailmanage.aspx", pagecount, total, page, pagesize, para);
		}
		protected void Submithao_Click(object sender, EventArgs e)
		{
			this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
			String str = "";
			str = gopage.Text.ToString();
			if (str.Length > 0)
			{
				int page = Fun.Toint(str);
				DataToSource(page);
			}
			else
			{
				Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
			}
		}
		
		protected string leftmore(String str, int len)
		{
			return Fun.leftmore(str, len);
		}
		/// <summary>
		/// A null flag counts as false, so missing values show the red label; the two helpers below
		/// follow the same rule.
		/// </summary>
		protected string State(object isding)
		{
			string state = "";
			bool str;
			if (isding == null)
			{
				str = false;
			}
			else
			{
				str = System.Convert.ToBoolean(isding);
			}
			if (str == true)
			{
				state = "<span style=\"color:green\">正常</span>";
			}
			else
			{
				state = "<span style=\"color:red\">取消</span>";
			}
			return state;
		}
		protected string ValidState(object isvalid)
		{
			string state = "";
			bool str;
			if (isvalid == null)
			{
				str = false;
			}
			else
			{
				str = System.Convert.ToBoolean(isvalid);
			}
			if (str == true)
			{
				state = "<span style=\"color:green\">有效</span>";
			}
			else
			{
				state = "<span style=\"color:red\">无效</span>";
			}
			return state;
		}
		protected string SendState(object issend)
		{
			string state = "";
			bool str;
			if (issend == null)
			{
				str = false;
			}
			else
			{
				str = System.Convert.ToBoolean(issend);
			}
			if (str == true)
			{
				state = "<span style=\"color:green\">发送</span>";
			}
			else
			{
				state = "<span style=\"color:red\">未发送</span>";
			}
			return state;
		}
		protected void Search1_Click(object sender, EventArgs e)
		{
			this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
			// A new search always starts at page 1.
			DataToSource(1);
		}
	}
}
