/*
 * Month dropdown that preselects the current month and exposes its selected value as a string
 * through Month.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


using FeiShareLibrary;
using Mvcbll;
using Mvcmode;

namespace Obvavo.admin.controls
{
    public partial class Monthselect : System.Web.UI.UserControl
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                // DateTime.Month gives 1 to 12 without a leading zero, e.g. "3"; if the list
                // rejects it, the catch clears the selection.
                DropDownList1.SelectedValue = DateTime.Now.Month.ToString();
            }
            catch
            {
                DropDownList1.SelectedValue = null;
            }
        }


        public string Month
        {
            get
            {
                return DropDownList1.SelectedValue;
            }
            set
            {
                DropDownList1.SelectedValue = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
