using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 会员资料 (mvc_userreg)
    /// </summary>
    public class Mvc_userregbll
    {
        /// <summary>
        /// 邮箱已被注册
        /// </summary>
        public static bool IsEmail(string pemail)
        {
            SqlParameter[] parms = { new SqlParameter("@email", SqlDbType.VarChar, 50) };
            parms[0].Value = pemail;
            return DB.ExecuteScalar("select count(*) from mvc_userreg where email=@email", parms) > 0;
        }
    }
}
