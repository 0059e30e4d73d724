using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;
using Mvcmode;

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
            // Covers both a missing row and a max or min over no rows, which returns NULL.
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

        internal static E_eachqi Model(DataRow dr)
        {
            // An issuedate that cannot be parsed becomes the current time through Totime.
            return new E_eachqi { Id = Fun.Toint(dr["id"]), Totalqi = Fun.Toint(dr["totalqi"]), Issuedate = Fun.Totime(dr["issuedate"]), Qiname = dr["qiname"].ToString(), Isshow = Convert.ToBoolean(dr["isshow"]) };
        }

        private static List<E_eachqi> List(string sql, SqlParameter[] parms)
        {
            List<E_eachqi> list = new List<E_eachqi>();
            foreach (DataRow dr in DB.ExecuteReader(sql, parms).Rows)
            {
                list.Add(Model(dr));
            }
            return list;
        }

        /// <summary>
        /// 一天的已发布刊期的条件 (参数 @y @m @d)
        /// </summary>
        internal static SqlParameter[] Dayparms(string yyyy, string mm, string dd)
        {
            SqlParameter[] parms = {
                new SqlParameter("@y", SqlDbType.Int),
                new SqlParameter("@m", SqlDbType.Int),
                new SqlParameter("@d", SqlDbType.Int)};
            // Non-numbers become 0, which matches no date.
            parms[0].Value = Fun.Toint(yyyy);
            parms[1].Value = Fun.Toint(mm);
            parms[2].Value = Fun.Toint(dd);
            return parms;
        }

        internal const string Daywhere = "isshow=1 and year(issuedate)=@y and month(issuedate)=@m and day(issuedate)=@d";

        /// <summary>
        /// 某天的已发布刊期, 没有时 Id 为 0
        /// </summary>
        public static E_eachqi getqi(string yyyy, string mm, string dd)
        {
            List<E_eachqi> list = List("select top 1 * from e_eachqi where " + Daywhere, Dayparms(yyyy, mm, dd));
            return list.Count > 0 ? list[0] : new E_eachqi();
        }

        public static E_eachqi getqi(string issuedate)
        {
            // An unparsable date becomes today through Totime, so this returns today's shown issue
            // if there is one.
            DateTime d = Fun.Totime(issuedate);
            return getqi(d.Year.ToString(), d.Month.ToString(), d.Day.ToString());
        }

        /// <summary>
        /// 最新一期, isshow 为 1 时只找已发布的; 没有时为 null
        /// </summary>
        public static E_eachqi Lastqi(int isshow)
        {
            // Issues with the same date are ordered by the higher id.
            List<E_eachqi> list = List("select top 1 * from e_eachqi" + (isshow == 1 ? " where isshow=1" : "") + " order by issuedate desc,id desc", null);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 最新的 topnum 期已发布刊期 (0 为全部)
        /// </summary>
        public static List<E_eachqi> qilist(int topnum, int mode)
        {
            // topnum 0 leaves out top, so every shown issue is returned.
            return List("select " + (topnum > 0 ? "top " + topnum : "") + " * from e_eachqi where isshow=1 order by issuedate desc,id desc", null);
        }

        /// <summary>
        /// 本期和以前各期 (共 count 期) 的 id, 逗号分隔
        /// </summary>
        public static string threeqiids(int qiid, int count)
        {
            // The issue itself is included when shown. An unknown qiid makes the subquery NULL,
            // and the result is "".
            List<string> ids = List("select top " + count + " * from e_eachqi where isshow=1 and issuedate<=(select issuedate from e_eachqi where id=" + qiid + ") order by issuedate desc", null).ConvertAll(q => q.Id.ToString());
            return string.Join(",", ids);
        }

        /// <summary>
        /// 上一期和下一期的网址, 没有时为 ""
        /// </summary>
        public static void QiNext(int Qiid, ref string preqihref, ref string nextqihref)
        {
            // {0} is the comparison and {1} the sort, so each query gets the nearest issue on its
            // side. Strict < and > skip issues that share the current date.
            string sql = "select top 1 * from e_eachqi where isshow=1 and issuedate{0}(select issuedate from e_eachqi where id=" + Qiid + ") order by issuedate {1}";
            List<E_eachqi> pre = List(string.Format(sql, "<", "desc"), null);
            List<E_eachqi> next = List(string.Format(sql, ">", "asc"), null);
            // Issuedate.ToString() uses the current culture's default format.
            preqihref = pre.Count > 0 ? Linkeachqi.eachqi(pre[0].Issuedate.ToString()) : "";
            nextqihref = next.Count > 0 ? Linkeachqi.eachqi(next[0].Issuedate.ToString()) : "";
        }

        /// <summary>
        /// 刊期名称: yyyy年MM月dd日, totalqi 大于 0 时加 第N期
        /// </summary>
        public static string eachqiname(string issuedate, int totalqi, int mode)
        {
            // totalqi of 0 or less adds no suffix.
            return Mvccom.Datetimeshow.Dateshow(Fun.Totime(issuedate), 4) + (totalqi > 0 ? " 第" + totalqi + "期" : "");
        }

        /// <summary>
        /// 刊期名称, issuedate 为它的日期 yyyy-MM-dd; 没有时都为 ""
        /// </summary>
        public static string Eachqin_year(int Qiid, ref string Eachclass_issuedate)
        {
            List<E_eachqi> list = List("select * from e_eachqi where id=" + Qiid, null);
            if (list.Count == 0)
            {
                // A missing issue leaves Eachclass_issuedate unchanged.
                return "";
            }
            Eachclass_issuedate = list[0].Issuedate.ToString("yyyy-MM-dd");
            return eachqiname(Eachclass_issuedate, list[0].Totalqi, 0);
        }

        /// <summary>
        /// 某年某月有已发布刊期的日, 逗号分隔
        /// </summary>
        public static string Getdays(int year, int month)
        {
            // Only @y and @m are used; the "0" for the day is never read.
            SqlParameter[] parms = Dayparms(year.ToString(), month.ToString(), "0");
            // Two issues on one day repeat that day, as in "3,3,17".
            return string.Join(",", List("select * from e_eachqi where isshow=1 and year(issuedate)=@y and month(issuedate)=@m order by issuedate", parms).ConvertAll(q => q.Issuedate.Day.ToString()));
        }

        /// <summary>
        /// 已发布刊期的分页列表, 页码参数 y; natimeorder 1 为按日期降序
        /// </summary>
        public static void Qipagelist(int type, int pagesize, string pagepath, int pageindex, int natimeorder, out List<E_eachqi> list, out int total, out string strpagemap)
        {
            total = DB.ExecuteScalar("select count(*) from e_eachqi where isshow=1");
            // There is at least one page even when total is 0, and pagesize must be above 0. For
            // example, total 25 with pagesize 10 gives 3 pages.
            int pagecount = Math.Max(1, (total + pagesize - 1) / pagesize);
            // Out-of-range pages are clamped: in that example 0 becomes 1 and 5 becomes 3.
            pageindex = Math.Max(1, Math.Min(pageindex, pagecount));
            DataTable dt = new DataTable();
            // The reader is loaded into a DataTable inside using, so it is closed before the rows
            // are used.
            using (SqlDataReader dr = DB.mfpagedr("e_eachqi", "*", "issuedate", pagesize, pageindex, natimeorder, "isshow=1", "id"))
            {
                dt.Load(dr);
            }
            list = new List<E_eachqi>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(Model(row));
            }
            StringBuilder sb = new StringBuilder("共 " + total + " 期 ");
            for (int i = 1; i <= pagecount; i++)
            {
                // Page links replace the whole query string with y.
                sb.Append(i == pageindex ? "<b>" + i + "</b> " : "<a href=\"" + pagepath + "?y=" + i + "\">" + i + "</a> ");
            }
            strpagemap = sb.ToString();
        }

        /// <summary>
        /// 最大的总期号
        /// </summary>
        public static int Totalqi
        {
            get { return DB.ExecuteScalar("select max(totalqi) from e_eachqi"); }
        }

        /// <summary>
        /// 最后添加的一期的 id
        /// </summary>
        public static int Topid
        {
            get { return DB.ExecuteScalar("select max(id) from e_eachqi"); }
        }

        /// <summary>
        /// 该总期号是否已添加
        /// </summary>
        public static bool IsQiTotalqi(int totalqi)
        {
            return DB.ExecuteScalar("select count(id) from e_eachqi where totalqi=" + totalqi) > 0;
        }

        /// <summary>
        /// Insert and Update list their values in this order, so the value arrays and this list
        /// must stay matched.
        /// </summary>
        private const string Fields = "startdate,enddate,totalqi,nowyear,nowmonth,nowday,y_qi,issuedate,isshow,qiname,qipic,downpic,ispicurl,downpicurl,downpdf,ispdfurl,downpdfurl,qilink";

        /// <summary>
        /// 添加一期
        /// </summary>
        public static void Insert(string startdate, string enddate, int totalqi, int nowyear, int nowmonth, int nowday, int y_qi, DateTime issuedate, int isshow, string qiname, string qipic, string downpic, int ispicurl, string downpicurl, string downpdf, int ispdfurl, string downpdfurl, string qilink)
        {
            // The replace turns "a,b" into "@a,@b", one parameter per field.
            DB.ExecuteNonQuery("insert into e_eachqi (" + Fields + ") values (@" + Fields.Replace(",", ",@") + ")",
                DB.Parms(Fields, new object[] { startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, downpdf, ispdfurl, downpdfurl, qilink }));
        }

        /// <summary>
        /// 修改一期
        /// </summary>
        public static void Update(string startdate, string enddate, int totalqi, int nowyear, int nowmonth, int nowday, int y_qi, DateTime issuedate, int isshow, string qiname, string qipic, string downpic, int ispicurl, string downpicurl, string downpdf, int ispdfurl, string downpdfurl, string qilink, int id)
        {
            string set = "";
            foreach (string f in Fields.Split(','))
            {
                // Builds "a=@a,b=@b"; id is appended after the fields for the where clause.
                set += (set == "" ? "" : ",") + f + "=@" + f;
            }
            DB.ExecuteNonQuery("update e_eachqi set " + set + " where id=@id",
                DB.Parms(Fields + ",id", new object[] { startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, downpdf, ispdfurl, downpdfurl, qilink, id }));
        }

        /// <summary>
        /// 删除一期: 还有版面或文章时不删除, 返回 0
        /// </summary>
        public static int Delqi(int id)
        {
            // An issue with editions or news is kept and 0 is returned. Otherwise the deleted row
            // count comes back, which is also 0 when the id is missing.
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

        /// <summary>
        /// 用第一版的图片设置本期的封面图 (qipic) 和缩略图 (downpic)
        /// </summary>
        public static void UpdateDown_Qipic(string pcname, string mobiletname, int qiid)
        {
            // qipic takes pcname and downpic takes mobiletname.
            DB.ExecuteNonQuery("update e_eachqi set qipic=@qipic,downpic=@downpic where id=" + qiid,
                new SqlParameter[] { new SqlParameter("@qipic", pcname), new SqlParameter("@downpic", mobiletname) });
        }

        /// <summary>
        /// 一期 (包括未发布的), 没有时 Id 为 0
        /// </summary>
        public static E_eachqi eachqi(int id)
        {
            List<E_eachqi> list = List("select * from e_eachqi where id=" + id, null);
            return list.Count > 0 ? list[0] : new E_eachqi();
        }

        /// <summary>
        /// 某天 (yyyy-MM-dd) 最后添加的一期, 包括未发布的 (定时发布用); 没有时 Id 为 0
        /// </summary>
        public static E_eachqi getqicur(string today)
        {
            DateTime d = Fun.Totime(today);
            // There is no isshow filter, so hidden issues count, and the newest id wins.
            List<E_eachqi> list = List("select top 1 * from e_eachqi where year(issuedate)=@y and month(issuedate)=@m and day(issuedate)=@d order by id desc", Dayparms(d.Year.ToString(), d.Month.ToString(), d.Day.ToString()));
            return list.Count > 0 ? list[0] : new E_eachqi();
        }

        /// <summary>
        /// 发布 (1) 或隐藏 (0) 一期
        /// </summary>
        public static void UpdateIsshow(int isshow, int id)
        {
            DB.ExecuteNonQuery("update e_eachqi set isshow=" + isshow + " where id=" + id);
        }

        /// <summary>
        /// 所有已发布刊期的 JSON: {"allqi": [ {"id", "issuedate", "totalqi", "qiname", "qilink"} ] }
        /// </summary>
        public static string AllqiJson()
        {
            // qilist(0, 0) gives every shown issue, newest first.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new { allqi = qilist(0, 0).ConvertAll(q => new { id = q.Id, issuedate = q.Issuedate.ToString("yyyy-MM-dd"), totalqi = q.Totalqi, qiname = q.Qiname, qilink = Linkeachqi.eachqi(q.Issuedate.ToString()) }) });
        }
    }
}
