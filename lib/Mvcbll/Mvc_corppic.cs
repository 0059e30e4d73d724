/*
 * Keeps pictures for single-page columns in mvc_corppic. A picture is inserted with its owner id,
 * and Topid reads the newest id. UpdateCorpid later moves a comma-separated list of picture ids
 * onto a column, while Picids produces such a list for a column. The id lists passed between these
 * methods are plain comma-joined ints.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 单页栏目的图片 (mvc_corppic): 上传时 corpid 为 0, 栏目保存时绑定
    /// </summary>
    public class Mvc_corppic
    {
        /// <summary>
        /// 添加图片
        /// </summary>
        public void Insert(int corpid, string picurl, int flag)
        {
            string sql = "insert into mvc_corppic (corpid,picurl,flag) values (@corpid,@picurl,@flag)";
            SqlParameter[] parms = {
                new SqlParameter("@corpid", SqlDbType.Int),
                new SqlParameter("@picurl", SqlDbType.NVarChar, 255),
                new SqlParameter("@flag", SqlDbType.Int) };
            parms[0].Value = corpid;
            parms[1].Value = picurl;
            parms[2].Value = flag;
            DB.ExecuteNonQuery(sql, parms);
        }

        /// <summary>
        /// 最后添加的图片 id
        /// </summary>
        public int Topid()
        {
            // Returns the largest id in the table. This is the row just added only when read right
            // after Insert, with no other insert in between.
            return DB.ExecuteScalar("select max(id) from mvc_corppic");
        }

        /// <summary>
        /// 栏目的图片 id, 逗号分隔
        /// </summary>
        public string Picids(int corpid)
        {
            SqlParameter[] parms = { new SqlParameter("@corpid", SqlDbType.Int) };
            parms[0].Value = corpid;
            // Ids come out in ascending order joined by commas, e.g. "12,15,18"; a column with no
            // pictures gives "".
            return string.Join(",", DB.ExecuteReader("select id from mvc_corppic where corpid=@corpid order by id", parms).Rows.Cast<DataRow>().Select(dr => dr[0]));
        }

        /// <summary>
        /// 图片 (id 逗号分隔) 绑定到栏目
        /// </summary>
        public void UpdateCorpid(int corpid, string picids)
        {
            SqlParameter[] parms = { new SqlParameter("@corpid", SqlDbType.Int) };
            parms[0].Value = corpid;
            // Each piece of the list goes through Fun.Toint and is re-joined before it enters the
            // IN list, so "12,15" becomes "in (12,15)". The corpid itself is bound as a parameter.
            DB.ExecuteNonQuery("update mvc_corppic set corpid=@corpid where id in (" + string.Join(",", picids.Split(',').Select(Fun.Toint)) + ")", parms);
        }
    }
}
