using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 后台操作日志 (mvc_log)
    /// </summary>
    public class Mvc_logbll
    {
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
            parms[3].Value = Fun.left(cururl, 150);
            parms[4].Value = Fun.left(fromurl, 150);
            parms[5].Value = logcon + " IP:" + ip;
            DB.ExecuteNonQuery(sql, parms);
        }
    }
}
