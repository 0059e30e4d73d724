namespace Obvavo.admin.controls
{
    public partial class CorpUpcon
    {
        protected global::System.Web.UI.WebControls.HiddenField picid_txt;
    }
}
