/*
 * User control that only holds a year and a month in two plain settable properties. Its load
 * handler does nothing, so the values are just stored for whatever sets or reads them.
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
    public class Date_Month : System.Web.UI.UserControl
    {
        private int _year;
        private int _month;
        #region "公共属性"
        public int Year
        {
            get { return _year; }
            set { _year = value; }
        }
        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
