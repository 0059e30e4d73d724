/*
 * Holds an image path in the zoompic_txt input. A Map set by the host before Load is written into
 * the input, and a showzoompic call is passed to Fun.script under the key "upzoompicscript".
 */
using System;
using Mvccom;
using System.Web;
namespace Obvavo.admin.controls
{
    public partial class Upzoompic : System.Web.UI.UserControl
    {
        private string _webd;
        private string _map;
        private string _width;

        public string Webd
        {
            get { return _webd; }
            set { _webd = value; }
        }
        public string Map
        {
            get { return _map; }
            set { _map = value; }
        }
        public string Width
        {
            get { return _width; }
            set { _width = value; }
        }
        public string Sessionid
        {
            get
            {
                return HttpContext.Current.Session.SessionID;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Map != null && Map != "")
            {
                zoompic_txt.Value = Map;
                FeiShareLibrary.Fun.script("showzoompic('" + Map + "');", this.Parent.Page, "upzoompicscript");
            }
            
            // Map then returns the input's value, which on a postback is the value the browser
            // posted.
            _map = zoompic_txt.Value; 
        }
    }
}
