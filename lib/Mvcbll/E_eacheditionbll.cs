using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 版面 (e_eachedition)
    /// </summary>
    public class E_eacheditionbll
    {
        /// <summary>
        /// 更新版面的热点图 (pagemap)
        /// </summary>
        public static void Update_pagemap(string pagemap, int id)
        {
            SqlParameter[] parms = {
                new SqlParameter("@pagemap", SqlDbType.NText),
                new SqlParameter("@id", SqlDbType.Int)};
            parms[0].Value = pagemap;
            parms[1].Value = id;
            DB.ExecuteNonQuery("update e_eachedition set pagemap=@pagemap where id=@id", parms);
        }
    }
}
