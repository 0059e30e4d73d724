using System.Data;
using System.Text;
using System.Web;
using FeiShareLibrary;
using Mvcmode;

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

        private static DataRowCollection Rows(string where)
        {
            return DB.ExecuteReader("select * from e_class where " + where + " order by sortid,id").Rows;
        }

        /// <summary>
        /// 分类的链接 (外部链接或分类列表)
        /// </summary>
        private static string Link(DataRow dr)
        {
            string url = E_settingbll.Int(dr["isrefer"]) == 1 ? dr["referurl"].ToString() : Linkclass.list(dr["classen"].ToString(), Fun.Toint(dr["id"]));
            return "<a href=\"" + url + "\">" + dr["classname"] + "</a>";
        }

        private static string Menu(string where, int currentclassid, string first)
        {
            StringBuilder sb = new StringBuilder("<ul>" + first);
            foreach (DataRow dr in Rows(where))
            {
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
            if (rows.Count == 0)
            {
                return;
            }
            string parentpath = rows[0]["parentpath"].ToString();
            eclass = new E_class { Classname = rows[0]["classname"].ToString(), Parentpath = parentpath == "" ? id.ToString() : parentpath };
            string[] ids = eclass.Parentpath.Split(',');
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
    }
}
