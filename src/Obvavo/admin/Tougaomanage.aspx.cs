namespace Obvavo.admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Mvccom;
	using FeiShareLibrary;
	using Mvcbll;

	/// <summary>
	///		Tougaomanage 的摘要说明。
	/// </summary>
	public class Tougaomanage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Search1;
		protected System.Web.UI.WebControls.Repeater Repeater1;
		protected System.Web.UI.WebControls.Literal noms;
		protected System.Web.UI.WebControls.Literal Message;
		protected System.Web.UI.WebControls.TextBox gopage;
		protected System.Web.UI.WebControls.Button Submithao;

		public int typeid;

		public string keyword = "";

		public Admin Master
		{
			get { return (Admin) this.Page.Master; }
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			typeid=E_settingbll.Sitesetting.E_type;
			if (!Page.IsPostBack)
			{
				Submithao.Attributes.Add("onclick","return val_num(" + gopage.ClientID.ToString() + ")");
				DataToSource(0);
			}
		}

		private void DataToSource(int inp)
		{
			int pgint=1,Shu=0;
			if (Request.QueryString["pg"]!=null)
			{
				// Int16.Parse limits pg to -32768..32767 and throws on any other value.
				pgint=Int16.Parse(Request.QueryString["pg"].ToString());
			}
			// A positive inp overrides the page from the query string. Page_Load passes 0, search
			// passes 1, and the jump box passes the typed page.
			if (inp>0)
			{
				pgint=inp;
			}
			if (Request.QueryString["tl"]!=null)
			{
				// tl carries a total that was already computed, which skips the count query. It
				// has to match the current filter.
				Shu=Int32.Parse(Request.QueryString["tl"].ToString());
			}
			
			string tables = " e_article ";
			string columns = "id,title,[content],fordoc,contact,tel,email,isread,addtime";
			string key = "id";//关键字段，一般为主键

			int page_size = 18;
			string strWhere  = "  1=1 ";
			string qstr = "";
			if(Request.QueryString["q"]!=null)
			{
				qstr=Request.QueryString["q"].Trim().ToString();
			}
			if (qstr!="")
			{
				keyword=qstr;
				keyword=Fun.Urldecode(keyword);
			}
			// A posted search key takes precedence over the q query value.
			if(Request.Form["key"]!=null && Request.Form["key"].ToString()!="")
			{
				keyword=Fun.haorep(Request.Form["key"].ToString());
			}
			
			if(keyword!=null && keyword!="")
			{			
				// Single quotes are doubled so the keyword stays inside the N'...' literal.
				strWhere+=" and title like  N'%"+ keyword.Replace("'","''")+"%' ";
			}
			

			System.Data.SqlClient.SqlDataReader dr = DB.mfpagedr(tables, columns, key,page_size,pgint, 1, strWhere, "id");
			try
			{
				Repeater1.DataSource = dr;
				Repeater1.DataBind();
			}
			catch
			{
				// If binding fails, the list shows a single "no records" row instead.
				noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
			}
			dr.Close();
			dr.Dispose();

			int CountI = 0; 
			if(Shu!=0)
			{
				CountI =Int32.Parse(Shu.ToString());
			}
			else
			{
				string sqlStr="";
				sqlStr = "select count(" + key + ") from " + tables + " where " + strWhere;
				CountI = DB.ExecuteScalar(sqlStr, null);
			}
			// This is the page count rounded up: 37 records at 18 per page gives 2 + 1 = 3 pages.
			int Js = (Math.Abs((CountI / page_size) * -1)) + (CountI % page_size == 0 ? 0 : 1);

			string urlst="";
			if(keyword!="")
			{
				string  encode=Fun.Webcode;
				// The keyword is URL-encoded in the site encoding so that paging links repeat the
				// same search.
				urlst+="&amp;q="+ System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(encode)) +"";
			}
			if(urlst!="")
			{
				// Removes the leading "&amp;" (5 characters), so the first parameter has no
				// separator.
				urlst = urlst.Substring(5,urlst.Length-5);
			}
			Showpage showpage1 = new Showpage();
			Message.Text = showpage1.morepages("Tougaomanage.aspx",Js,CountI,pgint,page_size,urlst); 
		}

		#region 只输入整数处理
		protected void Submithao_Click(object sender, System.EventArgs e)
		{
			Submithao.Attributes.Add("onclick","return val_num(" + gopage.ClientID.ToString() + ")");
			string TmpStr = "";
			TmpStr=gopage.Text.ToString();
			if (TmpStr.Length>0) 
			{
				int pagenum = Fun.Toint(TmpStr);
				DataToSource(pagenum);
			}
			else
			{
				Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
			}
		}
		#endregion

		#region 文章标题截取
		protected string leftmore(string str, int len)
		{
			return Fun.leftmore(str, len);
		}
		#endregion

		#region 处理是否已阅读的状态显示
		protected string State(object isread)
		{
			string str = "";
			bool statebool = false;
			// Only null counts as unread here; any other value goes through Convert.ToBoolean.
			if (isread == null)
			{
				statebool = false;
			}
			else
			{
				statebool = Convert.ToBoolean(isread);
			}
			if (statebool)
			{
				str = "<span style=\"color:green\">已阅</span>";
			}
			else
			{
				str = "<span style=\"color:red\">未阅</span>";
			}
			return str;
		}
		#endregion

		#region 搜索
		protected void Search1_Click(object sender, System.EventArgs e)
		{
			Submithao.Attributes.Add("onclick","return val_num(" + gopage.ClientID.ToString() + ")");
			DataToSource(1);
		}
		#endregion
	}
}
