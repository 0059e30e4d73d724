/*
 * Reads and rewrites rows of the mvc_area region tree. Each row keeps its parent in parentid, its
 * level in depth, and the comma-separated ids of all its ancestors in parentpath. Classpath feeds
 * Cnnames, which loads the region and every ancestor in one query and joins their names top-down.
 * UpdateParentpath rebuilds one row's path from the path stored on its parent, so parents must be
 * rewritten before their children. Every lookup by a single id binds its parameter through Idparm.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 地区 (mvc_area): 根级 depth 为 0, parentpath 为 0 与各级上级的 areaid, 逗号分隔
    /// </summary>
    public class Mvc_area
    {
        private static SqlParameter[] Idparm(int id)
        {
            // Builds a new one-element array with a single int @id on every call, so each command
            // gets its own parameter array.
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = id;
            return parms;
        }

        /// <summary>
        /// 地区的 parentpath, 没有时为空
        /// </summary>
        public static string Classpath(int areaid)
        {
            DataRow dr = DB.ExeDataRow("select parentpath from mvc_area where areaid=@id", Idparm(areaid));
            // A missing row gives "", and Cnnames then returns "" as well.
            return dr == null ? "" : dr[0].ToString();
        }

        /// <summary>
        /// 地区及各级上级的名称 (从上到下连在一起), 没有时为空
        /// </summary>
        public static string Cnnames(int id)
        {
            string path = Classpath(id);
            string names = "";
            if (path != "")
            {
                // The ancestor ids and the region's own id go straight into the IN list. For
                // example, path "0,3,17" for id 25 gives "in (0,3,17,25)". Ordering by depth puts
                // the top level first, so the names join from top to bottom.
                foreach (DataRow dr in DB.ExecuteReader("select cnname from mvc_area where areaid in (" + path + "," + id + ") order by depth", null).Rows)
                {
                    names += dr[0];
                }
            }
            return names;
        }

        /// <summary>
        /// 最大级数
        /// </summary>
        public static int Depth()
        {
            return DB.ExecuteScalar("select max(depth) from mvc_area");
        }

        /// <summary>
        /// 最大 areaid (areaid 不是自增列)
        /// </summary>
        public static int Maxareaid()
        {
            return DB.ExecuteScalar("select max(areaid) from mvc_area");
        }

        /// <summary>
        /// 下级地区 (areaid, cnname)
        /// </summary>
        public static DataTable Sel_all(int parent)
        {
            return DB.ExecuteReader("select areaid,cnname from mvc_area where parentid=@id order by sortid", Idparm(parent));
        }

        /// <summary>
        /// 所有地区的 areaid, parentpath
        /// </summary>
        public static DataTable Sel_area2()
        {
            return DB.ExecuteReader("select areaid,parentpath from mvc_area", null);
        }

        /// <summary>
        /// 有下级时返回一行
        /// </summary>
        public static DataTable Sel_areaid(int tempid)
        {
            // Returns at most one row; an empty table means the region has no children.
            return DB.ExecuteReader("select top 1 areaid from mvc_area where parentid=@id", Idparm(tempid));
        }

        /// <summary>
        /// 修改级数
        /// </summary>
        public static void Update(int depth, string areaid)
        {
            // The areaid text is turned into an int by Fun.Toint before binding, while depth is
            // written into the SQL text as a number.
            DB.ExecuteNonQuery("update mvc_area set depth=" + depth + " where areaid=@id", Idparm(Fun.Toint(areaid)));
        }

        /// <summary>
        /// 按上级重写 parentpath
        /// </summary>
        public void UpdateParentpath(int areaid)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@parentpath", SqlDbType.NVarChar, 255) };
            parms[0].Value = areaid;
            // The self-join finds the row's parent through parentid and reads the parent's own
            // areaid and parentpath.
            DataRow dr = DB.ExeDataRow("select p.areaid,p.parentpath from mvc_area a inner join mvc_area p on p.areaid=a.parentid where a.areaid=@id", parms);
            // A parent with path "0,3" and id 17 gives "0,3,17". No parent row, as for a top-level
            // region, gives "0". The same array then serves the update, with @id still set.
            parms[1].Value = dr == null ? "0" : dr["parentpath"] + "," + dr["areaid"];
            DB.ExecuteNonQuery("update mvc_area set parentpath=@parentpath where areaid=@id", parms);
        }
    }
}
