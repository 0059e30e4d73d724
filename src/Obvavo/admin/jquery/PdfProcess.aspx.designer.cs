namespace Obvavo.admin.jquery
{
    public partial class PdfProcess
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
