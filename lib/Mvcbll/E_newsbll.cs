using System;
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
        /// 修改期的发行日期后, 修改本期文章的发行日期
        /// </summary>
        public static void UpdateIssuedate(DateTime issuedate, int id)
        {
            DB.ExecuteNonQuery("update e_news set issuedate=@issuedate where qiid=" + id, new SqlParameter[] { new SqlParameter("@issuedate", issuedate) });
        }

        /// <summary>
        /// 版面 id 改到另一期时, 版面上的文章随之改到新的一期
        /// </summary>
        public void Update_Qi(int id, int qiid, int oldqiid)
        {
            DB.ExecuteNonQuery("update e_news set qiid=" + qiid + ",issuedate=(select issuedate from e_eachqi where id=" + qiid + ") where qiid=" + oldqiid + " and id in (select newsid from e_newsban where editionid=" + id + ")");
        }

        /// <summary>
        /// 期目录下是否有文章
        /// </summary>
        public static bool Isnews_qiclassid(int id)
        {
            return DB.ExecuteScalar("select count(id) from e_news where qiclid=" + id) > 0;
        }
    }
}
