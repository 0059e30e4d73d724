namespace Obvavo.admin
{
    public partial class Adtypemanage
    {
        protected global::System.Web.UI.WebControls.Literal add_txt;
        protected global::System.Web.UI.WebControls.Literal menuli;
    }
}
