using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;
using System.Linq;

namespace Mvcbll
{
    /// <summary>
    /// 关于我们等单页栏目 (mvc_corp)
    /// </summary>
    public class Mvc_corp
    {
        /// <summary>
        /// 页脚的栏目链接
        /// </summary>
        public static string Con_About(int parentid)
        {
            string sql = "select id,classname,referurl,isrefer,classen from mvc_corp where parentid=@parentid order by sortid";
            SqlParameter[] parms = { new SqlParameter("@parentid", SqlDbType.Int) };
            parms[0].Value = parentid;
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in DB.ExecuteReader(sql, parms).Rows)
            {
                // With isrefer 1 the stored referurl is used as it is and opens in a new window.
                // Otherwise the link is built from classen.
                bool isrefer = E_settingbll.Int(dr["isrefer"]) == 1;
                string url = isrefer ? dr["referurl"].ToString() : Linkurl.about_link(dr["classen"].ToString());
                // The separator goes only between links, so one row gives one bare link and no
                // rows give an empty string.
                if (sb.Length > 0)
                {
                    sb.Append(" | ");
                }
                sb.Append("<a href=\"" + url + "\"" + (isrefer ? " target=\"_blank\"" : "") + ">" + dr["classname"] + "</a>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 栏目的路径: 从第一级到本栏目的 id, 逗号分隔
        /// </summary>
        public string Classpath(int corpid)
        {
            DataRow dr = DB.ExeDataRow("select parentpath from mvc_corp where id=" + corpid, null);
            // With no row or an empty parentpath, the path is the class's own id, as for a
            // top-level class.
            return dr == null || dr[0].ToString() == "" ? corpid.ToString() : dr[0].ToString();
        }

        /// <summary>
        /// 最大级数
        /// </summary>
        public int Depth()
        {
            return DB.ExecuteScalar("select max(depth) from mvc_corp");
        }

        /// <summary>
        /// 最后添加的栏目 id
        /// </summary>
        public int Topid()
        {
            return DB.ExecuteScalar("select max(id) from mvc_corp");
        }

        /// <summary>
        /// 按上级重写 parentpath
        /// </summary>
        public void UpdateParentpath(int parent)
        {
            E_classbll.Parentpath("mvc_corp", parent);
        }

        /// <summary>
        /// 添加栏目: 大图 map1, 小图 map2, isrefer 为外部链接的开关
        /// </summary>
        public void Insert(string classname, string classen, string classkey, string classdes, string content, string map1, string picurl, int parentid, int depth, int sortid, int isrefer, string referurl)
        {
            // The int columns are written into the SQL text. The text columns go through Parms,
            // and picurl is stored in map2.
            DB.ExecuteNonQuery("insert into mvc_corp (classname,classen,classkey,classdes,[content],map1,map2,parentid,depth,sortid,isrefer,referurl) values (@classname,@classen,@classkey,@classdes,@content,@map1,@map2," + parentid + "," + depth + "," + sortid + "," + isrefer + ",@referurl)",
                Parms(classname, classen, classkey, classdes, content, map1, picurl, referurl));
        }

        /// <summary>
        /// 修改栏目
        /// </summary>
        public void Update(string classname, string classen, string classkey, string classdes, string content, string map1, string picurl, int sortid, int isrefer, string referurl, int id)
        {
            DB.ExecuteNonQuery("update mvc_corp set classname=@classname,classen=@classen,classkey=@classkey,classdes=@classdes,[content]=@content,map1=@map1,map2=@map2,sortid=" + sortid + ",isrefer=" + isrefer + ",referurl=@referurl where id=" + id,
                Parms(classname, classen, classkey, classdes, content, map1, picurl, referurl));
        }

        /// <summary>
        /// Values must come in the order of names: the eight strings of Insert and Update. Fewer
        /// than eight values throws.
        /// </summary>
        private static SqlParameter[] Parms(params string[] values)
        {
            string[] names = { "classname", "classen", "classkey", "classdes", "content", "map1", "map2", "referurl" };
            // A null value is stored as an empty string, never as NULL.
            return names.Select((n, i) => new SqlParameter("@" + n, SqlDbType.NVarChar) { Value = values[i] ?? "" }).ToArray();
        }
    }
}
