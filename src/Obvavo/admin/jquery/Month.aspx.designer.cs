namespace Obvavo.admin.jquery
{
    public partial class Month
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
