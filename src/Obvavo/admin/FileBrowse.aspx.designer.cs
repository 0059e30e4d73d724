namespace Obvavo.admin
{
    public partial class FileBrowse
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Table Table1;
    }
}
