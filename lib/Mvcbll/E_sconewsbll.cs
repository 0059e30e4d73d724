/*
 * Recomputes an article's score from its comments in e_ping that carry a point above 0, and stores
 * the sum, average and count in e_sconews.
 */
using System;
using System.Data;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 文章的评分 (e_sconews), 由带评分的评论计算
    /// </summary>
    public class E_sconewsbll
    {
        /// <summary>
        /// 重新计算文章的平均分和评分人数
        /// </summary>
        public void addAverage_news(int newsid, ref decimal Average, ref int Reads)
        {
            DataRow dr = DB.ExeDataRow("select count(*),isnull(sum(point),0) from e_ping where point>0 and newsid=" + newsid, null);
            Reads = Fun.Toint(dr[0]);
            int point = Fun.Toint(dr[1]);
            // With no scored comments the average is 0 instead of a division; 9 points over 2
            // comments give 4.5.
            Average = Reads == 0 ? 0 : Math.Round((decimal)point / Reads, 2);
            // Invariant culture keeps a dot as the decimal mark inside the SQL text.
            string avg = Average.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string values = "point=" + point + ",average=" + avg + ",reads=" + Reads;
            // An update that touches no row means there is no score row yet, so one is inserted.
            if (DB.ExecuteNonQuery("update e_sconews set " + values + " where newsid=" + newsid) == 0)
            {
                DB.ExecuteNonQuery("insert into e_sconews (newsid,point,average,reads) values (" + newsid + "," + point + "," + avg + "," + Reads + ")");
            }
        }
    }
}
