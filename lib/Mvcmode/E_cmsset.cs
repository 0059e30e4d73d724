namespace Mvcmode
{
    /// <summary>
    /// 跨域 CMS 推送设置 (e_cmsset)
    /// </summary>
    public class E_cmsset
    {
        public string Cataurl { get; set; }
    }
}
