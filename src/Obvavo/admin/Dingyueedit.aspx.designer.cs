namespace Obvavo.admin
{
    public partial class Dingyueedit
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox email_txt;
        protected global::System.Web.UI.WebControls.CheckBox isding_txt;
        protected global::System.Web.UI.WebControls.CheckBox isvalid_txt;
        protected global::System.Web.UI.WebControls.CheckBox isdui_txt;
        protected global::System.Web.UI.WebControls.CheckBox issend_txt;
        protected global::System.Web.UI.WebControls.Literal addtime_txt;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField fromrefer;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
