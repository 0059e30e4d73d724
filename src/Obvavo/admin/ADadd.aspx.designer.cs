namespace Obvavo.admin
{
    public partial class ADadd
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox adtitle_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox addes_txt;
        protected global::System.Web.UI.WebControls.DropDownList typeid_txt;
        protected global::System.Web.UI.WebControls.Literal typedes_txt;
        protected global::System.Web.UI.WebControls.TextBox adwidth_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.CompareValidator comparevalidator2;
        protected global::System.Web.UI.WebControls.TextBox adheight_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.CompareValidator comparevalidator1;
        protected global::System.Web.UI.WebControls.TextBox adlink_txt;
        protected global::Obvavo.admin.controls.Upsmall Upsmall1;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.Button Edit;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
