namespace Obvavo.admin.jquery
{
    public partial class Delpic
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
