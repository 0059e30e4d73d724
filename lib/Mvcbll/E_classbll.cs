using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 新闻分类 (e_class)
    /// </summary>
    public class E_classbll
    {
        private const string Cachename = "classlist";

        /// <summary>
        /// 重新读取新闻分类到缓存
        /// </summary>
        public static void Classlist()
        {
            HttpRuntime.Cache.Insert(Cachename, DB.ExecuteReader("select id,classname,classen,parentid,depth,parentpath,sortid from e_class order by sortid", null));
        }

        /// <summary>
        /// 有下级分类
        /// </summary>
        public static bool Ischildclass(int id)
        {
            return DB.ExecuteScalar("select count(id) from e_class where parentid=" + id) > 0;
        }

        /// <summary>
        /// 最后添加的分类 id
        /// </summary>
        public int Maxid()
        {
            return DB.ExecuteScalar("select max(id) from e_class");
        }

        /// <summary>
        /// 按上级重写 parentpath: 从第一级到本分类的 id, 逗号分隔
        /// </summary>
        public void UpdateParentpath(int maxid)
        {
            Parentpath("e_class", maxid);
        }

        internal static void Parentpath(string table, int id)
        {
            DataRow dr = DB.ExeDataRow("select p.parentpath from " + table + " a inner join " + table + " p on p.id=a.parentid where a.id=" + id, null);
            DB.ExecuteNonQuery("update " + table + " set parentpath=@parentpath where id=" + id,
                new SqlParameter[] { new SqlParameter("@parentpath", (dr == null ? "" : dr[0] + ",") + id) });
        }

        /// <summary>
        /// 分类的 parentpath, 没有时为空
        /// </summary>
        public static string Classpath(int Classid)
        {
            DataRow dr = DB.ExeDataRow("select parentpath from e_class where id=" + Classid, null);
            return dr == null ? "" : dr[0].ToString();
        }

        /// <summary>
        /// 最大级数
        /// </summary>
        public static int Depth()
        {
            return DB.ExecuteScalar("select max(depth) from e_class");
        }
    }
}
