namespace Mvcmode
{
    /// <summary>
    /// 会员帐号 (mvc_user); User_state 1 为已审核
    /// </summary>
    public class Mvc_user
    {
        public string User_en { get; set; }
        public string User_pwd { get; set; }
        public int User_type { get; set; }
        public string User_que { get; set; }
        public string User_ans { get; set; }
        public int Jbid { get; set; }
        /// <summary>
        /// Any value other than 1 means the account has not been reviewed yet.
        /// </summary>
        public int User_state { get; set; }
    }
}
