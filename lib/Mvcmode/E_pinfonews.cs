namespace Mvcmode
{
    /// <summary>
    /// 文章评分 (e_sconews)
    /// </summary>
    public class E_pinfonews
    {
        /// <summary>
        /// Read from the e_sconews table; holds an article's average score and its read count.
        /// </summary>
        public decimal Average { get; set; }
        public int Reads { get; set; }
    }
}
