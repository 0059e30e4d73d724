namespace Obvavo.admin
{
    public partial class Update_55_2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
