using System.Data;
using System.Text;
using FeiShareLibrary;
using Mvcmode;
using System.Data.SqlClient;

namespace Mvcbll
{
    /// <summary>
    /// 新闻分类 (e_class)
    /// </summary>
    public class E_classbll
    {
        /// <summary>
        /// 后台首页调用: 新闻分类每次都从数据库读取, 没有要预先读入的缓存
        /// </summary>
        public static void Classlist()
        {
        }

        /// <summary>
        /// where is pasted into the SQL as given, so callers build it from ids. Rows come sorted by
        /// sortid, then id.
        /// </summary>
        private static DataRowCollection Rows(string where)
        {
            return DB.ExecuteReader("select * from e_class where " + where + " order by sortid,id").Rows;
        }

        /// <summary>
        /// 分类的链接 (外部链接或分类列表)
        /// </summary>
        private static string Link(DataRow dr)
        {
            // When isrefer is 1 the link goes to referurl as stored; otherwise it goes to the
            // class list page.
            string url = E_settingbll.Int(dr["isrefer"]) == 1 ? dr["referurl"].ToString() : Linkclass.list(dr["classen"].ToString(), Fun.Toint(dr["id"]));
            return "<a href=\"" + url + "\">" + dr["classname"] + "</a>";
        }

        private static string Menu(string where, int currentclassid, string first)
        {
            StringBuilder sb = new StringBuilder("<ul>" + first);
            foreach (DataRow dr in Rows(where))
            {
                // The current class gets class="hover".
                sb.Append("<li" + (Fun.Toint(dr["id"]) == currentclassid ? " class=\"hover\"" : "") + ">" + Link(dr) + "</li>");
            }
            return sb.Append("</ul>").ToString();
        }

        /// <summary>
        /// 顶部菜单: 首页和第一级分类 (ishome 为 1 时首页为当前项)
        /// </summary>
        public string Con(int type, string ishome, int currentclassid)
        {
            return Menu("parentid=0", currentclassid, "<li" + (ishome == "1" ? " class=\"hover\"" : "") + "><a href=\"" + Fun.Webdirectory + "\">首页</a></li>");
        }

        /// <summary>
        /// 第一级分类 oneclassid 的下级分类
        /// </summary>
        public string Classlist(int type, int oneclassid, int currentclassid)
        {
            return Menu("parentid=" + oneclassid, currentclassid, "");
        }

        /// <summary>
        /// 分类的路径 (各级链接), 第一级分类的 id 和分类
        /// </summary>
        public static void Classoutstr(int id, int mode, ref string nowclassPath, ref string oneclassid, ref E_class eclass)
        {
            DataRowCollection rows = Rows("id=" + id);
            // An unknown class leaves every ref argument unchanged.
            if (rows.Count == 0)
            {
                return;
            }
            string parentpath = rows[0]["parentpath"].ToString();
            // An empty parentpath means a top-level class, and its own id stands in as the path.
            eclass = new E_class { Classname = rows[0]["classname"].ToString(), Parentpath = parentpath == "" ? id.ToString() : parentpath };
            string[] ids = eclass.Parentpath.Split(',');
            // For example, parentpath "3,7,12" gives oneclassid "3" and links for 3 > 7 > 12, one
            // query per link. A non-empty nowclassPath on entry gets a separator before the first
            // link.
            oneclassid = ids[0];
            foreach (string cid in ids)
            {
                nowclassPath += (nowclassPath == "" ? "" : "<span>&gt;</span>") + Classlink(Fun.Toint(cid));
            }
        }

        /// <summary>
        /// 分类的链接, 没有时为 ""
        /// </summary>
        public static string Classlink(int classid)
        {
            DataRowCollection rows = Rows("id=" + classid);
            return rows.Count == 0 ? "" : Link(rows[0]);
        }

        /// <summary>
        /// 有下级分类
        /// </summary>
        public static bool Ischildclass(int id)
        {
            return DB.ExecuteScalar("select count(id) from e_class where parentid=" + id) > 0;
        }

        /// <summary>
        /// 按上级重写 parentpath: 从第一级到本分类的 id, 逗号分隔
        /// </summary>
        public void UpdateParentpath(int maxid)
        {
            Parentpath("e_class", maxid);
        }

        /// <summary>
        /// table goes into the SQL as written, so any table with id, parentid and parentpath
        /// columns can use this.
        /// </summary>
        internal static void Parentpath(string table, int id)
        {
            // No row comes back when parentid matches nothing, as with 0 for a top-level class;
            // the path is then just the id.
            DataRow dr = DB.ExeDataRow("select p.parentpath from " + table + " a inner join " + table + " p on p.id=a.parentid where a.id=" + id, null);
            // A parent path of "3,7" and id 12 give "3,7,12". The parent's path must already be
            // current, so paths are rewritten from the top level down.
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

        /// <summary>
        /// 分类的名称, 没有时为 ""
        /// </summary>
        public static string Classns(int id, int mode)
        {
            DataRow dr = DB.ExeDataRow("select classname from e_class where id=" + id, null);
            return dr == null ? "" : dr[0].ToString();
        }
    }
}
