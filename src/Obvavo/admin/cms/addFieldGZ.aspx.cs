/*
 * Returns the classification catalog from a remote CMS API as raw text to an admin caller. After
 * the admin login check, it looks the catalog up in the ASP.NET cache under "selClassify". On a
 * miss, it builds a parameter set from the stored API configuration, posts it to the selClassify
 * endpoint, and caches the reply. In both cases the text is written out and the response is ended.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;
using System.Web.Caching;
using System.Security.Cryptography.X509Certificates;
using Mvcmode;
using Mvcbll;
using Mvccom;
namespace Obvavo.admin.cms
{
    public partial class addFieldGZ : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


            Checklogin checklogin = new Checklogin();

            checklogin.Admincheck();
           
            string cataloglist;
            if (System.Web.HttpContext.Current.Cache["selClassify"] == null)
            {
                InCmsApiConfig ApiConfig = new InCmsApiConfig();

                ApiConfig = InCmsApiConfigbll.ApiConfig;

                string apiURL = ApiConfig.apiURL;
                string apiVERSION = ApiConfig.apiVERSION;
                string apiappkey = ApiConfig.Appkey;
                string apiappSecret = ApiConfig.Appsecret;
                string apiorgCode = ApiConfig.orgCode;

                string url = "/selClassify";
                XmlData paramsContent = new XmlData();
                paramsContent.SetValue("orgCode", apiorgCode);
                // The business parameters are serialized to JSON and carried as a single string
                // value inside the outer parameter set.
                string strparamsContent = paramsContent.ToJson();

                XmlData xml = new XmlData();
                xml.SetValue("appKey", apiappkey);
                xml.SetValue("appSecret", apiappSecret);
                xml.SetValue("orgCode", apiorgCode);
                xml.SetValue("paramsContent", strparamsContent);  //这字段是业务请求参数的集合，与具体接口相关
                System.Collections.Generic.SortedDictionary<string, object> param = xml.GetValues();

                // The parts are concatenated with no separators added, so apiVERSION must supply
                // its own leading slash if one is needed between "/api" and the version.
                string URLall = apiURL + "/api" + apiVERSION + url;
                int timeout = 6;
                cataloglist = HttpService.Post(param, URLall, true, timeout, "utf-8");

                // Absolute expiry with no sliding expiration makes the entry expire three days
                // after insertion, however often it is read, after which the next request calls
                // the API again.
                System.Web.HttpContext.Current.Cache.Insert("selClassify", cataloglist, null, DateTime.Now.AddDays(3), System.Web.Caching.Cache.NoSlidingExpiration);

            }
            else
            {

                cataloglist = System.Web.HttpContext.Current.Cache["selClassify"].ToString();

            }
            Response.Write(cataloglist);
            Response.End();
        }

    }

}
