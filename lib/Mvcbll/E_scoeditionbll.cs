/*
 * Records one score for a page in e_scoedition and returns the page's rater count and average
 * through ref arguments.
 */
using System;
using System.Data;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 版面的评分 (e_scoedition)
    /// </summary>
    public class E_scoeditionbll
    {
        /// <summary>
        /// 记下一次评分, 返回版面的平均分和评分人数
        /// </summary>
        public void Insert(int editionid, int userid, int point, ref decimal totalpoint, ref int totaluser)
        {
            DB.ExecuteNonQuery("insert into e_scoedition (editionid,userid,point) values (" + editionid + "," + userid + "," + point + ")");
            DataRow dr = DB.ExeDataRow("select count(*),isnull(sum(point),0) from e_scoedition where editionid=" + editionid, null);
            totaluser = Fun.Toint(dr[0]);
            // The row just inserted makes the count at least 1. For example, a sum of 13 from 3
            // raters gives 4.3.
            totalpoint = Math.Round((decimal)Fun.Toint(dr[1]) / totaluser, 1);
        }
    }
}
