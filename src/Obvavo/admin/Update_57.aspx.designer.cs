namespace Obvavo.admin
{
    public partial class Update_57
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
