/*
 * Admin page that renders the category tree of one journal issue as nested list items. Menushow
 * queries the children of a parent id, writes one li per row into the shared builder, and recurses
 * into each child before moving to the next sibling, so the output is in depth-first order.
 * Page_Load starts at parent 0, level 1, and copies the builder into the menuli literal.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Mvcmode;
using FeiShareLibrary;
using Mvcbll;


namespace Obvavo.admin
{
	public class Qiclassmanage : System.Web.UI.Page
	{
		protected Literal menuli;
		protected HiddenField qiid_txt;

		public Admin Master
		{
			get { return (Admin)this.Page.Master; }
		}
		/// <summary>
		/// Row counter shared across all recursive calls, so background striping alternates over
		/// the whole flattened list.
		/// </summary>
		public int i = 0;
		/// <summary>
		/// 期刊目录参数
		/// </summary>
		public string qiname = "";
		public int qiid;
        public StringBuilder htmlBuilder = new StringBuilder();
		protected void Page_Load(object sender, EventArgs e)
		{
			if (Request.QueryString["qi"] != null)
			{
				// Without qi the issue id stays 0.
				qiid = int.Parse(Request.QueryString["qi"].ToString());
			}
			this.qiid_txt.Value = qiid.ToString();
			qiname = Mvcbll.E_eachqibll.Eachissuedate(qiid);
			
			if (!IsPostBack)
			{
				Menushow(0, 1, qiid);
				this.menuli.Text = htmlBuilder.ToString();
				htmlBuilder = null;
			}
		}
		protected void Menushow(int parent, int level, int qiid)
		{
			//Query database for the menu  

			string sql = "select id,classname,classdes,parentid,depth,parentpath,sortid from e_qiclass where parentid= " + parent + " and qiid=" + qiid + "  order by sortid ";
			DataTable dt = DB.ExecuteReader(sql, null);
			try
			{
				if (dt != null && dt.Rows.Count > 0)
				{
					// The indent grows 60px per level: level 1 gives 60px, level 3 gives 180px.
					int lnum = level * 60;
					string bgstr = "";
					int nowid = 0;
					foreach (DataRow row in dt.Rows)
					{
						i = i + 1;
						nowid = int.Parse(row.ItemArray[0].ToString());
						// Odd counts get the menubg class: rows 1, 3 and 5 are shaded, and rows 2
						// and 4 are plain.
						if (i % 2 == 0 && i >= 2)
						{
							bgstr = "";
						}
						else
						{
							bgstr = " class=\"menubg\" ";
						}

						htmlBuilder.Append("<li style=\"padding-left:");
						htmlBuilder.Append(lnum);
						htmlBuilder.Append("px\" ");
						htmlBuilder.Append(bgstr);
						htmlBuilder.Append(" > __|");
						htmlBuilder.Append(level);
						htmlBuilder.Append("| <a href=\"Qiclassadd.aspx?action=edit&amp;parentid=");
						htmlBuilder.Append(parent);
						htmlBuilder.Append("&amp;id=");
						htmlBuilder.Append(nowid);
						htmlBuilder.Append("&amp;qi=");
						htmlBuilder.Append(qiid);
						htmlBuilder.Append("\" >");
						htmlBuilder.Append(row.ItemArray[1].ToString());
						htmlBuilder.Append(" [");
						htmlBuilder.Append(nowid);
						htmlBuilder.Append("]</a> （<a href=\"Qiclassadd.aspx?action=del&amp;id=");
						htmlBuilder.Append(nowid);
						htmlBuilder.Append("&amp;qi=");
						htmlBuilder.Append(qiid);
						htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此分类吗?');\">删除</span></a>）");
						htmlBuilder.Append("</li>");
						// Recursing here places each child's items directly after its parent's li.
						Menushow(nowid, level + 1, qiid);
					}
				}
			}
			finally
			{
				if (dt != null)
				{
					dt.Dispose();
				}
			}

			
		}
	}
}
