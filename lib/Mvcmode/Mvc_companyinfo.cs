namespace Mvcmode
{
    /// <summary>
    /// 公司信息 (mvc_companyinfo)
    /// </summary>
    public class Mvc_companyinfo
    {
        /// <summary>
        /// Contact details of the publishing company, all plain strings with no format enforced
        /// here.
        /// </summary>
        public string Companyname { get; set; }
        public string Address { get; set; }
        public string Postcode { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
    }
}
