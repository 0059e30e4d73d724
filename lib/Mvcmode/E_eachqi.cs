using System;

namespace Mvcmode
{
    /// <summary>
    /// 刊期 (e_eachqi)
    /// </summary>
    public class E_eachqi
    {
        public int Id { get; set; }
        public int Totalqi { get; set; }
        public DateTime Issuedate { get; set; }
        public string Qiname { get; set; }
        /// <summary>
        /// UpdateRelease sets this through UpdateIsshow when today's issue exists but is still
        /// hidden.
        /// </summary>
        public bool Isshow { get; set; }
    }
}
