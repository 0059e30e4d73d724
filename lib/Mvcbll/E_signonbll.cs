/*
 * Reads and saves the single sign-on key and user system URL in e_signon, which is used as one
 * row. Reading takes the first row; saving updates every row when any exists, and otherwise
 * inserts one.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 单一登录设置 (e_signon, 只有一行)
    /// </summary>
    public class E_signonbll
    {
        /// <summary>
        /// 单一登录设置, 没有设置时为 null
        /// </summary>
        public E_signon Signon
        {
            get
            {
                DataRow dr = DB.ExeDataRow("select top 1 signkey,userurl from e_signon", null);
                return dr == null ? null : new E_signon { Signkey = dr[0].ToString(), Userurl = dr[1].ToString() };
            }
        }

        /// <summary>
        /// 保存网站凭证 KEY 和会员系统网址, 记下保存时间; 还没有设置时添加
        /// </summary>
        public void Update(string mykey, string myurl)
        {
            string sql = DB.ExecuteScalar("select count(id) from e_signon") > 0
                ? "update e_signon set signkey=@signkey,userurl=@userurl,lasttime=getdate()"
                : "insert into e_signon (signkey,userurl,lasttime) values (@signkey,@userurl,getdate())";
            // A null key or URL is stored as an empty string.
            DB.ExecuteNonQuery(sql, new SqlParameter[] { new SqlParameter("@signkey", mykey ?? ""), new SqlParameter("@userurl", myurl ?? "") });
        }
    }
}
