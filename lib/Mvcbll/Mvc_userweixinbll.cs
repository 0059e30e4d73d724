/*
 * Looks up a member's WeChat binding in mvc_userweixin. It returns either a model of the binding's
 * location fields and unionid, or just the binding row's id.
 */
using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 会员的微信绑定 (mvc_userweixin)
    /// </summary>
    public static class Mvc_userweixinbll
    {
        /// <summary>
        /// 会员绑定的微信, 没有时为 null
        /// </summary>
        public static Mvc_userweixin Getweixin(int userid)
        {
            DataRow dr = DB.ExeDataRow("select top 1 country,province,city,unionid from mvc_userweixin where userid=" + userid, null);
            // No row gives null, so callers must check before reading any field.
            return dr == null ? null : new Mvc_userweixin { Country = dr["country"].ToString(), Province = dr["province"].ToString(), City = dr["city"].ToString(), Unionid = dr["unionid"].ToString() };
        }

        /// <summary>
        /// 会员绑定的微信的 id, 没有绑定时为 0
        /// </summary>
        public static int IsUserid(int userid)
        {
            // Top 1 keeps the result to a single id when a member has several binding rows.
            return DB.ExecuteScalar("select top 1 id from mvc_userweixin where userid=" + userid);
        }
    }
}
