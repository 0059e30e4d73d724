namespace Obvavo.admin
{
    public partial class Update_60_6
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
