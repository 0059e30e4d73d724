/*
 * User control for a small picture path. A value set by the host page is copied into the input and
 * shown through a registered script, and the extension defaults to jpg.
 */
using System;
using System.Web;
using System.Web.Security;
using FeiShareLibrary;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obvavo.admin.controls
{
	public class Upsmall : System.Web.UI.UserControl 
	{
		protected HtmlInputText picsmall_txt;

		#region usercontrol values
		private string _webd;
		public string Webd
		{
			get { return _webd; }
			set { _webd = value; }
		}
		private string _picsmall;
		public string Picsmall
		{
			get { return _picsmall; }
			set { _picsmall = value; }
		}
		private string _extname;
		public string Extname
		{
			get { return _extname; }
			set { _extname = value; }
		}		
		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			if ((Picsmall != null) && (Picsmall != ""))
			{
				picsmall_txt.Value = Picsmall;
                Fun.script("showsmall('" + Picsmall + "');", this.Parent.Page, "upsmallscript");
			}
			if (Extname == null || Extname == "")
			{
				Extname = "jpg";
			}
			// Reads the input back so Picsmall holds the value posted by the browser.
			_picsmall = picsmall_txt.Value;
		}
	
	}
}
