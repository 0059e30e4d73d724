/*
 * Appends one DEBUG line, with a local timestamp and the given type, to a per-day file under
 * App_Data/logs in the application root, creating the folder on first use.
 */
using System;
using System.IO;
using System.Web;

namespace Mvcmode.Common
{
    /// <summary>
    /// 调试日志: App_Data/logs/yyyy-MM-dd.log
    /// </summary>
    public static class Log
    {
        public static void Debug(string type, string message)
        {
            string dir = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data/logs");
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), DateTime.Now.ToString("HH:mm:ss.fff") + " DEBUG [" + type + "] " + message + Environment.NewLine);
        }
    }
}
