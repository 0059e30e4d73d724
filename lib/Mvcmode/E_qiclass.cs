namespace Mvcmode
{
    /// <summary>
    /// 期目录 (e_qiclass)
    /// </summary>
    public class E_qiclass
    {
        /// <summary>
        /// Id and Classname of one directory entry within an issue.
        /// </summary>
        public int Id { get; set; }
        public string Classname { get; set; }
    }
}
