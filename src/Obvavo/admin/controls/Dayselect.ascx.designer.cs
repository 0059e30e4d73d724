namespace Obvavo.admin.controls
{
    public partial class Dayselect
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
    }
}
