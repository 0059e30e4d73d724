using System.IO;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>
    /// 订阅邮件的内容
    /// </summary>
    public class Email
    {
        /// <summary>
        /// 附件文本 (模板) 的内容, 没有文件时为 ""
        /// </summary>
        public string Bodyfromtxt(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>
        /// 邮件都以 HTML 发送: htmltype 1 为 HTML 格式, 0 为纯文本 (去掉 html 标签, 保留换行)
        /// </summary>
        public string Bodyprocess(string body, int htmltype)
        {
            return htmltype == 1 ? body : Fun.Htmlno(body).Replace("\n", "<br />");
        }
    }
}
