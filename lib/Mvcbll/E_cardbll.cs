using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 充值卡 (e_card); orderid 为使用该卡的订单, 0 为未使用
    /// </summary>
    public class E_cardbll
    {
        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// 新的 8 位卡号 (大写字母和数字)
        /// </summary>
        public static string Cardnum
        {
            // New numbers are not checked against existing cards; Ishaveadd does that.
            get
            {
                char[] num = new char[8];
                byte[] bytes = new byte[8];
                // The generator is one shared instance, so concurrent requests take turns using
                // it.
                lock (random)
                {
                    random.GetBytes(bytes);
                    for (int i = 0; i < 8; i++)
                    {
                        // There are 32 characters, and 256 is a multiple of 32, so bytes[i] % 32
                        // picks each one equally. Eight characters give 32^8, about 1.1 trillion
                        // numbers.
                        num[i] = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[bytes[i] % 32];
                    }
                }
                return new string(num);
            }
        }

        /// <summary>
        /// 卡号是否已有
        /// </summary>
        public bool Ishaveadd(string cardnum)
        {
            SqlParameter[] parms = { new SqlParameter("@cardnum", SqlDbType.VarChar, 50) };
            parms[0].Value = cardnum;
            return DB.ExecuteScalar("select count(id) from e_card where cardnum=@cardnum", parms) > 0;
        }

        /// <summary>
        /// 添加充值卡, 返回 1
        /// </summary>
        public int Insert(string cardnum, decimal cardfee, int orderid)
        {
            SqlParameter[] parms = {
                new SqlParameter("@cardnum", SqlDbType.VarChar, 50),
                new SqlParameter("@cardfee", SqlDbType.Decimal),
                new SqlParameter("@orderid", SqlDbType.Int)};
            parms[0].Value = cardnum;
            parms[1].Value = cardfee;
            parms[2].Value = orderid;
            // Returns the affected row count, which is 1 for one inserted card.
            return DB.ExecuteNonQuery("insert into e_card (cardnum,cardfee,orderid) values (@cardnum,@cardfee,@orderid)", parms);
        }

        /// <summary>
        /// 删除未使用的充值卡, 删除了返回 1
        /// </summary>
        public int Del(int id)
        {
            // Only unused cards are deleted, and a NULL orderid counts as unused. A used or
            // missing card returns 0.
            return DB.ExecuteNonQuery("delete from e_card where id=" + id + " and isnull(orderid,0)=0");
        }

        /// <summary>
        /// 卡号对应的卡, 没有时为 null
        /// </summary>
        public static E_card GetmodelNum(string cardnum)
        {
            SqlParameter[] parms = { new SqlParameter("@cardnum", SqlDbType.VarChar, 50) };
            parms[0].Value = cardnum;
            DataRow dr = DB.ExeDataRow("select * from e_card where cardnum=@cardnum", parms);
            // A NULL cardfee reads as 0.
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
