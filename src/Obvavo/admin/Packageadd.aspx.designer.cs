namespace Obvavo.admin
{
    public partial class Packageadd
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox pname_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox pfee_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.CompareValidator comparevalidator3;
        protected global::System.Web.UI.WebControls.TextBox pdes_txt;
        protected global::System.Web.UI.WebControls.TextBox startdate_txt;
        protected global::System.Web.UI.WebControls.TextBox enddate_txt;
        protected global::System.Web.UI.WebControls.TextBox daynext_txt;
        protected global::System.Web.UI.WebControls.CompareValidator comparevalidator2;
        protected global::System.Web.UI.WebControls.TextBox daypre_txt;
        protected global::System.Web.UI.WebControls.CompareValidator comparevalidator1;
        protected global::System.Web.UI.WebControls.TextBox sortid_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
