namespace Obvavo.admin.jquery
{
    public partial class Cityidclass
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
