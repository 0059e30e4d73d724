namespace Obvavo.admin.controls
{
    public partial class Monthselect
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
    }
}
