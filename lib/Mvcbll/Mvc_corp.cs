using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;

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
                bool isrefer = E_settingbll.Int(dr["isrefer"]) == 1;
                string url = isrefer ? dr["referurl"].ToString() : Linkurl.about_link(dr["classen"].ToString());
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
            return dr == null || dr[0].ToString() == "" ? corpid.ToString() : dr[0].ToString();
        }
    }
}
