namespace Obvavo.admin.cms
{
    public class addFieldGz
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
