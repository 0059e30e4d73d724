namespace Mvcmode
{
    /// <summary>
    /// 订阅邮件 (e_body); Emailnum 为群发到的订阅读者编号, 续发从其后开始
    /// </summary>
    public class E_body
    {
        public string Fromemail { get; set; }
        public string Fromchen { get; set; }
        public string Title { get; set; }
        public string Bodystr { get; set; }
        public string Addfile { get; set; }
        public string Bodycode { get; set; }
        public int Htmltype { get; set; }
        public bool Istxt { get; set; }
        /// <summary>
        /// Resuming a bulk send reads this value to skip the readers who were already mailed.
        /// </summary>
        public int Emailnum { get; set; }
    }
}
