namespace Obvavo.admin
{
    public partial class Webimage
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.Literal Literal2;
        protected global::System.Web.UI.WebControls.TextBox qualitynum_txt;
        protected global::System.Web.UI.WebControls.TextBox imgwidth_txt;
        protected global::System.Web.UI.WebControls.Literal lasttime_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
