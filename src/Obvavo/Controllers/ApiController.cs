using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Text.RegularExpressions;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Data.SqlClient;
using System.Web.Security;

using Mvcmode;
using Mvccom;
using Mvcbll;
using FeiShareLibrary;
using Newtonsoft.Json;


namespace Obvavo.Controllers
{
    /// <summary>
    /// Endpoints for the reading app and for WeChat pages. Most write the body straight to the
    /// response and return EmptyResult, so no view runs.
    /// </summary>
    public class ApiController : ApplicationController
    {
        #region 接口层

        //
        // GET: /api/Pagelist
        [OutputCache(VaryByParam = "none", Duration = 1265, VaryByCustom = "usercache",Order=1)]
        [LoginFilter(Order = 2)]
        public ActionResult Pagelist(string id)
        {
            // Cached copies are served before any filter runs, so LoginFilter acts only on a cache
            // miss. Entries differ by URL path and by the usercache custom string.
            int eachqiid = FeiShareLibrary.Fun.Toint(id);
            // Drops the "Vary: *" header so that clients can reuse the cached copy too.
            Response.Cache.SetOmitVaryStar(true);

            if (eachqiid == 0)
            {
                Response.Write("参数错误！");
                return new EmptyResult();
            }
            // A warning longer than five characters means the trial has ended; that text is sent
            // instead of the data.
            string s_warn = VersionLimit.TrialFinish();
            if (s_warn.Length > 5)
            {
                Response.Write(s_warn);
                return new EmptyResult();
            }

            string Webd = ViewData["Webd"].ToString();
            //报检期
            Mvcmode.E_eachqi eachqi = new Mvcmode.E_eachqi();
            eachqi = E_eachqibll.eachqi(eachqiid);

            ApiPage mypage = new ApiPage();
            mypage.Eachqi = eachqi;
           
            List<Mvcmode.E_eachedition> editions = new List<Mvcmode.E_eachedition>();
            // Price types 5, 6 and 7 and the mobile site use the first edition builder; every
            // other setup uses the _PCBAO one. The issue date is passed as a short date string in
            // the server culture.
            int pricetype = FeiShareLibrary.Data.PriceType;
            if (pricetype == 5
                || pricetype == 6
                || pricetype == 7
                || FeiShareLibrary.Fun.IsMobileWeb == "1")
            {
                editions = E_eacheditionbll.EditionlistAddnews(eachqiid, eachqi.Issuedate.ToShortDateString());
            }
            else
            {
                editions = E_eacheditionbll.EditionlistAddnews_PCBAO(eachqiid, eachqi.Issuedate.ToShortDateString());
            }

            mypage.editions = editions;

            // Null and default-valued members are left out, so clients must read a missing key as
            // 0, false or null. DateFormatString takes precedence over DateFormatHandling, so
            // dates come out as plain text in that pattern.
            JsonSerializerSettings jsSettings = new JsonSerializerSettings();
            jsSettings.NullValueHandling = NullValueHandling.Ignore;
            jsSettings.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsSettings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            jsSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";

            string reststr = JsonConvert.SerializeObject(mypage, Newtonsoft.Json.Formatting.Indented, jsSettings);
            Response.Write(reststr);

            return new EmptyResult();
        }

        //
        // GET: /api/Allqi
        [LoginFilter(Order = 2)]
        [OutputCache(VaryByParam = "none", Duration = 1260, VaryByCustom = "usercache",Order=1)]
        public ActionResult Allqi()
        {


            // Same trial check as Pagelist. AllqiJson already returns JSON, which is written
            // unchanged.
            string s_warn = VersionLimit.TrialFinish();
            if (s_warn.Length > 5)
            {
                Response.Write(s_warn);
                return new EmptyResult();
            }

            //搜索条件
            string strjson = E_eachqibll.AllqiJson();
            Response.Write(strjson);

            return new EmptyResult();
        }

        //
        // GET: /api/UpdateRelease
        public ActionResult UpdateRelease()
        {
            // Today is the server's local date, and it decides which issue gets published.
            string today = System.DateTime.Now.ToString("yyyy-MM-dd");
            Mvcmode.E_eachqi eachqicur = new Mvcmode.E_eachqi();

            eachqicur = E_eachqibll.getqicur(today);
            //没发布且日期大于，执行发布操作。

            if (eachqicur.Id > 0 && eachqicur.Isshow == false)
            {
                // Only a hidden issue is published. An issue already shown leaves data and caches
                // untouched and gets the answer 0.
                E_eachqibll.UpdateIsshow(1, eachqicur.Id);

                //删除之前的栏目缓存
                ResetApp ra = new ResetApp();
                // Cleared after Isshow changes so that cached menus and lists pick up the new
                // issue.
                ra.ResetApplication();
                Response.Write("1");
            }
            else
            {
                Response.Write("0");
            }

            return new EmptyResult();
        }
        //
        // GET: /api/QiList
        [LoginFilter(Order = 2)]
        [OutputCache(VaryByParam = "none", Duration = 1260, VaryByCustom = "usercache",Order=1)]
        public ActionResult QiList()
        {


            string s_warn = VersionLimit.TrialFinish();
            if (s_warn.Length > 5)
            {
                Response.Write(s_warn);
                return new EmptyResult();
            }

            //搜索条件
            List<Mvcmode.E_eachqi> qis = E_eachqibll.qilist(0, 0);
            // Wrapped so the JSON has a single allqis key holding the qilist(0, 0) result.
            ApiQi apiqi = new ApiQi(); 
            apiqi.allqis = qis;

            JsonSerializerSettings jsSettings = new JsonSerializerSettings();
            jsSettings.NullValueHandling = NullValueHandling.Ignore;
            jsSettings.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsSettings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            jsSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";

            string strjson = JsonConvert.SerializeObject(apiqi, Newtonsoft.Json.Formatting.Indented, jsSettings);
            Response.Write(strjson);

            return new EmptyResult();
        }
        //
        // GET: /api/GetWeixinInfo
        public ActionResult GetWeixinInfo()
        {
            Response.Cache.SetOmitVaryStar(true);
            string s_warn = VersionLimit.TrialFinish();
            if (s_warn.Length > 5)
            {
                Response.Write(s_warn);
                return new EmptyResult();
            }

            // Must be set before Request.Form is first read, or posted url values decode with the
            // default encoding.
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");

            string url = "http://www.newsstand.example/";
            if (Request.QueryString["url"] != null)
            {
                url = Request.QueryString["url"].ToString();
            }

            // A posted url overrides the query string. With neither, the site home address is
            // signed.
            if (Request.Form["url"] != null)
            {
                url = Request.Form["url"].ToString();
            }

            //微信计算公众号登录标识
            Mvcbll.Weixinbll weixin = new Mvcbll.Weixinbll();
            Mvcmode.Weixin wxlogin = new Mvcmode.Weixin();

            // The JS-SDK signature is tied to the exact page URL, so url must be the address of
            // the page that calls wx.config.
            wxlogin = weixin.getSignPackage(url);

            JsonSerializerSettings jsSettings = new JsonSerializerSettings();
            jsSettings.NullValueHandling = NullValueHandling.Ignore;
            jsSettings.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsSettings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            jsSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";

            string strjson = JsonConvert.SerializeObject(wxlogin, Newtonsoft.Json.Formatting.Indented, jsSettings);
            Response.Write(strjson);

            return new EmptyResult();

            
        }

        /// <summary>
        /// Hands the stored WeChat access token or JS-API ticket as JSON to callers allowed by
        /// IsallowIP. Every other request gets an empty body.
        /// </summary>
        public ActionResult WeixinCache()
        {
            Response.Cache.SetOmitVaryStar(true);
            string cachekey = "";

            if (Request.QueryString["cachekey"] != null)
            {
                cachekey = Request.QueryString["cachekey"].ToString();
            }

            // Form values override query values, here and for hl below.
            if (Request.Form["cachekey"] != null)
            {
                cachekey = Request.Form["cachekey"].ToString();
            }

            string hl = "utf-8";
            if (Request.QueryString["hl"] != null)
            {
                hl = Request.QueryString["hl"].ToString();
            }

            if (Request.Form["hl"] != null)
            {
                hl = Request.Form["hl"].ToString();
            }

            // Only utf-8, gb2312 and gbk change the encodings; any other hl keeps the configured
            // ones.
            if (hl == "utf-8")
            {
                Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            }

            if (hl == "gb2312")
            {
                Request.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
            }

            if (hl == "gbk")
            {
                Request.ContentEncoding = System.Text.Encoding.GetEncoding("gbk");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("gbk");
            }



            string reststr = "";
            Mvcbll.Weixinbll weixin = new Mvcbll.Weixinbll();

            // Only the exact keys accesstoken and ticket produce any data.
            if (weixin.IsallowIP() == 1)
            {

                if (cachekey == "accesstoken")
                {
                    reststr = weixin.getAccessTokenJsonstring();
                }
                if (cachekey == "ticket")
                {
                    reststr = weixin.getJsApiTicketJsonstring();
                }
            }

            Response.Write(reststr);
            return new EmptyResult();
        }

        //
        // GET: /api/IosVersion
        public ActionResult IosVersion()
        {
            // Serialized with the same settings as the other endpoints, so zero and null fields
            // are absent from the output.
            Mvcmode.IosUpdate item = IosUpdatebll.Get();

            JsonSerializerSettings jsSettings = new JsonSerializerSettings();
            jsSettings.NullValueHandling = NullValueHandling.Ignore;
            jsSettings.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsSettings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            jsSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";

            string reststr = JsonConvert.SerializeObject(item, Newtonsoft.Json.Formatting.Indented, jsSettings);
            Response.Write(reststr);

            return new EmptyResult();
            
        }

        //
        // GET: /api/AndroidVersion
        public ActionResult AndroidVersion()
        {
            Mvcmode.AndroidUpdate item = AndroidUpdatebll.Get();

            JsonSerializerSettings jsSettings = new JsonSerializerSettings();
            jsSettings.NullValueHandling = NullValueHandling.Ignore;
            jsSettings.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsSettings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            jsSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";

            string reststr = JsonConvert.SerializeObject(item, Newtonsoft.Json.Formatting.Indented, jsSettings);
            Response.Write(reststr);

            return new EmptyResult();
            
        }


        //
        // GET: /api/Weixindemo
        public ActionResult Weixindemo()
        {
            // Set before any Request value is read so that url and title decode as UTF-8.
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            string Webd = ViewData["Webd"].ToString();

            #region 忽略token响应
            // WeChat server verification sends echostr and expects it back; it is HTML-encoded
            // before it is written.
            if (Request["echostr"] != null)
            {
                Response.Write(HttpUtility.HtmlEncode(Request["echostr"].ToString()));
                return new EmptyResult();
            }
            #endregion

            string url = "http://www.newsstand.example/";
            string url2 = "http://www.newsstand.example/";

            string title = "示例新闻站";
            // isform stays 1 only when no url is passed, which keeps the default url and title.
            int isform = 1;
            if (Request.QueryString["url"] != null)
            {
                isform = 0;
                title = "";
                url = Request.QueryString["url"].ToString();
                url2 = FeiShareLibrary.Fun.Urldecode(Request.QueryString["url"].ToString()); 
            }

            if (Request.Form["url"] != null)
            {
                isform = 0;
                title = "";
                url = Request.Form["url"].ToString();
                url2 = FeiShareLibrary.Fun.Urldecode(Request.Form["url"].ToString()); 
            }

            ViewData["isform"] = isform;
            ViewData["url"] = url;
            ViewData["url2"] = url2;

            // Request[...] looks in the query string, the form, the cookies and the server
            // variables, in that order.
            if (Request["title"] != null)
            {
                title = FeiShareLibrary.Fun.Urldecode(Request["title"].ToString());
            }

            ViewData["title"] = title;

            string pic = "";
            if (Request["pic"] != null)
            {
                pic = FeiShareLibrary.Fun.Urldecode(Request["pic"].ToString());
            }

            pic = FeiShareLibrary.Fun.Urldecode("http://www.newsstand.example/UpData/2015/4/20150411494.jpg");

            ViewData["pic"] = pic;

            // A type of 0, which is also the value when the parameter is absent, renders with a
            // fresh signature package. Other values render the view without a model.
            int type = 0;
            if (Request["type"] != null)
            {
                type = FeiShareLibrary.Fun.Toint(Request["type"].ToString());
            }

            //微信计算公众号登录标识
            if (type == 0)
            {
                Mvcbll.Weixinbll weixin = new Mvcbll.Weixinbll();
                Mvcmode.Weixin wxlogin = new Mvcmode.Weixin();

                wxlogin = weixin.getSignPackage();

                return View("Weixindemo",wxlogin);
            }


            return View();

        }
        /// <summary> 
        /// 功能：检测字符串是否为手机号码 
        /// str：字符串参数 返回值：是手机号码就返回真，否则就返回假 
        /// </summary> 
        private bool IsValidMobile(string str)
        {
            // Matches one or more prefixes of 13x, 15x or 18x followed by exactly eight digits.
            // str must not be null, or IsMatch throws.
            Regex reg = new Regex(@"^(((13[0-9]{1})|(15[0-9]{1})|(18[0-9]{1}))+\d{8})$"); return reg.IsMatch(str);
        } 

        //
        // GET: /api/NoRight
        public ActionResult NoRight()
        {
            return View();
        }

        #endregion

    }
}
