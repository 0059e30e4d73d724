namespace Obvavo.admin.jquery
{
    public partial class Showlog
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
