/*
 * Stores article pictures in mvc_infopic through static methods. A picture row is added with its
 * article id, and Topid gives the newest id so the caller can collect ids. UpdateInfoid later
 * points a comma-separated list of those ids at one article, and Picids lists an article's picture
 * ids in the same comma form.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 文章图片 (mvc_infopic): 上传时 infoid 为 0, 文章保存时绑定
    /// </summary>
    public class Mvc_infopicbll
    {
        /// <summary>
        /// 添加图片
        /// </summary>
        public static void Insert(int infoid, string picurl, int flag)
        {
            string sql = "insert into mvc_infopic (infoid,picurl,flag) values (@infoid,@picurl,@flag)";
            SqlParameter[] parms = {
                new SqlParameter("@infoid", SqlDbType.Int),
                new SqlParameter("@picurl", SqlDbType.NVarChar, 255),
                new SqlParameter("@flag", SqlDbType.Int) };
            parms[0].Value = infoid;
            parms[1].Value = picurl;
            parms[2].Value = flag;
            DB.ExecuteNonQuery(sql, parms);
        }

        /// <summary>
        /// 最后添加的图片 id
        /// </summary>
        public static int Topid()
        {
            // Returns the highest id, which matches the picture just inserted only if no other
            // insert ran between Insert and this call.
            return DB.ExecuteScalar("select max(id) from mvc_infopic");
        }

        /// <summary>
        /// 文章的图片 id, 逗号分隔
        /// </summary>
        public static string Picids(int infoid)
        {
            SqlParameter[] parms = { new SqlParameter("@infoid", SqlDbType.Int) };
            parms[0].Value = infoid;
            // Rows are ordered by id and joined with commas, e.g. ids 7, 9 and 11 give "7,9,11";
            // an article without pictures gives "".
            return string.Join(",", DB.ExecuteReader("select id from mvc_infopic where infoid=@infoid order by id", parms).Rows.Cast<DataRow>().Select(dr => dr[0]));
        }

        /// <summary>
        /// 图片 (id 逗号分隔) 绑定到文章
        /// </summary>
        public static void UpdateInfoid(int infoid, string picids)
        {
            SqlParameter[] parms = { new SqlParameter("@infoid", SqlDbType.Int) };
            parms[0].Value = infoid;
            // The id list is split, each item is converted by Fun.Toint, and the items are joined
            // again, so only integers reach the IN clause, e.g. "7,9" gives "in (7,9)". The infoid
            // is bound as @infoid.
            DB.ExecuteNonQuery("update mvc_infopic set infoid=@infoid where id in (" + string.Join(",", picids.Split(',').Select(Fun.Toint)) + ")", parms);
        }
    }
}
