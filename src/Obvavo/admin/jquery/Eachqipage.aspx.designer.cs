namespace Obvavo.admin.jquery
{
    public partial class Eachqipage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
