using System;
using System.Data;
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
        /// 订单的发票信息, 没有时为 null
        /// </summary>
        public static E_fapiao GetmodelOrder(int orderid)
        {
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
