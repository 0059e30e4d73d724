namespace Obvavo.admin
{
    public partial class Commentmanage
    {
        protected global::Obvavo.admin.controls.Date_Qi Date_Qi1;
        protected global::System.Web.UI.WebControls.Button Search1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.Literal noms;
        protected global::System.Web.UI.WebControls.Literal Message;
        protected global::System.Web.UI.WebControls.TextBox gopage;
        protected global::System.Web.UI.WebControls.Button Submithao;
    }
}
