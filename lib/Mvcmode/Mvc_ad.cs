namespace Mvcmode
{
    /// <summary>
    /// 广告 (mvc_ad)
    /// </summary>
    public class Mvc_ad
    {
        public int Id { get; set; }
        public string Adtitle { get; set; }
        public string Adfile { get; set; }
        public string Adlink { get; set; }
        /// <summary>
        /// Adcount raises the hit count by Id; GetAd and GetSideAd list ads by position key.
        /// </summary>
        public int Adwidth { get; set; }
        public int Adheight { get; set; }
    }
}
