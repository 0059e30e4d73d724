namespace Mvcmode
{
    /// <summary>
    /// 会员的微信绑定 (mvc_userweixin)
    /// </summary>
    public class Mvc_userweixin
    {
        public string Country { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Unionid identifies the same WeChat user across apps; the location fields are stored as
        /// WeChat reports them.
        /// </summary>
        public string Unionid { get; set; }
    }
}
