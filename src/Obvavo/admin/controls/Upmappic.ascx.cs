/*
 * User control around an image path field. When the host sets Map before the load, the path is
 * copied into map_txt, and a showmap call with it is registered on the parent page under the
 * "upmapscript" key. Map is then reloaded from map_txt, so after a postback it holds the posted
 * value. Sessionid exposes the current session id, while Webd, Width and Pictype only store values
 * for the host.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
namespace Obvavo.admin.controls
{
    public partial class Upmappic : System.Web.UI.UserControl
    {
        /// <summary>
        /// 弹出编辑窗口时如果存在原本图的地址将对应的图片显示在编辑图片的文本框中
        /// </summary>
        private string _webd = "";
        private string _map = "";
        /// <summary>
        /// 图片宽度
        /// </summary>
        private string _width = "";
        /// <summary>
        /// 图片类型
        /// </summary>
        private string _pictype = "";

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
        public string Pictype
        {
            get { return _pictype; }
            set { _pictype = value; }
        }
        public string Sessionid
        {
            // Reads HttpContext.Current.Session, which is null when session state is disabled for
            // the request.
            get { return HttpContext.Current.Session.SessionID; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Map != null && Map != "")
            {
                map_txt.Value = Map;
                Fun.script("showmap('" + Map + "');", this.Parent.Page, "upmapscript");
            }
            // Reading the field back means Map ends the load with the posted value even when the
            // host never set it.
            _map = map_txt.Value;


        }




    }
}
