namespace Obvavo.admin
{
    public partial class Corpmanage
    {
        protected global::System.Web.UI.WebControls.Literal menuli;
    }
}
