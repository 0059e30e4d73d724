/*
 * Reads the save path, input name and picture type from the query string, passes each through a
 * filter from Fun, and exposes them with the upload root as public fields for the page markup.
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
using Mvcbll;

namespace Obvavo.editors
{
	public class UphtmlDoc : System.Web.UI.Page
	{
		public string Imgroot = "";
		public string SaveFile = "";
		public string Inputname = "";
		public string Pictype = "";
		protected void Page_Load(object sender, EventArgs e)
		{

            // The upload root is the web directory joined with the configured data folder.
            Imgroot = Fun.Webdirectory + Fun.Savedata;


			if (Request.QueryString["save"] != null)
			{
				SaveFile = Fun.Urldecode(Fun.rep(Request.QueryString["save"].ToString()));
			}

			if (Request.QueryString["input"] != null)
			{
				Inputname = Fun.haorep(Request.QueryString["input"].ToString());				
			}
            if (Request.QueryString["pictype"] != null)
            {
                Pictype = Fun.userrep(Request.QueryString["pictype"].ToString());
            }
			
		

		}
	}
}
