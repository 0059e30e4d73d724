namespace Mvcmode
{
    /// <summary>
    /// 微信 JS-SDK 的签名包 (wx.config 的参数)
    /// </summary>
    public class Weixin
    {
        /// <summary>
        /// Property names are lower camel case so the JSON output matches the keys wx.config
        /// expects.
        /// </summary>
        public string appId { get; set; }
        public string nonceStr { get; set; }
        public long timestamp { get; set; }
        public string url { get; set; }
        public string signature { get; set; }
    }
}
