/*
 * Admin-only endpoint that looks up the invoice model for an order id and writes it as indented
 * JSON.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mvcbll;
using FeiShareLibrary;
using Mvcmode;
using Newtonsoft.Json;

namespace Obvavo.admin.jquery
{
	public class Showfapiao : System.Web.UI.Page
	{
		protected HtmlForm form1;

		protected void Page_Load(object sender, EventArgs e)
		{
			Mvcbll.Checklogin check = new Checklogin();
			check.Admincheck();
			Response.Cache.SetOmitVaryStar(true);
			int oid = 0;
			// A missing or empty orderid leaves the lookup id at 0.
			if ((Request["orderid"] != null) && (Request["orderid"].ToString() != ""))
			{
				oid = Fun.Toint(Request["orderid"].ToString());
			}
			E_fapiao fmodel = E_fapiaobll.GetmodelOrder(oid);
			Response.ContentEncoding = Encoding.GetEncoding(Fun.Webcode);
			JsonSerializerSettings setting = new JsonSerializerSettings();
			// Null and default-valued properties are left out, and dates are written in the
			// yyyy-MM-dd HH:mm:ss format.
			setting.NullValueHandling = NullValueHandling.Ignore;
			setting.DefaultValueHandling = DefaultValueHandling.Ignore;
			setting.DateFormatHandling = DateFormatHandling.IsoDateFormat;
			setting.DateFormatString = "yyyy-MM-dd HH:mm:ss";
			string json = JsonConvert.SerializeObject(fmodel, Formatting.Indented, setting);
			Response.Write(json);
			Response.End();
		}
	}
}
