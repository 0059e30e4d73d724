namespace Mvcmode
{
    /// <summary>
    /// 跨域 CMS 推送设置 (e_cmsset)
    /// </summary>
    public class E_cmsset
    {
        /// <summary>
        /// 栏目列表网址
        /// </summary>
        public string Cataurl { get; set; }
        /// <summary>
        /// 接收文章的网址
        /// </summary>
        public string Posturl { get; set; }
    }
}
