namespace Obvavo.admin
{
    public partial class Update_Href
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
