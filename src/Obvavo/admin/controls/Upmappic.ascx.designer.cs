namespace Obvavo.admin.controls
{
    public partial class Upmappic
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputText map_txt;
    }
}
