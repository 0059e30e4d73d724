/*
 * Serves small JavaScript, JSON, HTML and plain-text fragments to client-side calls of the e-paper
 * site; most actions write straight to Response and return EmptyResult or void, and a few render
 * views. The actions cover injected page scripts (attribution and title checks), reading-rights
 * gating, hit and vote counters, registration lookups, speech audio generation with player markup,
 * ad and edition views, date navigation JSON, and recharge-card payment. Decisions rest on shared
 * site settings (E_settingbll.Sitesetting, FeeConfig.Feesetting), product flags on Data, and the
 * user's cookies read through Usercookie. Many actions use OutputCache with VaryByParam "none", so
 * one cached body is returned whatever the query string holds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Mvcmode;
using Mvcbll;
using Mvccom;
using System.Collections.Generic;
using FeiShareLibrary;
using System.Text;
using Newtonsoft.Json;
namespace Obvavo.Controllers
{
    public class JqueryController : ApplicationController
    {
        /// <summary>
        /// Copied from the site settings each time the controller is created.
        /// </summary>
        public int typeid = E_settingbll.Sitesetting.E_type;
        /// <summary>
        /// Cached for about 3.5 hours with one copy for all query values; SetOmitVaryStar keeps
        /// ASP.NET from sending "Vary: *", which would stop other caches from storing the response.
        /// </summary>
        [OutputCache(Duration = 12500, VaryByParam = "none")]
        public ActionResult Powerby()
        {
            Response.Cache.SetOmitVaryStar(true);
            StringBuilder strtxt = new StringBuilder();
            // The script declares an empty getbkinfo stub and, after 300 ms, calls it and looks
            // for an element with id powerby. If that element is missing, or its lower-cased
            // innerHTML matches neither accepted attribution markup, the attribution text is
            // appended to the body. The two accepted variants differ only in how their attributes
            // are quoted, and either one passes.
            strtxt.Append(@"
          function getbkinfo(){return;};
          setTimeout(function(){
            getbkinfo(); 
            var powerby = document.getElementById(""powerby"");
            var powerstrshow = '制作单位：www.epaper-vendor.example(免费版请不要修改软件版权标识) <a title=""数字报刊解决方案提供商"" href=""http://www.epaper-vendor.example/"" target=""blank"">epaper-vendor.example</a>';
            var powerstr = '制作单位：<a title=""数字报刊解决方案提供商"" href=""http://www.epaper-vendor.example/"" target=""blank"">epaper-vendor.example</a>';
            var powerstr2 = '制作单位：<a title=数字报刊解决方案提供商 href=""http://www.epaper-vendor.example/"" target=blank>epaper-vendor.example</a>';
            if (powerby == null) {
                document.body.innerHTML+=powerstrshow;      
              //  console.log('1'+powerstr2);
            }
            else if (powerby.innerHTML.toLowerCase() != powerstr.toLowerCase() && powerby.innerHTML.toLowerCase() != powerstr2.toLowerCase()) {
                document.body.innerHTML+=powerstrshow;      
              //  console.log('2');
            }
          },300);
       ");

            // PriceType matters only when ProductType is 0; all other product types get just the
            // attribution script.
            int cklx = Data.PriceType;
            if (Data.ProductType == 0)
            {
                // For price types 5 and 6 a second getbkinfo declaration is appended to the same
                // script, and the later declaration replaces the stub. The timed call then fetches
                // JSONP banner data and puts the first entry's linked image into #bkinfo, or at
                // the end of the body when #bkinfo is absent.
                if (cklx == 5 || cklx == 6)
                {
                    strtxt.Append(@"var bkinfofile= ""http://www.epaper-vendor.example/jquery/bkinfo"";
        function getbkinfo(){
	    $.ajax({type: ""GET"",
		            async: false,  
		            url:bkinfofile,
		            dataType: ""jsonp"",
		            jsonp: ""callback"",  
		            jsonpCallback:""data"",  
		            success: function (json) { 
		                    if (json.info.length>0) { 
		                        var bkhref=json.info[0].httplink;
								var bkimgfile=json.info[0].imgfile;
								var bkalt=json.info[0].imgalt;
								var img53bk= '<a href=""'+bkhref+'"" target=""_blank"" style=""display:block;z-index:999""><img src=""'+bkimgfile+'"" alt=""'+bkalt+'"" style=""display:block;z-index:999"" /></a>'; 
								 var bkinfo = document.getElementById(""bkinfo"");
								 if (bkinfo == null) 
									  document.body.innerHTML+=img53bk;  
								 else
								 {
								      $('#bkinfo').html(img53bk);
									  $('#bkinfo').css({""display"":""block"" ,""z-index"":""999""});
								 }
		                    } 
		            }, error: function (json) { console.log(""jsonfile error"") }
		        }); } 
               ");
                }
            }
            // The script is written as raw text, and EmptyResult ensures that no view is rendered
            // after it.
            Response.Write(strtxt.ToString());
            strtxt = null;
            return new EmptyResult();
        }
        /// <summary>
        /// Two independent blocks run in turn. The first is login gating when Isuserlogin is 1, and
        /// the second is fee gating when Isfee is 1, so one request can pass through both. qiid is
        /// the issue id and numid the edition number. Output is JavaScript, or nothing when access
        /// is allowed.
        /// </summary>
        public ActionResult FeeRight()
        {
            // A limit of -1 means every edition needs a logged-in user. A positive N means only
            // editions numbered above N do, and any other value means no check. Example: AllNum 4
            // with numid 5 runs the check because 5 > 4, while numid 3 writes nothing.
            if (E_settingbll.Sitesetting.Isuserlogin == 1)
            {
                int issueid = 0;
                if (Request.QueryString["qiid"] != null)
                {
                    issueid = Fun.Toint(Request.QueryString["qiid"].ToString());
                }
                int editionid = 0;
                if (Request.QueryString["numid"] != null)
                {
                    editionid = Fun.Toint(Request.QueryString["numid"].ToString());
                }
                if (Request.QueryString["issuedate"] != null)
                {
                    Request.QueryString["issuedate"].ToString();
                }
                string fromurl = "";
                // The referrer becomes fromurl in the login redirect; it is an empty string when
                // the browser sent no referrer.
                if (HttpContext.Request.UrlReferrer != null)
                {
                    fromurl = HttpContext.Request.UrlReferrer.ToString();
                }
                // Issues other than Fun.Lastqiid follow the AllNum limit, and the latest issue
                // follows LastNum in the else branch.
                if (Fun.Lastqiid != issueid)
                {
                    if (FeeConfig.Feesetting.AllNum == -1)
                    {
                        Checklogin ucheck = new Checklogin();
                        bool isuserlogin = ucheck.Usercheck();
                        if (!isuserlogin)
                        {
                            // The output is one JavaScript statement that navigates the page to
                            // the login action and carries the referrer as fromurl.
                            Response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                        }
                    }
                    else if (FeeConfig.Feesetting.AllNum > 0)
                    {
                        if (editionid > FeeConfig.Feesetting.AllNum)
                        {
                            Checklogin ucheck = new Checklogin();
                            bool isuserlogin = ucheck.Usercheck();
                            if (!isuserlogin)
                            {
                                Response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                            }
                        }
                    }
                }
                else
                {
                    if (FeeConfig.Feesetting.LastNum == -1)
                    {
                        Checklogin ucheck = new Checklogin();

                        bool isuserlogin = ucheck.Usercheck();
                        if (!isuserlogin)
                        {
                            Response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                        }
                    }
                    else if (FeeConfig.Feesetting.LastNum > 0)
                    {
                        if (editionid > FeeConfig.Feesetting.LastNum)
                        {
                            Checklogin ucheck = new Checklogin();
                            bool isuserlogin = ucheck.Usercheck();
                            if (!isuserlogin)
                            {
                                Response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                            }
                        }
                    }
                }
            }
            // Fee gating repeats the query parsing. Here issuedate is kept, because both the
            // day-age rule and Fee.RightProcess need it.
            if (E_settingbll.Sitesetting.Isfee == 1)
            {
                int issueid = 0;
                if (Request.QueryString["qiid"] != null)
                {
                    issueid = Fun.Toint(Request.QueryString["qiid"].ToString());
                }
                int editionid = 0;
                if (Request.QueryString["numid"] != null)
                {
                    editionid = Fun.Toint(Request.QueryString["numid"].ToString());
                }
                string nowdate = "";
                if (Request.QueryString["issuedate"] != null)
                {
                    nowdate = Request.QueryString["issuedate"].ToString();
                }
                string fromurl = "";
                if (HttpContext.Request.UrlReferrer != null)
                {
                    fromurl = HttpContext.Request.UrlReferrer.ToString();
                }
                // For older issues, LastDay decides whether an issue's age matters. A value of -1
                // applies the AllNum rule at any age, a positive value applies it only to issues
                // older than LastDay days, and any other value charges nothing.
                if (Fun.Lastqiid != issueid)
                {
                    if (FeeConfig.Feesetting.LastDay == -1)
                    {
                        if (FeeConfig.Feesetting.AllNum == -1)
                        {
                            Fee.RightProcess(fromurl, nowdate);
                        }
                        else if (FeeConfig.Feesetting.AllNum > 0)
                        {
                            if (editionid > FeeConfig.Feesetting.AllNum)
                            {
                                Fee.RightProcess(fromurl, nowdate);
                            }
                        }
                    }
                    if (FeeConfig.Feesetting.LastDay > 0)
                    {
                        int lastday = FeeConfig.Feesetting.LastDay;
                        // d1 is simply the current local date and time.
                        DateTime d1 = DateTime.Now.Date + DateTime.Now.TimeOfDay;
                        // An empty or malformed issuedate makes DateTime.Parse throw here, so this
                        // branch relies on the caller sending a parseable date.
                        DateTime d2 = DateTime.Parse(nowdate);
                        TimeSpan d3 = d1 - d2;
                        // Days counts whole days only. Example: with LastDay 7, an issue 10 days
                        // old gives 10 > 7 and is charged, while one 7 days and 20 hours old gives
                        // 7 and stays free.
                        int days = d3.Days;
                        if (days > lastday)
                        {
                            if (FeeConfig.Feesetting.AllNum == -1)
                            {
                                Fee.RightProcess(fromurl, nowdate);
                            }
                            else if (FeeConfig.Feesetting.AllNum > 0)
                            {
                                if (editionid > FeeConfig.Feesetting.AllNum)
                                {
                                    Fee.RightProcess(fromurl, nowdate);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The latest issue ignores LastDay entirely and uses only LastNum, with the
                    // same -1 and positive-N meanings.
                    if (FeeConfig.Feesetting.LastNum == -1)
                    {
                        Fee.RightProcess(fromurl, nowdate);
                    }
                    else if (FeeConfig.Feesetting.LastNum > 0)
                    {
                        if (editionid > FeeConfig.Feesetting.LastNum)
                        {
                            Fee.RightProcess(fromurl, nowdate);
                        }
                    }
                }
            }
            return new EmptyResult();
        }
        /// <summary>
        /// Cached for about 3.2 hours and shared by all callers. It emits a script that warns when
        /// document.title does not contain the site's configured name.
        /// </summary>
        [OutputCache(Duration = 11500, VaryByParam = "none")]
        public ActionResult Readtitle()
        {
            Response.Cache.SetOmitVaryStar(true);
            StringBuilder strtxt = new StringBuilder();
            // The stored name may contain the HTML entity for a middle dot; replacing it with the
            // literal character lets it match the decoded title text.
            string xxstr1 = Data.Bkname.Replace("&#183;", "·");
            // The check is skipped for user agents that contain both "micromessenger" and
            // "windows". Otherwise a missing name triggers a document.write warning and prepends a
            // highlighted notice to the body.
            strtxt.Append(@"var curtitle_is = document.title;var useragentwindow=window.navigator.userAgent.toLowerCase(); var isweixinwindow=useragentwindow.indexOf('micromessenger')>=1 && useragentwindow.indexOf('windows')>=1; if (!isweixinwindow){  
            if (curtitle_is.indexOf('" + xxstr1 + "')<0) {");
            strtxt.Append(" document.write(\"请检查53BK数字报刊系统SN是否正确！\");var titlestrshow_is = '您的网站标题信息没有包含<span style=\"color:red\">" + Data.Bkname + "</span>信息!请检查53BK数字报刊系统SN是否正确！<br>';");
            strtxt.Append(" document.body.innerHTML=titlestrshow_is+document.body.innerHTML;}}");
            Response.Write(strtxt.ToString());
            strtxt = null;
            return new EmptyResult();
        }
        public void Updatehits()
        {
            // A missing id leaves infoid at 0; a present value goes through Fun.Toint.
            int infoid = 0;
            if (Request.QueryString["infoid"] != null)
            {
                infoid = Fun.Toint(Request.QueryString["infoid"].ToString());
            }
            Mvc_info.Updatehits(infoid);
            // The body is just a JavaScript comment, so a script tag that loads this URL executes
            // nothing.
            Response.Write("//");
        }

        //更新点击数
        public void Adcount()
        {
            // Bumps the click count of one ad through Mvc_adbll, replies "1", and ends the
            // response so nothing else is appended.
            int linkid = 0;
            if (Request.QueryString["linkid"] != null)
            {
                linkid = Fun.Toint(Request.QueryString["linkid"].ToString());
            }
            Mvc_adbll.Updatehits(linkid);
            Response.Write("1");
            Response.End();
        }
        /// <summary>
        /// Same pattern as Adcount, but the count belongs to a link record and is updated through
        /// E_linkbll.
        /// </summary>
        public void Linkcount()
        {
            int linkid = 0;
            if (Request.QueryString["linkid"] != null)
            {
                linkid = Fun.Toint(Request.QueryString["linkid"].ToString());
            }
            E_linkbll.Updatehits(linkid);
            Response.Write("1");
            Response.End();
        }

        /// <summary>
        /// Returns the progress or status text that SpeakThread holds for one speech job. The key
        /// is session ID plus article id, which is the same key Outputwav assigns, so polling works
        /// only from the same session. CORS "*" lets pages on other origins poll it.
        /// </summary>
        public void GetState()
        {
            // The id defaults to 327 when neither the query nor the form supplies one.
            int mid = 327;
            if (Request.QueryString["id"] != null) mid = Fun.Toint(Request.QueryString["id"].ToString());
            // A form value overrides a query-string value when both are sent.
            if (Request.Form["id"] != null) mid = Fun.Toint(Request.Form["id"].ToString());
            string mss = "";

            SpeakThread sp = new SpeakThread();
            sp.Sessionid = Session.SessionID + mid;
            mss = sp.State;
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Write(mss);
            Response.End();
        }
        [ValidateInput(false)]
        public void checkusername()
        {
            string pusername = "";
            if (Request.QueryString["username"] != null)
            {
                pusername = Fun.rep(Request.QueryString["username"].ToString());
            }
            if (Request.Form["username"] != null)
            {
                pusername = Fun.rep(Request.Form["username"].ToString());
            }
            bool results = Mvc_userbll.IsUsername(pusername);

            if (results == true)
            {
                Response.Write("false");
            }
            else
            {
                Response.Write("true");
            }
            Response.End();
        }
        public void CheckCode()
        {
            // Generates a code string, then has CheckCode render it as an image into the response
            // before the request is ended.
            CheckCode vcode = new CheckCode();
            string code = vcode.GenerateCheckCode();
            vcode.CreateCheckCodeImage(code);
            Response.End();

        }
        [ValidateInput(false)]
        public void checkemail()
        {
            string pemail = "";
            if (Request.QueryString["email"] != null)
            {
                pemail = Fun.rep(Request.QueryString["email"].ToString());
            }
            if (Request.Form["email"] != null)
            {
                pemail = Fun.rep(Request.Form["email"].ToString());
            }
            bool results = Mvc_userregbll.IsEmail(pemail);

            if (results == true)
            {
                Response.Write("false");
            }
            else
            {
                Response.Write("true");
            }
            Response.End();
        }
        //增加积分
        public void Update_Point()
        {
            // banid identifies the item being rated, and point is the score; form values override
            // query values.
            int cookieid = 0;
            if (Request.QueryString["banid"] != null)
            {
                cookieid = Fun.Toint(Request.QueryString["banid"].ToString());
            }
            if (Request.Form["banid"] != null)
            {
                cookieid = Fun.Toint(Request.Form["banid"].ToString());
            }
            int point = 0;
            if (Request.QueryString["point"] != null)
            {
                point = Fun.Toint(Request.QueryString["point"].ToString());
            }
            if (Request.Form["point"] != null)
            {
                point = Fun.Toint(Request.Form["point"].ToString());
            }
            // A cookie named banpoint_<banid> records that this browser has already rated the
            // item, so only the first submission is stored.
            string lastpoint = Usercookie.Getcookie("banpoint_" + cookieid.ToString(), false);
            if (lastpoint == null || lastpoint == "")
            {
                decimal totalpoint = 0;
                int totaluser = 0;
                // The cookie is saved for 365 days before the insert. Insert fills totalpoint and
                // totaluser by reference.
                Usercookie.Savecookie("banpoint_" + cookieid.ToString(), point.ToString(), "", 365, false);
                E_scoeditionbll bll = new E_scoeditionbll();
                bll.Insert(cookieid, 0, point, ref totalpoint, ref totaluser);
                // The reply has the form "<shortened total>:<user count>", and a repeat vote gets
                // an empty body.
                Response.Write(Fun.left(totalpoint.ToString(), 3) + ":" + totaluser);
            }
            else
            {
                Response.Write("");
            }
            Response.End();
        }
        /// <summary>
        /// Builds article_&lt;id&gt;.wav for an e_news row, using text-to-speech on the linked
        /// article title and content. The reply is the file name, so id 15 gives "article_15.wav",
        /// or it is an error text when generation reports a message.
        /// </summary>
        public ActionResult Outputwav()
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            int mid = 0;
            if (Request.QueryString["id"] != null)
            {
                mid = Fun.Toint(Request.QueryString["id"].ToString());
            }
            if (Request.Form["id"] != null)
            {
                mid = Fun.Toint(Request.Form["id"].ToString());
            }
            string outputfile = "article_" + mid + ".wav";
            // Generation is refused unless the site name equals the demo name or ProductType is at
            // least 4. Example: ProductType 3 under any other name returns "no right!".
            if (Data.Bkname != "示例新闻快报" && Data.ProductType < 4)
            {
                outputfile = "";
                Response.Write("no right!");
                return new EmptyResult();
            }
            string mtitle = "";
            string mcontent = "";
            // isshow=1 sits inside the left-join condition. A hidden or missing article therefore
            // yields NULL columns, whose ToString gives empty title and content rather than
            // dropping the row.
            string sqlstr = "select b.title,b.[content] from e_news a left join  mvc_info b on a.infoid=b.id and b.isshow=1  where a.id=@id";
            SqlParameter[] parms = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = mid;
            SqlDataReader dr = DB.DataReader(sqlstr, parms);
            if (dr.Read())
            {
                mtitle = dr[0].ToString();
                mcontent = dr[1].ToString();
            }
            dr.Close();
            dr.Dispose();
            // Files go under img/wav/ in the web directory, and the directory is created on first
            // use.
            string wulipath = Server.MapPath(Fun.Webdirectory + "img/wav/");
            string wuliwav;
            wuliwav = wulipath + outputfile;
            // An existing file is reused as is, so later edits to the article do not regenerate
            // its audio.
            if (!System.IO.File.Exists(wuliwav))
            {
                if (!System.IO.Directory.Exists(wulipath))
                {
                    System.IO.Directory.CreateDirectory(wulipath);
                }
                string speackstr = mcontent;
                SpeakThread sp = new SpeakThread();
                sp.Titlestr = mtitle;
                sp.Bodystr = speackstr;
                sp.Wulipath = wuliwav;


                // This key must match the one GetState builds, so that the client can poll
                // progress for the job.
                sp.Sessionid = Session.SessionID + mid;
                sp.SpeakChinaThread();

                // A non-empty Msg is written first, and the blanked outputfile then adds nothing
                // after it.
                if (sp.Msg != "")
                {
                    outputfile = "";
                    Response.Write(sp.Msg);
                }
            }
            Response.Write(outputfile);
            return new EmptyResult();
        }

        /// <summary>
        /// Returns an embed element for the generated WAV. The referrer must contain "/content/" or
        /// Fun.Domain, and ProductType must be above 3, or the reply is "no right: 1". Without a
        /// matching referrer the reply is "no right!".
        /// </summary>
        [OutputCache(Duration = 263, VaryByParam = "none")]
        public ActionResult Tts(string id)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Cache.SetOmitVaryStar(true);
            string outstr = "";
            string rmuri = "";
            if (Request.UrlReferrer != null)
            {
                rmuri = Request.UrlReferrer.ToString();
            }
            if (rmuri.ToLower().Contains("/content/") || rmuri.ToLower().Contains(Fun.Domain))
            {
                outstr = "no right: 1";
                if (Data.ProductType > 3)
                {
                    // The id is URL-encoded into the file name, so a numeric id maps to the same
                    // article_<id>.wav that Outputwav writes.
                    string swfarcile = "article_" + HttpUtility.UrlEncode(id) + ".wav";
                    swfarcile = Fun.GetWeburl + "img/wav/" + swfarcile;

                    outstr = @"<span class=""showplayer"" id=""showplayer1"">
                           <embed id=""speakaudio"" name=""speakaudio"" type=""application/x-oleobject"" classid=""CLSID:22d6f312-b0f6-11d0-94ab-0080c74c7e95"" src=""" + swfarcile + @""" >                            
                           </embed></span>";
                }
            }
            else
            {
                outstr = "no right!";
            }
            Response.Write(outstr);
            return new EmptyResult();
        }
        [OutputCache(Duration = 263, VaryByParam = "none")]
        public ActionResult Tts_W3c(string id)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Cache.SetOmitVaryStar(true);
            string outstr = "";
            string rmuri = "";
            if (Request.UrlReferrer != null)
            {
                rmuri = Request.UrlReferrer.ToString();
            }
            if (rmuri.ToLower().Contains("/content/") || rmuri.ToLower().Contains(Fun.Domain))
            {
                outstr = "no right: 1";
                if (Data.ProductType > 2)
                {
                    string swfarcile = "article_" + HttpUtility.UrlEncode(id) + ".wav";
                    swfarcile = Fun.GetWeburl + "img/wav/" + swfarcile;
                    outstr = @"<span class=""showplayer"" id=""showplayer1"">
                        <object id=""speakaudio"" name=""speakaudio"" classid=""clsid:166B1BCA-3F9C-11CF-8075-444553540000"" codebase=""http://download.macromedia.com/pub/shockwave/cabs/director/sw.cab#version=10,1,1,0""  title=""tts wav"">
                            <param name=""src"" value=""" + swfarcile + @""" />
                            <embed src=""" + swfarcile + @""" pluginspage=""http://www.adobe.com/shockwave/download/"" width=""1"" height=""1"">
                        </object></span>";
                }
            }
            else
            {
                outstr = "no right!";
            }
            Response.Write(outstr);
            return new EmptyResult();
        }

        [OutputCache(Duration = 263, VaryByParam = "none")]
        public ActionResult TTS_Swf(string id)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Cache.SetOmitVaryStar(true);
            string outstr = "";
            string rmuri = "";
            if (Request.UrlReferrer != null)
            {
                rmuri = Request.UrlReferrer.ToString();
            }
            if (rmuri.ToLower().Contains("/content/") || rmuri.ToLower().Contains(Fun.Domain))
            {
                outstr = "no right: 1";
                if (Data.ProductType > 2)
                {
                    string swfarcile = "article_" + HttpUtility.UrlEncode(id) + ".wav";
                    swfarcile = Fun.GetWeburl + "img/wav/" + swfarcile;
                    outstr = @"<span class=""showplayer"" id=""showplayer1"">
                    <object classid=""clsid:D27CDB6E-AE6D-11cf-96B8-444553540000"" id=""audio"" codebase=""http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab"">
                <param name=""movie"" value=""audio.swf?file=" + swfarcile + @""" />
                <param name=""quality"" value=""high"" />
                <param name=""allowScriptAccess"" value=""sameDomain"" />
                <param name=""wmode"" value=""transparent"" />
                <embed src=""audio.swf?file=" + swfarcile + @""" wmode=""transparent"" quality=""high""   name=""audio"" align=""middle"" play=""true"" loop=""false"" allowScriptAccess=""always"" type=""application/x-shockwave-flash"" pluginspage=""http://www.macromedia.com/go/getflashplayer"" />
                </object></span>";
                }
            }
            else
            {
                outstr = "no right!";
            }
            Response.Write(outstr);
            return new EmptyResult();
        }

        [OutputCache(Duration = 263, VaryByParam = "none")]
        public ActionResult TTS_Html5(string id)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Cache.SetOmitVaryStar(true);
            string outstr = "html5 error";
            string swfarcile = "article_" + HttpUtility.UrlEncode(id) + ".wav";
            swfarcile = Fun.GetWeburl + "img/wav/" + swfarcile;
            if (Data.ProductType > 2)
            {
                outstr = "<audio id=\"speakaudio\" src=\"" + swfarcile + "\" controls=\"controls\" autoplay=\"autoplay\">您的浏览器不支持 audio 标签。</audio>";
            }
            Response.Write(outstr);
            return new EmptyResult();
        }

        public void Plgood()
        {
            // Increments the like count of one comment; nothing is written back, and a missing id
            // leaves pingid at 0.
            int pingid = 0;
            if (Request.QueryString["id"] != null)
            {
                pingid = Fun.Toint(Request.QueryString["id"].ToString());
            }
            E_pingbll bll = new E_pingbll();
            bll.Updateplgood(pingid);
        }

        [HttpPost]
        public void ArticleGood()
        {
            // Accepts POST only and reads the article id from the form body before incrementing
            // that article's like count.
            int infoid = 0;
            if (Request.Form["id"] != null)
            {
                infoid = Fun.Toint(Request.Form["id"].ToString());
            }
            Mvc_info.Updategood(infoid);
        }

        // GET: /Jquery/GetAd/
        [ValidateInput(false)]
        [OutputCache(Duration = 5900, VaryByParam = "none", VaryByCustom = "skincache")]
        public ActionResult GetAd(string id)
        {
            // The cache also varies by the "skincache" custom string. The id is passed through
            // Fun.rep, used as the ad position key, and handed to the view as classen.
            Response.Cache.SetOmitVaryStar(true);
            id = Fun.rep(id);
            List<Mvc_ad> adlist = Mvc_adbll.adlist(id);
            ViewData["classen"] = id;
            return View(adlist);
        }

        [OutputCache(Duration = 4500, VaryByParam = "none", VaryByCustom = "skincache")]
        public ActionResult GetSideAd()
        {
            // Loads the ads for the two fixed positions "sideleft" and "sideright" into ViewData;
            // the view gets no model.
            Response.Cache.SetOmitVaryStar(true);
            List<Mvc_ad> adlistleft = Mvc_adbll.adlist("sideleft");
            List<Mvc_ad> adlistright = Mvc_adbll.adlist("sideright");
            ViewData["adlistleft"] = adlistleft;
            ViewData["adlistright"] = adlistright;
            return View();
        }

        [OutputCache(Duration = 550, VaryByParam = "typeid;qiid;issuedate;type", VaryByCustom = "skincache")]
        public ActionResult Editionlist(FormCollection form)
        {
            // Only qiid and issuedate reach the query, and the view receives the editions of that
            // issue.
            Response.Cache.SetOmitVaryStar(true);
            if (form["typeid"] != null)
            {
                Fun.Toint(form["typeid"]);
            }

            int qiid = 0;
            if (form["qiid"] != null)
            {
                qiid = Fun.Toint(form["qiid"]);
            }
            string issuedate = "";
            if (form["issuedate"] != null)
            {
                issuedate = Fun.rep(form["issuedate"]);
            }
            if (form["type"] != null)
            {
                Fun.Toint(form["type"]);
            }

            List<E_eachedition>  editionlist = E_eacheditionbll.Editionlist(qiid, issuedate);

            return View(editionlist);
        }

        [ValidateInput(false)]
        [OutputCache(Duration = 338, VaryByParam = "typeid;editionid;issuedate;type", VaryByCustom = "skincache")]
        public ActionResult Titlelist(FormCollection form)
        {
            // Only editionid and issuedate reach the query, and the view receives that edition's
            // articles.
            Response.Cache.SetOmitVaryStar(true);
            if (form["typeid"] != null)
            {
                Fun.Toint(form["typeid"]);
            }

            int editionid = 0;
            if (form["editionid"] != null)
            {
                editionid = Fun.Toint(form["editionid"]);
            }
            string issuedate = "";
            if (form["issuedate"] != null)
            {
                issuedate = Fun.rep(form["issuedate"]);
            }
            if (form["type"] != null)
            {
                Fun.Toint(form["type"]);
            }

            List<E_news> newslist = E_newsbll.Contentlist(editionid, issuedate);
            return View(newslist);
        }

        //显示年月日期
        [OutputCache(Duration = 645, VaryByParam = "year;month")]
        public ActionResult Dayslist(FormCollection form)
        {
            // Writes the day list that E_eachqibll.Getdays builds for the year and month, with no
            // wrapping; both default to 0 when absent.
            Response.Cache.SetOmitVaryStar(true);
            int year = 0;
            int month = 0;
            if (form["year"] != null)
            {
                year = Fun.Toint(form["year"]);
            }
            if (form["month"] != null)
            {
                month = Fun.Toint(form["month"]);
            }
            string daystr = E_eachqibll.Getdays(year, month);
            Response.Write(daystr);
            return new EmptyResult();
        }
        //----------date
        // http://localhost:2894/jquery/year
        [OutputCache(Duration = 6360, VaryByParam = "none")]
        public ActionResult Year(FormCollection form)
        {
            // Builds JSON by hand in the form {"classtable": [ {"year": "..."} ] }. A comma
            // follows every element except the last, which is found by counting. Example: three
            // years give "}," twice and then "}". An empty list gives an empty array.
            Response.Cache.SetOmitVaryStar(true);
            StringBuilder strtxt = new StringBuilder();
            strtxt.Append(@"{""classtable"": [ ");

            List<E_allyear> years = E_allyearbll.GetAllyear(0);
            int r = years.Count;
            int i = 0;
            foreach (E_allyear year in years)
            {
                i++;
                if (i == r)
                {
                    strtxt.Append(@"{ ""year"": """);
                    strtxt.Append(year.Cyear);
                    strtxt.Append(@"""}");
                }
                else
                {
                    strtxt.Append(@"{ ""year"": """);
                    strtxt.Append(year.Cyear);
                    strtxt.Append(@""" },");
                }
            }
            strtxt.Append(" ] }");
            Response.Write(strtxt.ToString());
            return new EmptyResult();
        }
        // http://localhost:2894/jquery/month?year=2017
        [OutputCache(Duration = 6530, VaryByParam = "year")]
        public ActionResult Month(FormCollection form)
        {
            // Uses the same JSON shape with "month" keys. A missing year stays 0 and so matches
            // only months stored with year 0, and a null list from GetAllmonth yields an empty
            // array.
            Response.Cache.SetOmitVaryStar(true);
            StringBuilder strtxt = new StringBuilder();
            strtxt.Append(@"{""classtable"": [ ");
            int year = 0;
            if (form["year"] != null && form["year"].ToString() != "")
            {
                year = Fun.Toint(form["year"].ToString());
            }
            List<E_allmonth> months = new List<E_allmonth>();
            List<E_allmonth> allmonths = E_allmonthbll.GetAllmonth();
            if (allmonths != null)
            {
                // Only months of the requested year are kept, sorted by
                // E_allmonthbll.ComparerClass before output.
                months = allmonths.FindAll(p => p.Cyear == year);
                E_allmonthbll.ComparerClass comparer = new E_allmonthbll.ComparerClass();
                months.Sort(comparer);
            }

            int r = months.Count;
            int i = 0;
            foreach (E_allmonth month in months)
            {
                i++;
                if (i == r)
                {
                    strtxt.Append(@"{ ""month"": """);
                    strtxt.Append(month.Cmonth);
                    strtxt.Append(@"""}");
                }
                else
                {
                    strtxt.Append(@"{ ""month"": """);
                    strtxt.Append(month.Cmonth);
                    strtxt.Append(@""" },");
                }
            }
            strtxt.Append(" ] }");
            Response.Write(strtxt.ToString());

            return new EmptyResult();
        }
        // http://localhost:2894/jquery/monthqi?year=2017&month=05 排序
        [OutputCache(Duration = 363, VaryByParam = "year;month;nowqi;isadd;isnews;sort")]
        public ActionResult Monthqi(FormCollection form)
        {
            // Returns issues as JSON for the date menus, filtered by year and month, ordered, and
            // optionally restricted to issues that have editions. The row count is queried first
            // so the loop can tell which row is last.
            Response.Cache.SetOmitVaryStar(true);
            StringBuilder strtxt = new StringBuilder();
            strtxt.Append(@"{""classtable"": [ ");
            int year = 0;
            if (form["year"] != null && form["year"].ToString() != "")
            {
                year = Fun.Toint(form["year"].ToString());
            }


            int month = 0;
            if (form["month"] != null && form["month"].ToString() != "")
            {
                month = Fun.Toint(form["month"].ToString());
            }

            int nowqi = 0;
            if (form["nowqi"] != null && form["nowqi"].ToString() != "")
            {
                nowqi = Fun.Toint(form["nowqi"].ToString());
            }

            int isadd = 0;
            if (form["isadd"] != null && form["isadd"].ToString() != "")
            {
                isadd = Fun.Toint(form["isadd"].ToString());
            }

            int isnews = 0;
            if (form["isnews"] != null && form["isnews"].ToString() != "")
            {
                isnews = Fun.Toint(form["isnews"].ToString());
            }

            string sort = "down";
            if (form["sort"] != null && form["sort"].ToString() != "")
            {
                sort = Fun.rep(form["sort"].ToString());
            }
            // The filter and order fragments are built from integers and fixed text, while the
            // values themselves travel as SQL parameters.
            string strwhere = "";
            string strorder = "";
            // A year alone orders descending, and adding a month switches to ascending. isadd 1
            // forces descending again.
            if (year > 0)
            {
                strorder = " desc";
                strwhere = " and nowyear=@nowyear ";
                if (month > 0)
                {
                    strorder = "";
                    strwhere = strwhere + " and nowmonth=@nowmonth ";
                }
            }
            if (isadd == 1) strorder = " desc";
            string menusqlstr = "";
            string countsqlstr = "";
            // sort is applied last and wins. It defaults to "down", so the order is descending
            // unless sort is "up", which gives ascending. Any other string leaves the earlier
            // year, month and isadd choice in place.
            if (sort == "up") strorder = "";
            if (sort == "down") strorder = " desc";
            string ordercol = "totalqi";
            // Isdatesort 1 orders by issue date instead of the running issue number.
            if (E_settingbll.Sitesetting.Isdatesort == 1)
            {
                ordercol = "issuedate";
            }
            // The qi column joins the issue number and the date into one label, using SQL Server
            // CONVERT style 111, which is yyyy/mm/dd.
            menusqlstr = @"select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi,issuedate,totalqi,y_qi,qiname from e_eachqi where 1=1 " + strwhere + @"  order by " + ordercol + strorder + @"";
            countsqlstr = @"select count(id) from e_eachqi where 1=1 " + strwhere + @"   ";
            // With isnews 1, the right join to e_eachedition limits the list to issues that have
            // editions, and DISTINCT collapses the duplicates that several editions would produce.
            if (isnews == 1)
            {//有文章的期数
                if (year > 0)
                {
                    strwhere = " and a.nowyear=@nowyear ";
                    if (month > 0)
                    {
                        strwhere = strwhere + " and a.nowmonth=@nowmonth ";
                    }
                }
                menusqlstr = @"select distinct a.id,(N'第'+cast(a.totalqi as varchar) +N'期(' + CONVERT(varchar, a.issuedate, 111)+N')') as qi,a.totalqi,a.issuedate,a.totalqi,a.y_qi,a.qiname from e_eachqi as a right join e_eachedition as b on a.id=b.qiid  where 1=1 " + strwhere + @"  order by a." + ordercol + strorder + @"";
                countsqlstr = @"select count(distinct a.id) from e_eachqi as a right join e_eachedition as b on a.id=b.qiid where  1=1 " + strwhere + @"";
            }
            SqlParameter[] parms = new SqlParameter[] { new SqlParameter("@nowyear", SqlDbType.Int, 4), new SqlParameter("@nowmonth", SqlDbType.Int, 2) };
            parms[0].Value = year;
            parms[1].Value = month;
            // r must equal the number of rows the menu query returns, because the loop places its
            // commas by comparing against it.
            int r = DB.ExecuteScalar(countsqlstr, parms);
            // With no year and more than 120 issues, the list is replaced by a query that matches
            // nothing (where 1=0). With isadd 1 it is replaced instead by just the issue given in
            // nowqi, and the count is rerun so that r still matches.
            if (year == 0 && r > 120)
            {//数据量太大
                menusqlstr = @"select top 1 id from e_eachqi where 1=0  ";
                countsqlstr = @"select count(id) from e_eachqi where 1=0 ";
                if (isadd == 1)
                {//搜索期数菜单
                    menusqlstr = @"select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi,issuedate,totalqi,y_qi,qiname from e_eachqi where id= @nowqi ";
                    countsqlstr = @"select count(id) from e_eachqi where id= @nowqi ";
                }
                SqlParameter[] pt = new SqlParameter[] { new SqlParameter("@nowqi", SqlDbType.Int, 0) };
                pt[0].Value = nowqi;
                r = DB.ExecuteScalar(countsqlstr, pt);
            }
            int i = 0;
            SqlParameter[] parmsfield = new SqlParameter[] { new SqlParameter("@nowyear", SqlDbType.Int, 4), new SqlParameter("@nowmonth", SqlDbType.Int, 2), new SqlParameter("@nowqi", SqlDbType.Int) };
            parmsfield[0].Value = year;
            parmsfield[1].Value = month;
            parmsfield[2].Value = nowqi;
            SqlDataReader dr = DB.DataReader(menusqlstr, parmsfield);
            string myid = "", classname = "", issuedate = "", qilink = "", totalqi = "", totalqi_zh = "", y_qi = "",qiname="";
            // Each row also gets a link built from its issue date and a text form of its issue
            // number produced by Money.Convert.
            while (dr.Read())
            {
                i++;
                myid = dr[0].ToString();
                classname = dr[1].ToString();
                issuedate = dr["issuedate"].ToString();
                qilink = Linkeachqi.eachqi(issuedate);
                totalqi = dr["totalqi"].ToString();
                y_qi = dr["y_qi"].ToString();
                qiname = dr["qiname"].ToString();
                // Double.Parse throws if totalqi comes back empty, for example a NULL from the
                // right join in the isnews query.
                double qinum = Double.Parse(totalqi);
                Money money = new Money(qinum);
                totalqi_zh = money.Convert();
                // Only the row whose position equals r closes without a trailing comma.
                if (i == r)
                {
                    strtxt.Append(@"{ ""id"": """);
                    strtxt.Append(myid);
                    strtxt.Append(@""", ""classname"": """);
                    strtxt.Append(classname);
                    strtxt.Append(@""", ""issuedate"": """);
                    strtxt.Append(issuedate);
                    strtxt.Append(@""", ""qilink"": """);
                    strtxt.Append(qilink);
                    strtxt.Append(@""", ""totalqi"": """);
                    strtxt.Append(totalqi);
                    strtxt.Append(@""", ""y_qi"": """);
                    strtxt.Append(y_qi);
                    strtxt.Append(@""", ""qiname"": """);
                    strtxt.Append(qiname);
                    strtxt.Append(@""", ""totalqi_zh"": """);
                    strtxt.Append(totalqi_zh);
                    strtxt.Append(@""" }");
                }
                else
                {
                    strtxt.Append(@"{ ""id"": """);
                    strtxt.Append(myid);
                    strtxt.Append(@""", ""classname"": """);
                    strtxt.Append(classname);
                    strtxt.Append(@""", ""issuedate"": """);
                    strtxt.Append(issuedate);
                    strtxt.Append(@""", ""qilink"": """);
                    strtxt.Append(qilink);
                    strtxt.Append(@""", ""totalqi"": """);
                    strtxt.Append(totalqi);
                    strtxt.Append(@""", ""y_qi"": """);
                    strtxt.Append(y_qi);
                    strtxt.Append(@""", ""qiname"": """);
                    strtxt.Append(qiname);
                    strtxt.Append(@""", ""totalqi_zh"": """);
                    strtxt.Append(totalqi_zh);
                    strtxt.Append(@""" },");
                }
            }
            dr.Close();
            dr.Dispose();
            strtxt.Append(" ] }");
            Response.Write(strtxt.ToString());
            return new EmptyResult();
        }
        public void GetOrderState()
        {
            // Requires a logged-in user. Otherwise the reply is "no right" and Response.End stops
            // the request there.
            bool isloginvalue = true;
            Checklogin ucheck = new Checklogin();
            isloginvalue = ucheck.Usercheck();
            if (!isloginvalue)
            {
                Response.Write("no right");
                Response.End();
            }
            int mid = 0;
            if (Request.QueryString["orderid"] != null)
            {
                mid = Fun.Toint(Request.QueryString["orderid"].ToString());
            }
            // The user id comes from the userid cookie. Both ids must be positive before the
            // lookup runs, so the reply is 0 when either is missing.
            int uid = Fun.Toint(Usercookie.Getcookie("userid"));
            int mresult = 0;
            if (uid > 0 && mid > 0)
            {
                mresult = E_orderbll.OrderState(uid, mid);
            }
            Response.Write(mresult);
            Response.End();
        }
        public void GetCard()
        {
            // Same login gate as GetOrderState. For a logged-in user the reply is "<card
            // fee>:<bound order id>" for the card number, and it is empty when no card matches.
            bool isloginvalue = true;
            Checklogin ucheck = new Checklogin();
            isloginvalue = ucheck.Usercheck();
            if (!isloginvalue)
            {
                Response.Write("no right");
                Response.End();
            }

            string cardnum = "";
            if (Request.QueryString["cardnum"] != null)
            {
                cardnum = Fun.rep(Request.QueryString["cardnum"].ToString());
            }
            int uid = Fun.Toint(Usercookie.Getcookie("userid"));
            string mresult = "";
            if (uid > 0)
            {
                Mvcmode.E_card model = E_cardbll.GetmodelNum(cardnum);
                if (model != null)
                {
                    mresult = model.Cardfee + ":" + model.Orderid;
                }
            }
            Response.Write(mresult);
            Response.End();
        }
        public void CardPay()
        {
            // Pays an order with a recharge card; the reply is "<card fee>:<card order
            // id>:<code>".
            bool isloginvalue = true;
            Checklogin ucheck = new Checklogin();
            isloginvalue = ucheck.Usercheck();
            if (!isloginvalue)
            {
                Response.Write("no right");
                Response.End();
            }
            string cardnum = "";
            if (Request.QueryString["cardnum"] != null)
            {
                cardnum = Fun.rep(Request.QueryString["cardnum"].ToString());
            }
            int orderid = 0;
            if (Request.QueryString["orderid"] != null)
            {
                orderid = Fun.Toint(Request.QueryString["orderid"].ToString());
            }
            int uid = Fun.Toint(Usercookie.Getcookie("userid"));
            string mresult = "";
            if (uid > 0)
            {
                Mvcmode.E_card model = E_cardbll.GetmodelNum(cardnum);
                if (model != null && orderid > 0)
                {
                    //更新状态
                    Mvcmode.E_order order = new Mvcmode.E_order();
                    // orderbll is the instance used for the updates below, and the order itself is
                    // loaded through the static Getorder.
                    E_orderbll orderbll = new E_orderbll();
                    order = E_orderbll.Getorder(orderid);
                    // Code 2 means the card is already bound to an order, so nothing changes.
                    if (model.Orderid > 0)
                    {
                        mresult = model.Cardfee + ":" + model.Orderid + ":2";
                    }
                    else
                    {
                        // Code 1 means the card fee covers the order total. The order is updated
                        // with the arguments 1 and 3, the user record is updated, and the card is
                        // bound to the order. Code 0 means the card value is too low.
                        if (model.Cardfee >= order.Zonger)
                        {
                            orderbll.Update_id(orderid, DateTime.Now, 1, 3);
                            orderbll.UpdateUser(orderid);
                            //更改充值卡状态
                            E_cardbll cardbll = new E_cardbll();
                            cardbll.UpdateOrderid(orderid,model.Id);
                            // The order id printed here is the one read before binding. Example: a
                            // card worth 100 paying an order totalling 80 replies "100:0:1".
                            mresult = model.Cardfee + ":" + model.Orderid + ":1";
                        }
                        else
                        {
                            mresult = model.Cardfee + ":" + model.Orderid + ":0";
                        }
                    }
                }
            }
            Response.Write(mresult);
            Response.End();
        }
    }
}
