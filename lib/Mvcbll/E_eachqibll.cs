using System;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 期数 (e_eachqi)
    /// </summary>
    public class E_eachqibll
    {
        private static string Issuedate(string sql)
        {
            System.Data.DataRow dr = DB.ExeDataRow(sql, null);
            return dr == null || dr[0] == DBNull.Value ? "" : Convert.ToDateTime(dr[0]).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 一期的日期 yyyy-MM-dd, 没有时为 ""
        /// </summary>
        public static string Issuedate(int qi)
        {
            return Issuedate("select issuedate from e_eachqi where id=" + qi);
        }

        /// <summary>
        /// 最新一期 (已发布) 的日期 yyyy-MM-dd, 没有时为 ""
        /// </summary>
        public static string Maxissuedate()
        {
            return Issuedate("select max(issuedate) from e_eachqi where isshow=1");
        }

        /// <summary>
        /// 最早一期 (已发布) 的日期
        /// </summary>
        public static string Minissuedate()
        {
            return Issuedate("select min(issuedate) from e_eachqi where isshow=1");
        }
    }
}
