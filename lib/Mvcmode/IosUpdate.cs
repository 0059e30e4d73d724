namespace Mvcmode
{
    /// <summary>
    /// iOS 客户端的新版本: 版本号, 下载网址, 说明
    /// </summary>
    public class IosUpdate
    {
        public string Version { get; set; }
        public string Url { get; set; }
        public string Des { get; set; }
    }
}
