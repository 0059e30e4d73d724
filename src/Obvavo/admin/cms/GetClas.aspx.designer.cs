namespace Obvavo.admin.cms
{
    public partial class GetClas
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
