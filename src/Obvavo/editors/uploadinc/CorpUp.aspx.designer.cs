namespace Obvavo.editors.uploadinc
{
    public partial class CorpUp
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
