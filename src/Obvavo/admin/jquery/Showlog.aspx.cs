/*
 * After Admincheck, looks up one Mvc_log record by logid and writes it as indented JSON through
 * Newtonsoft.Json, then ends the response. logid may arrive in either the query string or the
 * form, because the Request indexer searches both.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text;
using System.Data.SqlClient;
using Mvcbll;
using Mvcmode;
using FeiShareLibrary;
using Newtonsoft.Json;

namespace Obvavo.admin.jquery
{
    public partial class Showlog : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin checkbll = new Checklogin();
            checkbll.Admincheck();
            Response.Cache.SetOmitVaryStar(true);
            int logid = 0;
            // A missing or empty logid leaves 0, which is then passed to Getmodel.
            if (Request["logid"] != null && Request["logid"].ToString() != "")
            {
                logid = FeiShareLibrary.Fun.Toint(Request["logid"].ToString());
            }
            Mvc_log logmodel = Mvc_logbll.Getmodel(logid);
            Response.ContentEncoding = Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            JsonSerializerSettings jsSettings = new JsonSerializerSettings();
            // Null and default-valued properties are omitted entirely, so clients must treat a
            // missing field as null, zero or false.
            jsSettings.NullValueHandling = NullValueHandling.Ignore;
            jsSettings.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsSettings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            // When DateFormatString is set, Json.NET writes dates with it instead of the
            // DateFormatHandling style, so dates come out as yyyy-MM-dd HH:mm:ss text.
            jsSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            string str = JsonConvert.SerializeObject(logmodel, Formatting.Indented, jsSettings);
            Response.Write(str);
            Response.End();
        }
    }
}
