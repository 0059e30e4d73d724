namespace Obvavo.admin.jquery
{
    public partial class MakePhoto
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
