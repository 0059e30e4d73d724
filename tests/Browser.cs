using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Obvavo.Tests
{
    /// <summary>
    /// 带 cookie 的浏览器: 不自动跟随转向; WebForms 回发带上页面的隐藏字段
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// This is public so AsBrowser can send the same login cookies.
        /// </summary>
        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient client;
        private readonly string baseUrl;

        public Browser(SiteFixture site)
        {
            baseUrl = site.BaseUrl;
            // Redirects are not followed, so tests can check the status and the Location header.
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false });
        }

        public HttpResponseMessage Get(string path, string referer = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, baseUrl + path);
            // Pages that send the user back to the referer need this header. A null referer sends
            // none.
            request.Headers.Referrer = referer == null ? null : new Uri(referer);
            return client.SendAsync(request).Result;
        }

        public string Html(string path)
        {
            return Text(Get(path));
        }

        public static string Text(HttpResponseMessage answer)
        {
            return answer.Content.ReadAsStringAsync().Result;
        }

        public HttpResponseMessage Post(string path, IEnumerable<KeyValuePair<string, string>> fields)
        {
            return Post(path, new FormUrlEncodedContent(fields));
        }

        public HttpResponseMessage Post(string path, HttpContent content)
        {
            return client.PostAsync(baseUrl + path, content).Result;
        }

        /// <summary>
        /// 回发: 取页面的 __VIEWSTATE 等隐藏字段, 加上 fields 提交
        /// </summary>
        public HttpResponseMessage Postback(string path, string html, Dictionary<string, string> fields)
        {
            var form = new Dictionary<string, string>();
            // Only inputs with type="hidden" are taken. A missing name or value gives "".
            foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                string name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                // Values are HTML-decoded because the page encodes them in the attribute.
                form[name] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            foreach (var field in fields)
            {
                // fields win over the hidden values, for example __EVENTTARGET.
                form[field.Key] = field.Value;
            }
            return Post(path, form);
        }

        /// <summary>
        /// 以登录后保存的管理员 cookie 登录 (网站用自己的 cookie 代码保持管理员登录)
        /// </summary>
        public void Admin(int id, string user, int jbid, string menus)
        {
            // The cookie values are encrypted with the site's own key, so the site reads them as a
            // logged-in admin without going through the login page. Admin_Id and Admin_Adminname
            // stay plain.
            string key = FeiShareLibrary.Fun.Encrypt_Pass();
            var uri = new Uri(baseUrl);
            Cookies.Add(uri, new Cookie("Admin_Adminuser", FeiShareLibrary.Fun.Encrypt(user, key)));
            Cookies.Add(uri, new Cookie("Admin_Id", id.ToString()));
            Cookies.Add(uri, new Cookie("Admin_Jbid", FeiShareLibrary.Fun.Encrypt(jbid.ToString(), key)));
            Cookies.Add(uri, new Cookie("Admin_Adminname", user));
            Cookies.Add(uri, new Cookie("Admin_menus", FeiShareLibrary.Fun.Encrypt(menus, key)));
        }

        /// <summary>
        /// 读出验证码图片上的字, 像人看图一样: 按网站画图的方法画出候选的字 (管理员的 CheckCode 只出偶数数字和奇数位的字母,
        /// 前台的 jquery/checkcode 画在高一点的地方, 出所有数字和字母), 逐字保留与图上红色笔画最吻合的几种, 最后取整体最吻合的
        /// </summary>
        public string Captcha(string path = "admin/login/CheckCode.aspx", string chars = "02468BDFHJLNPRTVXZ", int top = 2)
        {
            using (var image = new Bitmap(new MemoryStream(Get(path).Content.ReadAsByteArrayAsync().Result)))
            using (var font = new Font("Arial", 12, FontStyle.Bold))
            {
                // A pixel counts as ink only when it is strongly red.
                Func<Color, bool> ink = c => c.R > 100 && c.G < 80 && c.B < 80;
                Func<string, int> score = code =>
                {
                    using (var probe = new Bitmap(image.Width, image.Height))
                    using (var g = Graphics.FromImage(probe))
                    {
                        g.Clear(Color.White);
                        g.DrawString(code, font, Brushes.Red, 2, top);
                        int same = 0;
                        for (int x = 0; x < image.Width; x++)
                        {
                            for (int y = 0; y < image.Height; y++)
                            {
                                // Every pixel where the probe and the image agree on ink scores 1,
                                // so extra ink costs as much as missing ink.
                                same += ink(probe.GetPixel(x, y)) == ink(image.GetPixel(x, y)) ? 1 : 0;
                            }
                        }
                        return same;
                    }
                };
                // This is a beam search. Each round extends every kept prefix by each character
                // and keeps the best 8. With 18 characters that scores 18, then 144 per round,
                // instead of 18^4 = 104976 codes. Four rounds give a four-character code.
                IEnumerable<string> best = new[] { "" };
                for (int n = 0; n < 4; n++)
                {
                    // A prefix is drawn at the same origin as the full code, so its letters land
                    // where the image has them.
                    best = best.SelectMany(p => chars.Select(c => p + c)).OrderByDescending(score).Take(8).ToList();
                }
                return best.First();
            }
        }

        public string ReaderCaptcha()
        {
            return Captcha("jquery/checkcode", "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ", 1);
        }
    }
}
