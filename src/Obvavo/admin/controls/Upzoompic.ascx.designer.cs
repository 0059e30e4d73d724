namespace Obvavo.admin.controls
{
    public partial class Upzoompic
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputText zoompic_txt;
    }
}
