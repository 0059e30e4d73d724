namespace Mvcmode
{
    /// <summary>
    /// 单一登录设置 (e_signon): 网站凭证 KEY, 会员系统 (登录) 网址
    /// </summary>
    public class E_signon
    {
        /// <summary>
        /// Key this site presents to the member system at Userurl for single sign-on.
        /// </summary>
        public string Signkey { get; set; }
        public string Userurl { get; set; }
    }
}
