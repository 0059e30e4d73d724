/*
 * Handles orders in e_order. Orders are created unpaid with a time-based number, read by id or
 * number, and paged for members and the back office. Payment is recorded, and the bought package's
 * reading period is then copied onto the member. Every read goes through Fields and Model, which
 * add an isfapiao flag taken from e_fapiao. UpdateUser reads the stored order and does not look at
 * its status, so callers decide when a package is granted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 订单 (e_order); status 1 为已付款
    /// </summary>
    public class E_orderbll
    {
        /// <summary>
        /// The case expression gives isfapiao 1 when an invoice row exists for the order and 0
        /// otherwise, so Model can read it like a column.
        /// </summary>
        private const string Fields = "id,ordernum,userid,packageid,zonger,status,payway,addtime,paytime,case when exists (select id from e_fapiao where orderid=e_order.id) then 1 else 0 end as isfapiao";

        /// <summary>
        /// 会员的订单的状态, 没有时为 0
        /// </summary>
        public static int OrderState(int userid, int orderid)
        {
            // Filtering on userid as well means another member's order gives the same result as a
            // missing one.
            return DB.ExecuteScalar("select status from e_order where id=" + orderid + " and userid=" + userid);
        }

        /// <summary>
        /// 订单, 没有时 Id 为 0
        /// </summary>
        public static E_order Getorder(int id)
        {
            using (SqlDataReader dr = DB.DataReader("select " + Fields + " from e_order where id=" + id))
            {
                // An empty model with Id 0 stands for not found, so callers test Id rather than
                // null.
                return dr.Read() ? Model(dr) : new E_order();
            }
        }

        /// <summary>
        /// 订单号对应的订单, 没有时 Id 为 0
        /// </summary>
        public static E_order Getorder(string ordernum)
        {
            SqlParameter[] parms = { new SqlParameter("@ordernum", SqlDbType.VarChar, 50) };
            parms[0].Value = ordernum;
            using (SqlDataReader dr = DB.DataReader("select " + Fields + " from e_order where ordernum=@ordernum", parms))
            {
                return dr.Read() ? Model(dr) : new E_order();
            }
        }

        /// <summary>
        /// A single Random is shared by all calls, and Ordernum locks it because Random is not
        /// thread-safe.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// 新的订单号: 时间 yyyyMMddHHmmss 加 4 位随机数
        /// </summary>
        public string Ordernum
        {
            get
            {
                lock (random)
                {
                    // Next(1000, 10000) gives 1000 to 9999, so the suffix always has four digits.
                    // The 14-digit timestamp plus, say, 4821 makes an 18-character order number.
                    return DateTime.Now.ToString("yyyyMMddHHmmss") + random.Next(1000, 10000);
                }
            }
        }

        /// <summary>
        /// 添加订单 (未付款): zonger 为金额, payway 为付款方式
        /// </summary>
        public void Insert(string ordernum, int userid, int packageid, decimal zonger, int payway, DateTime addtime)
        {
            SqlParameter[] parms = { new SqlParameter("@ordernum", ordernum), new SqlParameter("@zonger", zonger), new SqlParameter("@addtime", addtime) };
            // Status starts at 0, unpaid, and paytime stays empty until Update_id sets it.
            DB.ExecuteNonQuery("insert into e_order (ordernum,userid,packageid,zonger,payway,addtime,status) values (@ordernum," + userid + "," + packageid + ",@zonger," + payway + ",@addtime,0)", parms);
        }

        /// <summary>
        /// 最大的订单 id
        /// </summary>
        public int Topid()
        {
            return DB.ExecuteScalar("select max(id) from e_order");
        }

        /// <summary>
        /// 会员删除自己的订单, 删除了返回 1
        /// </summary>
        public int Delorder(int id, int userid)
        {
            // The userid condition limits the delete to the member's own orders; a mismatch
            // deletes nothing and returns 0.
            return DB.ExecuteNonQuery("delete from e_order where id=" + id + " and userid=" + userid);
        }

        /// <summary>
        /// Takes IDataRecord so one mapping serves the readers opened by id, by order number and by
        /// the pager.
        /// </summary>
        private static E_order Model(IDataRecord dr)
        {
            return new E_order
            {
                Id = Fun.Toint(dr["id"]),
                Ordernum = dr["ordernum"].ToString(),
                Userid = Fun.Toint(dr["userid"]),
                Packageid = Fun.Toint(dr["packageid"]),
                Zonger = dr["zonger"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["zonger"]),
                Status = Fun.Toint(dr["status"]),
                Payway = Fun.Toint(dr["payway"]),
                Addtime = Fun.Totime(dr["addtime"]),
                Paytime = dr["paytime"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["paytime"]),
                Isfapiao = Fun.Toint(dr["isfapiao"])
            };
        }

        /// <summary>
        /// 订单分页列表 (新的在前): userid 为 0 时为全部会员的, status 为空时为全部状态的; pagesize 为 0 时不分页; pagemsg 为分页链接
        /// </summary>
        public static void Orderpagelist(int userid, int pagesize, string pageurl, string status, int pageindex, out List<E_order> list, out int total, out string pagemsg)
        {
            // userid 0 makes the second term true, so every member's orders match; userid 5 gives
            // "userid=5 or 5=0".
            string where = "userid=" + userid + " or " + userid + "=0";
            if (status != "")
            {
                where = "(" + where + ") and isnull(status,0)=" + Fun.Toint(status);
            }
            total = DB.ExecuteScalar("select count(id) from e_order where " + where);
            // pagesize 0 puts everything on one page: with total 37, the page size becomes 37.
            // Math.Max keeps it at least 1, so the page-count division below never divides by
            // zero.
            pagesize = pagesize > 0 ? pagesize : Math.Max(total, 1);
            list = new List<E_order>();
            // The same where text limits both the count and the paged query, so total matches the
            // rows being paged.
            using (SqlDataReader dr = DB.bigpagedr("e_order", Fields, "id", pagesize, pageindex, 1, where))
            {
                while (dr.Read())
                {
                    list.Add(Model(dr));
                }
            }
            // The page count rounds up, so 37 rows at 10 per page gives 4. The page index is
            // raised to at least 1, and a status filter is carried into the page links as
            // status=n.
            pagemsg = new Showpage().morepages(pageurl, (total + pagesize - 1) / pagesize, total, Math.Max(pageindex, 1), pagesize, status == "" ? "" : "status=" + Fun.Toint(status));
        }

        /// <summary>
        /// 删除订单 (后台), 删除了返回 1
        /// </summary>
        public int Delorder_admin(int id)
        {
            return DB.ExecuteNonQuery("delete from e_order where id=" + id);
        }

        /// <summary>
        /// 付款: 付款时间, 状态, 付款方式 (3 为充值卡)
        /// </summary>
        public void Update_id(int orderid, DateTime paytime, int status, int payway)
        {
            SqlParameter[] parms = { new SqlParameter("@paytime", SqlDbType.DateTime) };
            parms[0].Value = paytime;
            // Status and payway are taken as passed. The current status is not checked, so a
            // repeat call overwrites paytime.
            DB.ExecuteNonQuery("update e_order set paytime=@paytime,status=" + status + ",payway=" + payway + " where id=" + orderid, parms);
        }

        /// <summary>
        /// 已付款订单的套餐给会员: 阅读期限为今天购买该套餐的期限 (E_package.Startdate, Enddate)
        /// </summary>
        public void UpdateUser(int orderid)
        {
            // A missing order gives Packageid 0, which finds no package, so nothing is changed.
            E_order order = Getorder(orderid);
            E_package package = E_packagebll.Getpackage(order.Packageid);
            if (package.Id == 0)
            {
                return;
            }
            SqlParameter[] parms = {
                new SqlParameter("@starttime", SqlDbType.VarChar, 500),
                new SqlParameter("@endtime", SqlDbType.VarChar, 500)};
            // These are yyyy-MM-dd strings worked out in E_packagebll.List, either from today or
            // from the package's fixed dates.
            parms[0].Value = package.Startdate;
            parms[1].Value = package.Enddate;
            // Overwrites the member's package and both dates rather than extending any existing
            // period.
            DB.ExecuteNonQuery("update mvc_userreg set packageid='" + order.Packageid + "',starttime=@starttime,endtime=@endtime where userid=" + order.Userid, parms);
        }
    }
}
