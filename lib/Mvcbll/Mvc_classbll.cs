using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 新闻网站 (实时库, DBIP) 的新闻分类 (mvc_class)
    /// </summary>
    public static class Mvc_classbll
    {
        /// <summary>
        /// 分类的目录名 (classen), 没有时为 ""
        /// </summary>
        public static string oneclassen(int classid)
        {
            using (SqlDataReader dr = DBIP.DataReader("select classen from mvc_class where id=" + classid, null))
            {
                return dr.Read() ? dr[0].ToString() : "";
            }
        }
    }
}
