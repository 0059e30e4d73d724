namespace Obvavo.admin
{
    public partial class Logmanage
    {
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.Literal noms;
        protected global::System.Web.UI.WebControls.Literal Message;
        protected global::System.Web.UI.WebControls.TextBox gopage;
        protected global::System.Web.UI.WebControls.Button Submithao;
    }

    public partial class Cardmanage
    {
        protected global::System.Web.UI.WebControls.Button Search1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.Literal noms;
        protected global::System.Web.UI.WebControls.Literal Message;
        protected global::System.Web.UI.WebControls.TextBox gopage;
        protected global::System.Web.UI.WebControls.Button Submithao;
    }

    public partial class CardMake
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox cardnum_txt;
        protected global::System.Web.UI.WebControls.Button make_key;
        protected global::System.Web.UI.WebControls.Literal make_msg;
        protected global::System.Web.UI.WebControls.TextBox cardfee_txt;
        protected global::System.Web.UI.WebControls.Literal fee_msg;
        protected global::System.Web.UI.WebControls.Literal orderid_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }

    public partial class Update_56
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
