/*
 * Fills a year drop-down from the e_year table during Init and preselects the current year when
 * that year is listed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Obvavo.admin.controls
{
    public partial class Yearselect : System.Web.UI.UserControl
    {

        public string Year
        {
            get { return DropDownList1.SelectedValue; }
            set { DropDownList1.SelectedValue = value; }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            string sql = "select years from e_year  ";
            // The reader is bound directly, so it must stay open until DataBind has consumed it;
            // the value and the text both come from the years column.
            SqlDataReader myreader = FeiShareLibrary.DB.DataReader(sql);
            DropDownList1.DataSource = myreader;
            DropDownList1.DataValueField = "years";
            DropDownList1.DataTextField = "years";
            DropDownList1.DataBind();
            myreader.Close();
            myreader.Dispose();
            try
            {
                // If e_year has no row for the current year, the setter throws and the catch falls
                // back to a null selection.
                DropDownList1.SelectedValue = System.DateTime.Now.Year.ToString();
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
