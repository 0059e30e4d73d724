using System;

namespace Mvcmode
{
    /// <summary>
    /// 后台操作日志 (mvc_log)
    /// </summary>
    public class Mvc_log
    {
        public int Id { get; set; }
        /// <summary>
        /// Cururl is the page the action ran on, and Fromurl is the page that led to it.
        /// </summary>
        public int Logtype { get; set; }
        public int Logjb { get; set; }
        public string Username { get; set; }
        public string Cururl { get; set; }
        public string Fromurl { get; set; }
        public string Logcon { get; set; }
        public DateTime Addtime { get; set; }
    }
}
