namespace Mvcmode
{
    /// <summary>
    /// 发送邮件的 SMTP 帐号 (e_smtp)
    /// </summary>
    public class E_smtp
    {
        public string Smtpemail { get; set; }
        public string Smtppass { get; set; }
        public string Smtpserver { get; set; }
        /// <summary>
        /// Port used with Smtpserver when mail is sent as Smtpemail.
        /// </summary>
        public int Smtpport { get; set; }
    }
}
