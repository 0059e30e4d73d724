namespace Obvavo.Jqueryfile
{
    public partial class GetImgSize
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
