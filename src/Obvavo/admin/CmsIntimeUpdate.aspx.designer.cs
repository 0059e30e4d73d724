namespace Obvavo.admin
{
    public partial class CmsIntimeUpdate
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
