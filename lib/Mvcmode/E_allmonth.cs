namespace Mvcmode
{
    /// <summary>
    /// 有刊期的年月 (e_allmonth)
    /// </summary>
    public class E_allmonth
    {
        /// <summary>
        /// Month() in JqueryController keeps only the rows whose Cyear matches the year asked for,
        /// then writes out their Cmonth values.
        /// </summary>
        public int Cyear { get; set; }
        public int Cmonth { get; set; }
    }
}
