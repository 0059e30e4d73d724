/*
 * Checks whether the logged-in member may read an issue and, when not, writes a JavaScript
 * redirect to the response. Members who are not logged in are sent to the login page. Logged-in
 * members are checked against the package periods stored for them in mvc_userreg.
 */
using System;
using System.Data;
using System.Web;
using FeiShareLibrary;
using Mvcbll;

namespace Mvccom
{
    /// <summary>
    /// 收费阅读
    /// </summary>
    public static class Fee
    {
        /// <summary>
        /// 会员的套餐期限 (mvc_userreg 的 starttime, endtime) 包含刊期日期时可以阅读;
        /// 否则输出转到登录或购买套餐的脚本
        /// </summary>
        public static void RightProcess(string fromurl, string issuedate)
        {
            HttpResponse response = HttpContext.Current.Response;
            if (!new Checklogin().Usercheck())
            {
                // The output is script text only, so the caller must place it where it runs as
                // JavaScript.
                response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                return;
            }
            DateTime day = Fun.Totime(issuedate);
            DataRow dr = DB.ExeDataRow("select starttime,endtime from mvc_userreg where userid=" + Fun.Toint(Usercookie.Getcookie("userid")), null);
            string[] starts = dr == null ? new string[0] : dr[0].ToString().Split(',');
            // starttime and endtime are parallel comma lists: the nth start pairs with the nth
            // end, and the loop stops at the end of the shorter list.
            string[] ends = dr == null ? new string[0] : dr[1].ToString().Split(',');
            for (int i = 0; i < starts.Length && i < ends.Length; i++)
            {
                DateTime start, end;
                // A pair that fails to parse is skipped. The first pair whose range contains the
                // issue date, ends included, returns with nothing written.
                if (DateTime.TryParse(starts[i], out start) && DateTime.TryParse(ends[i], out end) && day >= start && day <= end)
                {
                    return;
                }
            }
            // No row, no pairs, or no matching period all lead to the package page.
            response.Write("window.location.href='" + Fun.Webdirectory + "account/mypackage?fromurl=" + fromurl + "';");
        }
    }
}
