/*
 * Single-picture field whose value lives in the picurl_txt input. A host page sets Picurl before
 * this control's Load, as Corpadd does in its own Page_Load; the value is then copied into the
 * input and a showsmall call is passed to Fun.script.
 */
using System;
using Mvccom;
using System.Web;
namespace Obvavo.admin.controls
{
    public partial class Uponenopostpic : System.Web.UI.UserControl
    {

        private string _webd;
        private string _picurl;
        private string _width;
        private string _ispdf;

        public string Webd
        {
            get { return _webd; }
            set { _webd = value; }
        }
        public string Picurl
        {
            get { return _picurl; }
            set { _picurl = value; }
        }
        public string Width
        {
            get { return _width; }
            set { _width = value; }
        }
        public string Ispdf
        {
            get { return _ispdf; }
            set { _ispdf = value; }
        }
        public bool IsISAPI
        {
            get { return Mvccom.Bigfile.IsISAPI; }
            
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
            if (Picurl != null && Picurl != "")
            {
                picurl_txt.Value = Picurl;
                FeiShareLibrary.Fun.script("showsmall('" + Picurl + "');", this.Parent.Page, "uponescript");
            }
            // Reading the input back makes Picurl return the posted value, so host event handlers
            // such as Add_Click, which run after Load, see the user's choice.
            _picurl = picurl_txt.Value; 
        }
    }
}
