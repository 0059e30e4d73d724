using System.Web;

namespace Mvccom
{
    /// <summary>
    /// 重新启动网站应用程序
    /// </summary>
    public class ResetApp
    {
        public void ResetApplication()
        {
            HttpRuntime.UnloadAppDomain();
        }
    }
}
