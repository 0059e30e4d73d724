namespace Obvavo.admin.controls
{
    public partial class Yearselect
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
    }
}
