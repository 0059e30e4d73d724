/*
 * Stores invoice details per order in e_fapiao. Insert and UpdateOrder build their column and
 * parameter lists from the same Cols string and stamp addtime with the database's getdate().
 * UpdateOrder matches on orderid, so Ishaveadd lets callers choose between adding and updating.
 * GetmodelOrder reads the newest row for an order, or null when the order has none.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 订单的发票信息 (e_fapiao)
    /// </summary>
    public class E_fapiaobll
    {
        /// <summary>
        /// The order here is the order of the values passed to DB.Parms in Insert and UpdateOrder,
        /// so changing one means changing the other.
        /// </summary>
        private const string Cols = "userid,orderid,companyname,shuihao,contact,address,mobile,remark";

        /// <summary>
        /// 订单已有发票信息
        /// </summary>
        public static bool Ishaveadd(int orderid)
        {
            return DB.ExecuteScalar("select count(id) from e_fapiao where orderid=" + orderid) > 0;
        }

        /// <summary>
        /// 添加订单的发票信息
        /// </summary>
        public void Insert(int userid, int orderid, string companyname, string shuihao, string contact, string address, string mobile, string remark)
        {
            // Cols.Replace yields @userid,@orderid,..., matching the column list item for item.
            DB.ExecuteNonQuery("insert into e_fapiao (" + Cols + ",addtime) values (@" + Cols.Replace(",", ",@") + ",getdate())", DB.Parms(Cols, userid, orderid, companyname, shuihao, contact, address, mobile, remark));
        }

        /// <summary>
        /// 修改订单的发票信息
        /// </summary>
        public void UpdateOrder(int userid, int orderid, string companyname, string shuihao, string contact, string address, string mobile, string remark)
        {
            // Each column becomes col=@col. Every row with this orderid is rewritten, userid and
            // orderid included, with the given values.
            DB.ExecuteNonQuery("update e_fapiao set " + string.Join(",", Array.ConvertAll(Cols.Split(','), c => c + "=@" + c)) + ",addtime=getdate() where orderid=@orderid",
                DB.Parms(Cols, userid, orderid, companyname, shuihao, contact, address, mobile, remark));
        }

        /// <summary>
        /// 最大的发票 id
        /// </summary>
        public int Topid()
        {
            return DB.ExecuteScalar("select max(id) from e_fapiao");
        }

        /// <summary>
        /// 订单的发票信息, 没有时为 null
        /// </summary>
        public static E_fapiao GetmodelOrder(int orderid)
        {
            // With several invoice rows for one order, the highest id wins.
            DataRow dr = DB.ExeDataRow("select top 1 * from e_fapiao where orderid=" + orderid + " order by id desc", null);
            return dr == null ? null : new E_fapiao
            {
                Id = Fun.Toint(dr["id"]),
                Userid = Fun.Toint(dr["userid"]),
                Orderid = orderid,
                Companyname = dr["companyname"].ToString(),
                Shuihao = dr["shuihao"].ToString(),
                Contact = dr["contact"].ToString(),
                Address = dr["address"].ToString(),
                Mobile = dr["mobile"].ToString(),
                Remark = dr["remark"].ToString(),
                Addtime = dr["addtime"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["addtime"])
            };
        }
    }
}
