// 替身 (stand-in): 微信公众平台的接口 (api.weixin.qq.com 的 cgi-bin/token 和 cgi-bin/ticket/getticket).
// 这里不能访问微信: 不联网, 按公众号和时间给出与微信格式相同的 JSON; 这些 token 只在本网站内有意义.
using System;
using FeiShareLibrary;

namespace Mvccom
{
    public static class WeixinApi
    {
        /// <summary>
        /// cgi-bin/token?grant_type=client_credential&amp;appid=&amp;secret=
        /// </summary>
        public static string Token(string appid, string secret)
        {
            return "{\"access_token\":\"" + Fun.Md5(appid + secret + DateTime.Now.Ticks) + "\",\"expires_in\":7200}";
        }

        /// <summary>
        /// cgi-bin/ticket/getticket?access_token=&amp;type=jsapi
        /// </summary>
        public static string Ticket(string accesstoken)
        {
            return "{\"errcode\":0,\"errmsg\":\"ok\",\"ticket\":\"" + Fun.Md5("ticket" + accesstoken) + "\",\"expires_in\":7200}";
        }
    }
}
