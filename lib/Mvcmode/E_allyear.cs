namespace Mvcmode
{
    /// <summary>
    /// 有刊期的年份 (e_allyear)
    /// </summary>
    public class E_allyear
    {
        /// <summary>
        /// Year() in JqueryController writes each Cyear as a quoted JSON string, not as a number.
        /// </summary>
        public int Cyear { get; set; }
    }
}
