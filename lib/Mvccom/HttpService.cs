/*
 * Posts a body to a URL and returns the reply text. Post turns a sorted dictionary into a form
 * body, and PostJson sends JSON as given. Both go through Send, which encodes the body with the
 * chosen charset, writes it, and reads the whole response with that same encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace Mvccom
{
    /// <summary>
    /// 向外部接口 POST, 返回应答内容; timeout 为秒, charset 为请求和应答的编码. 接口不用客户端证书 (isUseCert 不起作用)
    /// </summary>
    public static class HttpService
    {
        /// <summary>
        /// 表单方式提交参数
        /// </summary>
        public static string Post(SortedDictionary<string, object> data, string url, bool isUseCert, int timeout, string charset)
        {
            Encoding code = Encoding.GetEncoding(charset);
            // Pairs come out in the order the SortedDictionary sorts its keys, and only the values
            // are URL-encoded, e.g. {a:"x y", b:1} gives "a=x+y&b=1".
            return Send(string.Join("&", data.Select(p => p.Key + "=" + HttpUtility.UrlEncode(Convert.ToString(p.Value), code))), "application/x-www-form-urlencoded", url, timeout, code);
        }

        /// <summary>
        /// 提交 JSON
        /// </summary>
        public static string PostJson(string json, string url, bool isUseCert, int timeout, string charset)
        {
            return Send(json, "application/json", url, timeout, Encoding.GetEncoding(charset));
        }

        private static string Send(string body, string type, string url, int timeout, Encoding code)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            // WebName gives the standard charset name, e.g. "utf-8" for UTF-8.
            request.ContentType = type + ";charset=" + code.WebName;
            // Timeout is in milliseconds, so 30 seconds becomes 30000.
            request.Timeout = timeout * 1000;
            byte[] data = code.GetBytes(body);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // GetResponse throws a WebException for error status codes and timeouts, and nothing
            // here catches it, so it reaches the caller.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), code))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
