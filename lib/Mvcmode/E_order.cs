namespace Mvcmode
{
    /// <summary>
    /// 订单 (e_order)
    /// </summary>
    public class E_order
    {
        public int Id { get; set; }
        public int Userid { get; set; }
        public int Packageid { get; set; }
        public decimal Zonger { get; set; }
    }
}
