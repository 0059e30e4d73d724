using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 会员帐号 (mvc_user)
    /// </summary>
    public class Mvc_userbll
    {
        /// <summary>
        /// 用户名已被使用
        /// </summary>
        public static bool IsUsername(string pusername)
        {
            SqlParameter[] parms = { new SqlParameter("@user_en", SqlDbType.VarChar, 50) };
            parms[0].Value = pusername;
            return DB.ExecuteScalar("select count(*) from mvc_user where user_en=@user_en", parms) > 0;
        }
    }
}
