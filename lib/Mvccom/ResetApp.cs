using System.Threading.Tasks;
using System.Web;

namespace Mvccom
{
    /// <summary>
    /// 重新启动网站应用程序
    /// </summary>
    public class ResetApp
    {
        /// <summary>
        /// 1 秒后卸载应用程序域 (本次请求先完成), 下一个请求时重新启动
        /// </summary>
        public void ResetApplication()
        {
            Task.Delay(1000).ContinueWith(t => HttpRuntime.UnloadAppDomain());
        }
    }
}
