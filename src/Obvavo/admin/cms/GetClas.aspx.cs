/*
 * Returns the remote CMS category tree as the raw response text, for an admin-only request. When
 * the cache is empty, the app key, secret and organisation code, plus a JSON string holding the
 * organisation code, are POSTed to {apiURL}/api{apiVERSION}/selClassify. The reply is cached under
 * selClassify for three days, and later calls serve the cached text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls; 
using System.Data.SqlClient;
using Newtonsoft.Json;
using Mvccom; 
using Mvcbll;
using Mvcmode; 
using FeiShareLibrary;


namespace Obvavo.admin.cms
{
    public partial class GetClas : System.Web.UI.Page
    { 
        protected void Page_Load(object sender, EventArgs e)
        { 
             Checklogin Checklogin = new Checklogin();
             Checklogin.Admincheck(); 
             string reStr;
             // The reply is shared through the application cache, so every admin gets the same
             // tree until it expires.
             if (HttpContext.Current.Cache["selClassify"] == null)
             {
                //请求获取栏目树url  栏目树请求，必须使用post请求
                InCmsApiConfig apiConfig;
                apiConfig = new InCmsApiConfig();
                apiConfig = InCmsApiConfigbll.ApiConfig;
                 string apiURL = apiConfig.apiURL;
                 string apiVERSION = apiConfig.apiVERSION;
                 string Appkey = apiConfig.Appkey;
                 string Appsecret = apiConfig.Appsecret;
                 string orgCode = apiConfig.orgCode; 
                 string subURL = "/selClassify";

                 XmlData tempDataParams = new XmlData();
                tempDataParams.SetValue("orgCode", orgCode);
                // paramsContent carries the organisation code a second time, as JSON text.
                string jsonstr = tempDataParams.ToJson(); 


                XmlData dataParams = new XmlData();
                dataParams.SetValue("appKey", Appkey);
                dataParams.SetValue("appSecret", Appsecret);
                dataParams.SetValue("orgCode", orgCode);
                dataParams.SetValue("paramsContent", jsonstr);
                var dictParams = dataParams.GetValues();

                string url = apiURL + "/api" + apiVERSION + subURL;
                // 发送请求，不需要做shal1加密
                int timeout = 6;

                reStr = HttpService.Post(dictParams, url, true, timeout, "utf-8");

                 // Absolute expiry three days ahead with no sliding expiration, so reads don't
                 // extend it.
                 HttpContext.Current.Cache.Insert("selClassify", reStr, null, DateTime.Now.AddDays(3), System.Web.Caching.Cache.NoSlidingExpiration);
             }
             else
             {
                 reStr = HttpContext.Current.Cache["selClassify"].ToString();
             } 
             // Response.End stops the page here, so no page markup follows the reply.
             Response.Write(reStr);
             Response.End();
        }
    }

}
