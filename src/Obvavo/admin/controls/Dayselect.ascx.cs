/*
 * Wraps a drop-down of days and preselects today's day of the month when the control initializes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Obvavo.admin.controls
{
    public partial class Dayselect : System.Web.UI.UserControl
    {

        public string Day
        {
            get { return DropDownList1.SelectedValue; }
            set { DropDownList1.SelectedValue = value; }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                // Selecting a value that is not in the list throws, so on the 31st a list ending
                // at 30 lands in the catch, which falls back to a null selection.
                DropDownList1.SelectedValue = System.DateTime.Now.Day.ToString();
            }
            catch
            {
                DropDownList1.SelectedValue = null;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
