using System;
using System.Data;
using System.Data.SqlClient;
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

        /// <summary>
        /// 最大的总期号
        /// </summary>
        public static int Totalqi
        {
            get { return DB.ExecuteScalar("select max(totalqi) from e_eachqi"); }
        }

        /// <summary>
        /// 该总期号是否已添加
        /// </summary>
        public static bool IsQiTotalqi(int totalqi)
        {
            return DB.ExecuteScalar("select count(id) from e_eachqi where totalqi=" + totalqi) > 0;
        }

        private const string Fields = "startdate,enddate,totalqi,nowyear,nowmonth,nowday,y_qi,issuedate,isshow,qiname,qipic,downpic,ispicurl,downpicurl,downpdf,ispdfurl,downpdfurl,qilink";

        private static SqlParameter[] Parms(object[] values)
        {
            string[] names = (Fields + ",id").Split(',');
            SqlParameter[] parms = new SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                parms[i] = new SqlParameter("@" + names[i], values[i]);
            }
            return parms;
        }

        /// <summary>
        /// 添加一期
        /// </summary>
        public static void Insert(string startdate, string enddate, int totalqi, int nowyear, int nowmonth, int nowday, int y_qi, DateTime issuedate, int isshow, string qiname, string qipic, string downpic, int ispicurl, string downpicurl, string downpdf, int ispdfurl, string downpdfurl, string qilink)
        {
            DB.ExecuteNonQuery("insert into e_eachqi (" + Fields + ") values (@" + Fields.Replace(",", ",@") + ")",
                Parms(new object[] { startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, downpdf, ispdfurl, downpdfurl, qilink }));
        }

        /// <summary>
        /// 修改一期
        /// </summary>
        public static void Update(string startdate, string enddate, int totalqi, int nowyear, int nowmonth, int nowday, int y_qi, DateTime issuedate, int isshow, string qiname, string qipic, string downpic, int ispicurl, string downpicurl, string downpdf, int ispdfurl, string downpdfurl, string qilink, int id)
        {
            string set = "";
            foreach (string f in Fields.Split(','))
            {
                set += (set == "" ? "" : ",") + f + "=@" + f;
            }
            DB.ExecuteNonQuery("update e_eachqi set " + set + " where id=@id",
                Parms(new object[] { startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, downpdf, ispdfurl, downpdfurl, qilink, id }));
        }

        /// <summary>
        /// 删除一期: 还有版面或文章时不删除, 返回 0
        /// </summary>
        public static int Delqi(int id)
        {
            if (DB.ExecuteScalar("select count(id) from e_eachedition where qiid=" + id) + DB.ExecuteScalar("select count(id) from e_news where qiid=" + id) > 0)
            {
                return 0;
            }
            return DB.ExecuteNonQuery("delete from e_eachqi where id=" + id);
        }

        /// <summary>
        /// 期的名称: 第N期(yyyy/MM/dd), 没有时为 ""
        /// </summary>
        public static string Eachissuedate(int qiid)
        {
            DataRow dr = DB.ExeDataRow("select totalqi,issuedate from e_eachqi where id=" + qiid, null);
            return dr == null ? "" : "第" + dr[0] + "期(" + Fun.Totime(dr[1]).ToString("yyyy/MM/dd") + ")";
        }

        /// <summary>
        /// 设置本期的缩略图 (第一版的缩略图)
        /// </summary>
        public static void UpdateDownpic(string pagemap, int qiid)
        {
            DB.ExecuteNonQuery("update e_eachqi set downpic=@downpic where id=" + qiid, new SqlParameter[] { new SqlParameter("@downpic", pagemap) });
        }
    }
}
