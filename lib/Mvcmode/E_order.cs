/*
 * Plain data for one order row, with no logic: Addtime is a required DateTime, Paytime is nullable
 * so it can stay null, and Zonger is a decimal.
 */
using System;

namespace Mvcmode
{
    /// <summary>
    /// 订单 (e_order); Status 1 为已付款, 3 为已开发票; Isfapiao 1 为有发票信息
    /// </summary>
    public class E_order
    {
        public int Id { get; set; }
        public string Ordernum { get; set; }
        public int Userid { get; set; }
        public int Packageid { get; set; }
        public decimal Zonger { get; set; }
        public int Status { get; set; }
        public int Payway { get; set; }
        public DateTime Addtime { get; set; }
        public DateTime? Paytime { get; set; }
        public int Isfapiao { get; set; }
    }
}
