/*
 * Holds a PDF path for an upload widget, much like the general upload control. On load, a supplied
 * Map is copied into the text input and a showqipdf startup script is registered. Map is then
 * refreshed from the posted input. Sessionid gives the current session ID for a plugin to use.
 */
namespace Obvavo.admin.controls
{
    public class Upqipdf : System.Web.UI.UserControl
    {
        protected System.Web.UI.HtmlControls.HtmlInputText qipdf_txt;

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
        private string _pictype = null;
        public string Pictype
        {
            get { return _pictype; }
            set { _pictype = value; }
        }
        /// <summary>
        /// 为插件设置session的
        /// </summary>
        public string Sessionid
        {
            get
            {
                // Reads the session from the current HTTP context, so it needs a request that has
                // session state.
                return System.Web.HttpContext.Current.Session.SessionID;
            }
        }
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Map != null && Map != "")
            {
                qipdf_txt.Value = Map;
                // The function name and the script key are fixed, unlike the per-instance names in
                // the general upload control.
                FeiShareLibrary.Fun.script("showqipdf('" + Map + "');", this.Parent.Page, "upqipdfscript");
            }
            _map = qipdf_txt.Value;
        }
    }
}
