namespace Mvcmode
{
    /// <summary>
    /// 文档接口 (GZ) 的设置: 接口网址, 版本, 授权用户名和密码, 机构编码, 栏目编号
    /// </summary>
    public class InCmsApiConfig
    {
        /// <summary>
        /// orgCode and classifyCode choose the organization and the column used with the document
        /// interface.
        /// </summary>
        public string apiURL { get; set; }
        public string apiVERSION { get; set; }
        public string Appkey { get; set; }
        public string Appsecret { get; set; }
        public string orgCode { get; set; }
        public string classifyCode { get; set; }
    }
}
