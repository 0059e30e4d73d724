/*
 * Carries picture ids between the page and a hidden field, and asks the browser to show them for
 * editing when ids are supplied.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcbll;
using FeiShareLibrary;


namespace Obvavo.admin.controls
{
    public partial class Upcon : System.Web.UI.UserControl
    {
        private string _webd;
        private string _picids;            
        public string Webd
        {
            get { return _webd; }
            set { _webd = value; }
        }
        public string Picids
        {
            get { return _picids; }
            set { _picids = value; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Picids != null && Picids != "")
            {
                this.picid_txt.Value = Picids;
                Fun.script("showeditpic('" + Picids + "');",Parent.Page, "upconscript");  
            }
            // Reading back from the hidden field makes Picids hold the posted value when the
            // parent supplied none, including any change made on the browser side.
            this._picids = this.picid_txt.Value;
        }
    }
}
