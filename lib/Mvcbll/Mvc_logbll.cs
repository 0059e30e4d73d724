/*
 * Writes, pages, reads and deletes rows of the mvc_log back-office log. Pagelist and Getmodel
 * share the Fields column list and the Model mapper, so both turn reader rows into Mvc_log the
 * same way. Pagelist also counts matching rows and asks Showpage for the page links. Insert stores
 * the IP inside the log text, since the table has no column for it.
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
    /// 后台操作日志 (mvc_log)
    /// </summary>
    public class Mvc_logbll
    {
        /// <summary>
        /// This column list is used by both readers, and Model reads these same names, so a column
        /// removed here must also be removed there.
        /// </summary>
        private const string Fields = "id,logtype,logjb,username,cururl,fromurl,logcon,addtime";

        /// <summary>
        /// 写日志; 表中没有 IP 列, IP 记在内容后
        /// </summary>
        public void Insert(int logtype, int logjb, string username, string cururl, string fromurl, string logcon, string ip)
        {
            string sql = "insert into mvc_log (logtype,logjb,username,cururl,fromurl,logcon,addtime) values (@logtype,@logjb,@username,@cururl,@fromurl,@logcon,getdate())";
            SqlParameter[] parms = {
                new SqlParameter("@logtype", SqlDbType.Int),
                new SqlParameter("@logjb", SqlDbType.Int),
                new SqlParameter("@username", SqlDbType.VarChar, 50),
                new SqlParameter("@cururl", SqlDbType.VarChar, 150),
                new SqlParameter("@fromurl", SqlDbType.VarChar, 150),
                new SqlParameter("@logcon", SqlDbType.NText)};
            parms[0].Value = logtype;
            parms[1].Value = logjb;
            parms[2].Value = username;
            // Both URLs go through Fun.left with 150, the same length as their VarChar parameters.
            parms[3].Value = Fun.left(cururl, 150);
            parms[4].Value = Fun.left(fromurl, 150);
            // The stored text is logcon followed by " IP:" and the ip value.
            parms[5].Value = logcon + " IP:" + ip;
            DB.ExecuteNonQuery(sql, parms);
        }

        /// <summary>
        /// 日志分页列表 (每页 32 条, 新的在前): logtype 为空时列出全部; total 为 0 时统计总数; pagemsg 为分页链接
        /// </summary>
        public static void Pagelist(int pageindex, string pageurl, string logtype, ref List<Mvc_log> li, ref int total, ref string pagemsg)
        {
            int pagesize = 32;
            // An empty logtype matches every row. Otherwise the value is turned into an int by
            // Fun.Toint and becomes "logtype=N", and the same filter is reused for the count
            // query.
            string where = logtype == "" ? "1=1" : "logtype=" + Fun.Toint(logtype);
            using (SqlDataReader dr = DB.bigpagedr("mvc_log", Fields, "id", pagesize, pageindex, 1, where))
            {
                while (dr.Read())
                {
                    li.Add(Model(dr));
                }
            }
            // Callers that already know the total pass it in to skip the count query; passing 0
            // makes this method count the rows and write total back.
            if (total == 0)
            {
                total = DB.ExecuteScalar("select count(id) from mvc_log where " + where);
            }
            // The page count rounds up: 65 rows at 32 per page gives (65+31)/32 = 3. A page index
            // below 1 is shown as 1. A non-empty logtype is carried into the links as an extra
            // query-string part.
            pagemsg = new Showpage().morepages(pageurl, (total + pagesize - 1) / pagesize, total, Math.Max(pageindex, 1), pagesize, logtype == "" ? "" : "&amp;logtype=" + logtype);
        }

        /// <summary>
        /// 一条日志, 没有时为空的日志
        /// </summary>
        public static Mvc_log Getmodel(int logid)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = logid;
            using (SqlDataReader dr = DB.DataReader("select " + Fields + " from mvc_log where id=@id", parms))
            {
                // With no row, a new empty Mvc_log is returned instead of null.
                return dr.Read() ? Model(dr) : new Mvc_log();
            }
        }

        /// <summary>
        /// Maps one record by column name. It is called while each reader is still open, so it must
        /// run before the reader is disposed.
        /// </summary>
        private static Mvc_log Model(IDataRecord dr)
        {
            return new Mvc_log
            {
                Id = Fun.Toint(dr["id"]),
                Logtype = Fun.Toint(dr["logtype"]),
                Logjb = Fun.Toint(dr["logjb"]),
                Username = dr["username"].ToString(),
                Cururl = dr["cururl"].ToString(),
                Fromurl = dr["fromurl"].ToString(),
                Logcon = dr["logcon"].ToString(),
                Addtime = Fun.Totime(dr["addtime"])
            };
        }

        /// <summary>
        /// 删除一条日志, 删除了返回 1
        /// </summary>
        public int Del(int id)
        {
            return DB.ExecuteNonQuery("delete from mvc_log where id=" + id);
        }

        /// <summary>
        /// 删除一类日志
        /// </summary>
        public void DelLogtype(int logtype)
        {
            DB.ExecuteNonQuery("delete from mvc_log where logtype=" + logtype);
        }

        /// <summary>
        /// 删除全部日志
        /// </summary>
        public void Delall()
        {
            DB.ExecuteNonQuery("delete from mvc_log");
        }
    }
}
