namespace Mvcmode
{
    /// <summary>
    /// Android 客户端的新版本: 版本号, 下载网址, 说明
    /// </summary>
    public class AndroidUpdate
    {
        public string Version { get; set; }
        public string Url { get; set; }
        public string Des { get; set; }
    }
}
