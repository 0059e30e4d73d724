namespace Obvavo.admin.controls
{
    public partial class Upcon
    {
        protected global::System.Web.UI.WebControls.HiddenField picid_txt;
    }
}
