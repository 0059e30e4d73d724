namespace Obvavo.admin.jquery
{
    public partial class Logdel
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
