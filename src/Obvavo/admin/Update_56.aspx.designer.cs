namespace Obvavo.admin
{
    public partial class Update_56
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
