namespace Obvavo.editors.uploadinc
{
    public partial class Uponepic
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
