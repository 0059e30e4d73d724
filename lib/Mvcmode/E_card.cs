namespace Mvcmode
{
    /// <summary>
    /// 充值卡 (e_card); Orderid 0 为未使用
    /// </summary>
    public class E_card
    {
        public int Id { get; set; }
        public decimal Cardfee { get; set; }
        /// <summary>
        /// CardPay answers with flag 2 while this is above 0, and spends the card only while it is
        /// still 0.
        /// </summary>
        public int Orderid { get; set; }
    }
}
