namespace Obvavo.admin.jquery {
    public partial class CorpDelpic {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
