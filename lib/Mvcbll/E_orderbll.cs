using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 订单 (e_order); status 1 为已付款
    /// </summary>
    public class E_orderbll
    {
        /// <summary>
        /// 会员的订单的状态, 没有时为 0
        /// </summary>
        public static int OrderState(int userid, int orderid)
        {
            return DB.ExecuteScalar("select status from e_order where id=" + orderid + " and userid=" + userid);
        }

        /// <summary>
        /// 订单, 没有时 Id 为 0
        /// </summary>
        public static E_order Getorder(int id)
        {
            DataRow dr = DB.ExeDataRow("select * from e_order where id=" + id, null);
            return dr == null ? new E_order() : new E_order { Id = id, Userid = Fun.Toint(dr["userid"]), Packageid = Fun.Toint(dr["packageid"]), Zonger = dr["zonger"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["zonger"]) };
        }

        /// <summary>
        /// 付款: 付款时间, 状态, 付款方式 (3 为充值卡)
        /// </summary>
        public void Update_id(int orderid, DateTime paytime, int status, int payway)
        {
            SqlParameter[] parms = { new SqlParameter("@paytime", SqlDbType.DateTime) };
            parms[0].Value = paytime;
            DB.ExecuteNonQuery("update e_order set paytime=@paytime,status=" + status + ",payway=" + payway + " where id=" + orderid, parms);
        }

        /// <summary>
        /// 已付款订单的套餐给会员: 阅读期限从今天往前 daypre 天到往后 daynext 天
        /// </summary>
        public void UpdateUser(int orderid)
        {
            E_order order = Getorder(orderid);
            DataRow dr = DB.ExeDataRow("select daypre,daynext from e_package where id=" + order.Packageid, null);
            if (dr == null)
            {
                return;
            }
            SqlParameter[] parms = {
                new SqlParameter("@starttime", SqlDbType.VarChar, 500),
                new SqlParameter("@endtime", SqlDbType.VarChar, 500)};
            parms[0].Value = DateTime.Today.AddDays(-Fun.Toint(dr["daypre"])).ToString("yyyy-MM-dd");
            parms[1].Value = DateTime.Today.AddDays(Fun.Toint(dr["daynext"])).ToString("yyyy-MM-dd");
            DB.ExecuteNonQuery("update mvc_userreg set packageid='" + order.Packageid + "',starttime=@starttime,endtime=@endtime where userid=" + order.Userid, parms);
        }
    }
}
