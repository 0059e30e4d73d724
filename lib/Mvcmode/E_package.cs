namespace Mvcmode
{
    /// <summary>
    /// 套餐 (e_package); Pfixed 为 "开始日期,结束日期" 时阅读期限固定,
    /// 否则为购买日前 Daypre 天到后 Daynext 天; Startdate, Enddate 为今天购买时的阅读期限
    /// </summary>
    public class E_package
    {
        public int Id { get; set; }
        public string Pname { get; set; }
        public decimal Pfee { get; set; }
        public string Pdes { get; set; }
        public int Daypre { get; set; }
        public int Daynext { get; set; }
        public string Pfixed { get; set; }
        public string Startdate { get; set; }
        public string Enddate { get; set; }
    }
}
