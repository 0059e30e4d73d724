namespace Obvavo.admin.jquery
{
    public partial class EditionDel
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
