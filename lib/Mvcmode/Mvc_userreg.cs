/*
 * Plain data for one member profile plus the linked account object, with no logic; ids, counts and
 * codes are int, and every other field except User is text.
 */
namespace Mvcmode
{
    /// <summary>
    /// 会员资料 (mvc_userreg) 和帐号 User; Packageid, Starttime, Endtime 为订阅的套餐和阅读期限 (逗号分隔);
    /// Birthday 为 yyyy-MM-dd 或空
    /// </summary>
    public class Mvc_userreg
    {
        public int Id { get; set; }
        public int Userid { get; set; }
        public string Usernick { get; set; }
        public string Realname { get; set; }
        public int Cityid { get; set; }
        public string Citypath { get; set; }
        public string Cityname { get; set; }
        public int Userclass { get; set; }
        public int Hits { get; set; }
        public string Usersfz { get; set; }
        public string Contact { get; set; }
        public string Email { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Address { get; set; }
        public string Postcode { get; set; }
        public string Userqq { get; set; }
        public string Userweb { get; set; }
        public string Userlogo { get; set; }
        /// <summary>
        /// Packageid, Starttime and Endtime are comma-separated strings rather than lists or dates,
        /// so reading or adding a subscription means splitting and rejoining all three.
        /// </summary>
        public string Packageid { get; set; }
        public string Starttime { get; set; }
        public string Endtime { get; set; }
        public string Birthday { get; set; }
        public int Sex { get; set; }
        public int Hangye { get; set; }
        public string Zhiwu { get; set; }
        public string Xueli { get; set; }
        /// <summary>
        /// Null unless whatever loads the profile fills it.
        /// </summary>
        public Mvc_user User { get; set; }
    }
}
