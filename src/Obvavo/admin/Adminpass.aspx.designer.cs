namespace Obvavo.admin
{
    public partial class Adminpass
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::System.Web.UI.WebControls.TextBox adminuser_txt;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.WebControls.TextBox adminpass_txt;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;

        protected global::System.Web.UI.WebControls.CustomValidator CustomValidator2;

        protected global::System.Web.UI.WebControls.TextBox adminpassI_txt;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;

        protected global::System.Web.UI.WebControls.CustomValidator Customvalidator4;

        protected global::System.Web.UI.WebControls.HiddenField id_txt;

        protected global::System.Web.UI.WebControls.Button Add;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

        public new Admin Master
        {
            get
            {
                return ((Admin)(base.Master));
            }
        }
    }
}
