/*
 * A user control that exposes a class depth and a class id to its markup: Page_Load replaces Depth
 * with E_classbll.Depth() on every request, and Cpath returns E_classbll.Classpath for whatever
 * Classid was assigned.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    public partial class Class_elecbak : System.Web.UI.UserControl
    {
        private int _depth;
        private int _classid;

        public int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }
        public int Classid
        {
            get { return _classid; }
            set { _classid = value; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any Depth assigned before this handler runs is overwritten here.
            _depth = E_classbll.Depth();
        }


        protected string Cpath()
        {

            return E_classbll.Classpath(Classid);
        }

    }
}
