using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 充值卡 (e_card); orderid 0 为未使用
    /// </summary>
    public class E_cardbll
    {
        /// <summary>
        /// 卡号对应的卡, 没有时为 null
        /// </summary>
        public static E_card GetmodelNum(string cardnum)
        {
            SqlParameter[] parms = { new SqlParameter("@cardnum", SqlDbType.VarChar, 50) };
            parms[0].Value = cardnum;
            DataRow dr = DB.ExeDataRow("select * from e_card where cardnum=@cardnum", parms);
            return dr == null ? null : new E_card { Id = Fun.Toint(dr["id"]), Cardfee = dr["cardfee"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["cardfee"]), Orderid = Fun.Toint(dr["orderid"]) };
        }

        /// <summary>
        /// 卡已用于订单
        /// </summary>
        public void UpdateOrderid(int orderid, int cardid)
        {
            DB.ExecuteNonQuery("update e_card set orderid=" + orderid + " where id=" + cardid);
        }
    }
}
