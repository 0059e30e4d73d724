/*
 * Clears an upload-information cache entry by overwriting it with an empty string that expires
 * after ten seconds, then ends the response with no body. The key is "upinfo", prefixed by the
 * sessionid query value when one is given, so "abc" gives "abcupinfo".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// jquery的文件上传插件清空上传信息缓存
    /// </summary>
    public partial class SessionEmpty : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string cachename = "upinfo";
            if (this.Context.Request.QueryString["sessionid"] != null)
            {
                cachename = this.Context.Request.QueryString["sessionid"] + "upinfo";
            }
            Fun.SetCache_Second(cachename, "", 10);

            Response.End();
         
        }
    }
}
