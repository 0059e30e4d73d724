/*
 * Plain data for one invoice row with no logic, tied to a user and an order by id; Addtime is
 * nullable, so an unset time stays null rather than DateTime.MinValue.
 */
using System;

namespace Mvcmode
{
    /// <summary>
    /// 订单的发票信息 (e_fapiao)
    /// </summary>
    public class E_fapiao
    {
        public int Id { get; set; }
        public int Userid { get; set; }
        public int Orderid { get; set; }
        public string Companyname { get; set; }
        public string Shuihao { get; set; }
        public string Contact { get; set; }
        public string Address { get; set; }
        public string Mobile { get; set; }
        public string Remark { get; set; }
        public DateTime? Addtime { get; set; }
    }
}
