namespace Obvavo.admin.jquery
{
    public partial class Delsmallpic
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
