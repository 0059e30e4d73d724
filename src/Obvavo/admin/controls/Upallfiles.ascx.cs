/*
 * Holds one file or image path for an upload widget and keeps the server-side value and the client
 * display in step. On load, a supplied Map is copied into the text input, and a startup script is
 * registered that calls the widget's own showmap function. Map is then read back from the input,
 * so after a postback it holds whatever the browser submitted. PreRender repeats the display step
 * when Iseditevent is "true".
 */
namespace Obvavo.admin.controls
{
    public class Upallfiles : System.Web.UI.UserControl
    {
        protected System.Web.UI.HtmlControls.HtmlInputText map_txt;

        private string _webd = null;
        public string Webd
        {
            get { return _webd; }
            set { _webd = value; }
        }
        private string _map = null;
        public string Map
        {
            get { return _map; }
            set { _map = value; }
        }

        private string _width = null;
        public string Width
        {
            get { return _width; }
            set { _width = value; }
        }
        private string _upid = null;
        public string Upid
        {
            get { return _upid; }
            // Upid is added to both the script function name and the script key, so several
            // instances on one page each call and register their own function.
            set { _upid = value; }
        }
        private string _tablename = null;
        public string Tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }
        private string _extname = null;
        public string Extname
        {
            get { return _extname; }
            set { _extname = value; }
        }
        private string _iseditevent = null;
        public string Iseditevent
        {
            get { return _iseditevent; }
            set { _iseditevent = value; }
        }
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Map != null && Map != "")
            {
                map_txt.Value = Map;
                // For example, Upid "a" and Map "x.jpg" produce the script "showmapa('x.jpg');"
                // under the key "aupmapscript", registered on the parent's page.
                FeiShareLibrary.Fun.script("showmap" + _upid + "('" + Map + "');", this.Parent.Page, _upid + "upmapscript");
            }
            // Runs even when Map was empty, so a value posted back from the input replaces a null
            // or empty Map.
            _map = map_txt.Value;
        }

        protected void Page_PreRender(object sender, System.EventArgs e)
        {
            // Page_Load runs before postback event handlers, so a Map that a handler sets is only
            // shown if this later step repeats the display, and only when Iseditevent is exactly
            // "true".
            if (_iseditevent == "true" && Map != null && Map != "")
            {
                map_txt.Value = Map;
                FeiShareLibrary.Fun.script("showmap" + _upid + "('" + Map + "');", this.Parent.Page, _upid + "upmapscript");
            }
        }
    }
}
