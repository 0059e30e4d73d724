namespace Obvavo.admin
{
    public partial class Update_57_2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
