/*
 * Decides the trial and free-version limits. Setupdate takes the install date from the earliest
 * mvc_admin row, and Trialover combines it with the key check. TrialFinish (front end) and
 * ForYearFinish (back end) each turn Trialover into a message string. FreeLimit instead writes
 * straight to the current response and ends it.
 */
using System;
using System.Data;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 授权检查: 没有正确授权码时为试用版, 安装 30 天后到期; 免费版不能使用部分功能
    /// </summary>
    public static class VersionLimit
    {
        /// <summary>
        /// 安装日期: 第一个管理员帐号的添加日期
        /// </summary>
        private static DateTime Setupdate
        {
            get
            {
                DataRow dr = DB.ExeDataRow("select top 1 inputdate from mvc_admin order by id", null);
                // No admin row, or a null date, falls back to now, which keeps the 30-day window
                // open.
                return dr == null || dr[0] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(dr[0]);
            }
        }

        private static bool Trialover
        {
            // The trial is over only when Data.Key differs from Data.KeyReal and more than 30 days
            // have passed since setup; a matching key never expires. Each read runs the database
            // query again.
            get { return Data.Key != Data.KeyReal && DateTime.Now > Setupdate.AddDays(30); }
        }

        /// <summary>
        /// 前台: 试用期已过时返回提示, 否则为 ""
        /// </summary>
        public static string TrialFinish()
        {
            if (Trialover)
            {
                return "<div style=\"padding:40px;text-align:center;font-size:16px;color:#c00;\">" + Data.Bkname + " 数字报刊系统试用期已结束, 请联系我们购买授权!</div>";
            }
            return "";
        }

        /// <summary>
        /// 后台添加期数和版面: 使用期限已到时返回提示, 否则为 ""
        /// </summary>
        public static string ForYearFinish()
        {
            if (Trialover)
            {
                return "<script>alert('数字报刊系统使用期限已到, 不能再添加期数和版面, 请联系我们续费!');history.back();</script>";
            }
            return "";
        }

        /// <summary>
        /// 免费版不能使用的功能: 提示后回到 page 并结束; 没有提示时只输出说明
        /// </summary>
        public static void FreeLimit(string page, string msg, string id)
        {
            // Only ProductType 0 is limited; any other value returns without writing anything.
            if (Data.ProductType == 0)
            {
                HttpResponse response = HttpContext.Current.Response;
                if (msg == "")
                {
                    response.Write("当前版本不支持该功能!");
                }
                else
                {
                    // msg and page are placed inside the script text, so any quote in them becomes
                    // part of the script.
                    response.Write("<script>alert('" + msg + "');location.href='" + page + "';</script>");
                }
                // End stops the rest of the page from running after the message.
                response.End();
            }
        }
    }
}
