/*
 * Reads one article's average score and rater count from e_sconews; an article with no score row
 * gets a default E_pinfonews.
 */
using System;
using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 文章的评分 (e_sconews)
    /// </summary>
    public class E_pinfonewsbll
    {
        public static E_pinfonews GetNewsFen(int newsid)
        {
            DataRow dr = DB.ExeDataRow("select average,reads from e_sconews where newsid=" + newsid, null);
            return dr == null ? new E_pinfonews() : new E_pinfonews { Average = Convert.ToDecimal(dr["average"]), Reads = Fun.Toint(dr["reads"]) };
        }
    }
}
