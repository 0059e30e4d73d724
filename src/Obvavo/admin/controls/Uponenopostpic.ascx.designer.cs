namespace Obvavo.admin.controls
{
    public partial class Uponenopostpic
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputText picurl_txt;
    }
}
