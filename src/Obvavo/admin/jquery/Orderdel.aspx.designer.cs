namespace Obvavo.admin.jquery
{
    public partial class Orderdel
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
