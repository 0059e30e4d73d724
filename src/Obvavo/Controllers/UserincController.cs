/*
 * Serves small partial views and pages used inside the site's layouts. The two calendar actions
 * parse an issue date, load the day data for that month and the overall earliest and latest issue
 * dates, and render the same kind of partial. Docup fills defaults for an upload widget. The two
 * user-info actions pass the request host, encrypted, to their views.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.Routing;
using System.Data.SqlClient;

using Mvccom;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using MvcViewEngine;
using Newtonsoft.Json;

namespace Obvavo.Controllers {
    public class UserincController : ApplicationController {
        #region 日历
        /// <summary>
        /// 日历
        /// </summary>
        /// <param name="idate">刊期</param>
         [OutputCache(Duration = 6900, VaryByParam = "none", VaryByCustom = "skincache")]
        public ActionResult Calendarqi(string idate) {
            Response.Cache.SetOmitVaryStar(true);
            ViewData["issuedate"] = idate;
            // Only the year and month of idate matter for the day data; the full string is still
            // handed to the view as the selected issue date.
            DateTime issuedate = Fun.Totime(idate);
            int year = issuedate.Year;
            int month = issuedate.Month;
            ViewData["days"] = E_eachqibll.Getdays(year, month);
            // Earliest and latest issue dates let the view bound the calendar across all issues,
            // not just this month.
            ViewData["maxissuedate"] = E_eachqibll.Maxissuedate();
            ViewData["minissuedate"] = E_eachqibll.Minissuedate();
            return PartialView();
        }


        /// <summary>
        /// Same work as Calendarqi; only the cache duration and the partial view it resolves
        /// differ.
        /// </summary>
        [OutputCache(Duration = 6500, VaryByParam = "none", VaryByCustom = "skincache")]
        public ActionResult Calendarqi2(string idate) {
            Response.Cache.SetOmitVaryStar(true);
            ViewData["issuedate"] = idate;
            DateTime issuedate = Fun.Totime(idate);
            int year = issuedate.Year;
            int month = issuedate.Month;
            ViewData["days"] = E_eachqibll.Getdays(year, month);
            ViewData["maxissuedate"] = E_eachqibll.Maxissuedate();
            ViewData["minissuedate"] = E_eachqibll.Minissuedate();
            return PartialView();
        }

        #endregion

       
        #region 文档上传
        public ActionResult Docup(string upurl, string inputname, string width, string extname) {
            // Missing parameters fall back to defaults, e.g. no inputname gives "doc", so the
            // widget id becomes "docup".
            if (upurl == null) { upurl = ""; }
            if (inputname == null) { inputname = "doc"; }
            if (width == null) { width = "0"; }
            if (extname == null) { extname = "doc"; }
            ViewData["upurl"] = upurl;
            ViewData["inputname"] = inputname; ViewData["idname"] = inputname + "up";
            ViewData["width"] = width; ViewData["extname"] = extname;
            return PartialView("Docup");

        }

        #endregion;

 #region 用户详细信息使用认证访问
        /// <summary>
        /// 用户详细信息使用认证访问
        /// </summary>
        public ActionResult Userinfo() {
            string host = Request.Url.Host.ToLower();
            // The lowercased host is encrypted with the key from Fun.Encrypt_Pass, so the view
            // only ever sees the encrypted form.
            host = Fun.Encrypt(host, Fun.Encrypt_Pass());
            ViewData["host"] = host;

            return View();
        }

        public ActionResult UserinfoContent() {
            // Same host encryption as Userinfo, rendered through this action's own view.
            string host = Request.Url.Host.ToLower();
            host = Fun.Encrypt(host, Fun.Encrypt_Pass());
            ViewData["host"] = host;

            return View();
        }


        #endregion
        
    }
}
