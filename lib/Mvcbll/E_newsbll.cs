using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 每期的文章 (e_news, 内容在 mvc_info)
    /// </summary>
    public class E_newsbll
    {
        /// <summary>
        /// 文章的标题, 没有时为 ""
        /// </summary>
        public static string Newstitle(int newsid)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = newsid;
            DataRow dr = DB.ExeDataRow("select b.title from e_news as a inner join mvc_info as b on a.infoid=b.id where a.id=@id", parms);
            return dr == null ? "" : dr[0].ToString();
        }

        /// <summary>
        /// 新闻分类下是否有文章
        /// </summary>
        public static bool Isnews_classid(int id)
        {
            return DB.ExecuteScalar("select count(id) from e_news where classid=" + id) > 0;
        }
    }
}
