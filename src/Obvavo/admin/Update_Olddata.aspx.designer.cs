namespace Obvavo.admin
{
    public partial class Update_Olddata
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
