/*
 * Exposes a corporate depth and a class path for a given Corpid, each obtained from a new Mvc_corp
 * instance; Depth is refreshed on every load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    public partial class Corp : System.Web.UI.UserControl
    {

        private int _depth;
        private int _corpid;
        public int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }
        public int Corpid
        {
            get { return _corpid; }
            set { _corpid = value; }
        }      
        protected void Page_Load(object sender, EventArgs e)
        {
          Mvc_corp  corpbll = new Mvc_corp();
          // This overwrites any Depth value the parent assigned before Load, so after this point
          // the property holds the business layer's value.
          _depth = corpbll.Depth();
        }
        protected string Cpath()
        {
            Mvc_corp corpbll = new Mvc_corp();
            return corpbll.Classpath(Corpid); 
        }
    }
}
