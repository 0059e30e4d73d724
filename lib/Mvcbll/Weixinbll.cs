using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Caching;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Newtonsoft.Json.Linq;

namespace Mvcbll
{
    /// <summary>
    /// 微信公众号 JS-SDK: access_token 和 jsapi_ticket (成功的答复缓存 7000 秒), 页面的签名包;
    /// 公众号 Config/53bknet.config 的 WeixinAppid, WeixinSecret; WeixinIP 为可以取用 token 的服务器 IP (逗号分隔)
    /// </summary>
    public class Weixinbll
    {
        private static string Cached(string key, Func<string> get)
        {
            string json = HttpRuntime.Cache[key] as string;
            if (json == null)
            {
                json = get();
                // Only a reply with errcode 0 is cached, so an error reply is fetched again on the
                // next call. 7000 seconds stays under the 7200-second lifetime WeChat gives.
                if (Fun.Toint((string)JObject.Parse(json)["errcode"]) == 0)
                {
                    HttpRuntime.Cache.Insert(key, json, null, DateTime.Now.AddSeconds(7000), Cache.NoSlidingExpiration);
                }
            }
            return json;
        }

        /// <summary>
        /// 微信返回的 access_token JSON
        /// </summary>
        public string getAccessTokenJsonstring()
        {
            return Cached("weixin_accesstoken", () => WeixinApi.Token(Fun.Setting("WeixinAppid"), Fun.Setting("WeixinSecret")));
        }

        /// <summary>
        /// 微信返回的 jsapi_ticket JSON
        /// </summary>
        public string getJsApiTicketJsonstring()
        {
            // The ticket request uses the cached access_token.
            return Cached("weixin_ticket", () => WeixinApi.Ticket((string)JObject.Parse(getAccessTokenJsonstring())["access_token"]));
        }

        /// <summary>
        /// 网址 url (没有时为本页) 的签名包: signature 为 jsapi_ticket, noncestr, timestamp, url 的 SHA1
        /// </summary>
        public Weixin getSignPackage(string url = null)
        {
            // The page must pass back these same nonceStr and timestamp values, or the signature
            // will not match.
            Weixin sign = new Weixin { appId = Fun.Setting("WeixinAppid"), nonceStr = Guid.NewGuid().ToString("N").Substring(0, 16), url = url ?? HttpContext.Current.Request.Url.ToString() };
            sign.timestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            // Field names and their order must stay exactly like this, since WeChat signs the same
            // string.
            string raw = "jsapi_ticket=" + JObject.Parse(getJsApiTicketJsonstring())["ticket"] + "&noncestr=" + sign.nonceStr + "&timestamp=" + sign.timestamp + "&url=" + sign.url;
            // The result is 40 lowercase hex characters.
            sign.signature = BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(raw))).Replace("-", "").ToLower();
            return sign;
        }

        /// <summary>
        /// 访问者的 IP 在 WeixinIP 中时为 1
        /// </summary>
        public int IsallowIP()
        {
            // Each entry must match the IP exactly, so a space after a comma stops that entry from
            // matching.
            return Array.IndexOf(Fun.Setting("WeixinIP").Split(','), Fun.GetIP()) >= 0 ? 1 : 0;
        }
    }
}
