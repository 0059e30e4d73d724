/*
 * Keeps the CMS push settings, cataurl and posturl, as one row in e_cmsset. The Cmsset property
 * reads the row with the lowest id, or gives null when the table is empty. Update overwrites the
 * settings, or adds the first row when there is none.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 跨域 CMS 推送设置 (e_cmsset)
    /// </summary>
    public class E_cmssetbll
    {
        /// <summary>
        /// 推送设置, 没有设置时为 null
        /// </summary>
        public E_cmsset Cmsset
        {
            get
            {
                DataRow dr = DB.ExeDataRow("select top 1 cataurl,posturl from e_cmsset order by id", null);
                return dr == null ? null : new E_cmsset { Cataurl = dr[0].ToString(), Posturl = dr[1].ToString() };
            }
        }

        /// <summary>
        /// 保存推送设置; 还没有设置时添加
        /// </summary>
        public void Update(string cataurl, string posturl)
        {
            // The update has no where clause, so with several rows every row gets the new values,
            // while Cmsset still reads the lowest id.
            string sql = DB.ExecuteScalar("select count(id) from e_cmsset") > 0
                ? "update e_cmsset set cataurl=@cataurl,posturl=@posturl"
                : "insert into e_cmsset (cataurl,posturl) values (@cataurl,@posturl)";
            DB.ExecuteNonQuery(sql, new SqlParameter[] { new SqlParameter("@cataurl", cataurl), new SqlParameter("@posturl", posturl) });
        }
    }
}
