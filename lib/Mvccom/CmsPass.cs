using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>
    /// 推送到 CMS 的签名
    /// </summary>
    public static class CmsPass
    {
        /// <summary>
        /// 签名: text 加密钥 key 的 MD5 (32 位小写), 对方用同一密钥验证
        /// </summary>
        public static string Enpass(string text, string key)
        {
            return Fun.Md5(text + key);
        }
    }
}
