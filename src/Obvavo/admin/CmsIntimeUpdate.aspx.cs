/*
 * Takes a newsid query value, passes it to Mvc_info.UpdateIntime, then writes "1" and ends the
 * response. A missing newsid passes 0, and a non-numeric one makes int.Parse throw before the
 * update.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
namespace Obvavo.admin
{
    /// <summary>
    /// 文章,内控阅读数量加1
    /// </summary>
    public partial class CmsIntimeUpdate : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            int newsid = 0;
            if (Request.QueryString["newsid"] != null)
            {
                newsid = int.Parse(Request.QueryString["newsid"].ToString());
            }
            Mvcbll.Mvc_info.UpdateIntime(newsid);
            Response.Write("1");
            Response.End();
        }
       
 
    }
}
