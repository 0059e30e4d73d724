namespace Obvavo.admin.jquery
{
    public partial class Getadtypewidth
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
