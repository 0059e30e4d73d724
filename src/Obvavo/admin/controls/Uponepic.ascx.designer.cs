namespace Obvavo.admin.controls
{
    public partial class Uponepic
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputText picurl_txt;
    }
}
