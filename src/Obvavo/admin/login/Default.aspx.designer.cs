namespace Obvavo.admin.login
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form2;
        protected global::System.Web.UI.WebControls.Login Login1;
    }
}
