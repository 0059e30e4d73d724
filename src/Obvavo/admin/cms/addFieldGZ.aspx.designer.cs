namespace Obvavo.admin.cms
{
    public partial class addFieldGZ
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
