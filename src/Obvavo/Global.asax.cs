using System;
using System.Web;

namespace Obvavo
{
    /// <summary>
    /// 网站应用程序 (Global.asax)
    /// </summary>
    public class Global : HttpApplication
    {
        /// <summary>
        /// Content-Type 带上 charset (与 IIS 相同): Mono 只在读过 Response.Charset 之后才写出 charset
        /// </summary>
        protected void Application_PreSendRequestHeaders(object sender, EventArgs e)
        {
            string charset = Response.Charset;
        }
    }
}
