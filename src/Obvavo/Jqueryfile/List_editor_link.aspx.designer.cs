namespace Obvavo.Jqueryfile
{
    public partial class List_editor_link
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
