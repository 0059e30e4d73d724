namespace Obvavo.admin
{
    public partial class LocalAreamanage
    {
        protected global::System.Web.UI.WebControls.Literal menuli;
    }
}
