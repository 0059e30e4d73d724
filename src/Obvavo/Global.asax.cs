using System.Web;

namespace Obvavo
{
    /// <summary>
    /// 网站应用程序 (Global.asax)
    /// </summary>
    public class Global : HttpApplication
    {
    }
}
