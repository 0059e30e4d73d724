using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;

namespace FeiShareLibrary
{
    /// <summary>
    /// 公用函数: 网站设置 (Config/53bknet.config), 输入过滤, 字符串, 脚本输出
    /// </summary>
    public static class Fun
    {
        private static Hashtable settings;

        /// <summary>
        /// Config/53bknet.config 中的设置, 没有时为 ""
        /// </summary>
        public static string Setting(string key)
        {
            // The settings are read once and kept for the life of the app domain, so edits to the
            // file are seen only after a restart.
            if (settings == null)
            {
                // Falls back to the base directory when not hosted by ASP.NET.
                string root = HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory;
                settings = new XmlCom().AppSettings(System.IO.Path.Combine(root, "Config/53bknet.config"));
            }
            object value = settings[key];
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// 网站所在目录, 以 / 结尾
        /// </summary>
        public static string Webdirectory
        {
            get { return Setting("Webdirectory"); }
        }

        /// <summary>
        /// 后台目录名
        /// </summary>
        public static string ManageDirectory
        {
            get { return Setting("ManageDirectory"); }
        }

        /// <summary>
        /// cookie 的域名, 空为当前主机
        /// </summary>
        public static string Domain
        {
            get { return Setting("Domain"); }
        }

        /// <summary>
        /// 1: 管理员登录信息同时保存在 cookie 中
        /// </summary>
        public static string AdminIscooke
        {
            get { return Setting("AdminIscooke"); }
        }

        /// <summary>
        /// 网站编码
        /// </summary>
        public static string Webcode
        {
            get { return Setting("Webcode"); }
        }

        /// <summary>
        /// 上传文件目录名
        /// </summary>
        public static string Savedata
        {
            get { return Setting("Savedata"); }
        }

        /// <summary>
        /// 1: 新闻网站模式
        /// </summary>
        public static string Isnews
        {
            get { return Setting("Isnews"); }
        }

        /// <summary>
        /// 1: 本网站是手机版
        /// </summary>
        public static string IsMobileWeb
        {
            get { return Setting("IsMobileWeb"); }
        }

        /// <summary>
        /// 手机版 (账户页面)
        /// </summary>
        public static int Ismobile
        {
            // Reads the same IsMobileWeb key as IsMobileWeb, but as an int; a non-number gives 0.
            get { return Toint(Setting("IsMobileWeb")); }
        }

        /// <summary>
        /// 1: 英文前台
        /// </summary>
        public static string Isen
        {
            get { return Setting("Isen"); }
        }

        /// <summary>
        /// 1: 前台链接使用 PaperWebUrl 的完整网址
        /// </summary>
        public static int IsLinux
        {
            get { return Toint(Setting("IsLinux")); }
        }

        /// <summary>
        /// 朗读使用的语音
        /// </summary>
        public static string SelectVoice
        {
            get { return Setting("SelectVoice"); }
        }

        /// <summary>
        /// 当前网站的完整网址, 以 / 结尾
        /// </summary>
        public static string GetWeburl
        {
            get
            {
                Uri url = HttpContext.Current.Request.Url;
                return url.Scheme + "://" + url.Authority + Webdirectory;
            }
        }

        /// <summary>
        /// 电子报网站的完整网址, 以 / 结尾; 没有设置时为当前网站
        /// </summary>
        public static string PaperWebUrl
        {
            get { return Setting("PaperWebUrl") != "" ? Setting("PaperWebUrl") : GetWeburl; }
        }

        /// <summary>
        /// 最新一期 (已发布) 的 id
        /// </summary>
        public static int Lastqiid
        {
            get { return DB.ExecuteScalar("select top 1 id from e_eachqi where isshow=1 order by issuedate desc,id desc"); }
        }

        /// <summary>
        /// 授权信息
        /// </summary>
        public static class Data
        {
            public static string Bkname
            {
                get { return FeiShareLibrary.Data.Bkname; }
            }
        }

        /// <summary>
        /// 加密密钥
        /// </summary>
        public static string Encrypt_Pass()
        {
            return Setting("Encryptkey");
        }

        /// <summary>
        /// 转为整数, 不是整数时为 0
        /// </summary>
        public static int Toint(object str)
        {
            int i = 0;
            if (str != null)
            {
                // A failed parse leaves i at 0, so "1.5", "" and DBNull all give 0.
                int.TryParse(str.ToString().Trim(), out i);
            }
            return i;
        }

        /// <summary>
        /// 转为日期, 不是日期时为现在
        /// </summary>
        public static DateTime Totime(object str)
        {
            DateTime d;
            // Any unparsable value becomes the current time, not an error. Parsing uses the
            // current culture.
            return str != null && DateTime.TryParse(str.ToString(), out d) ? d : DateTime.Now;
        }

        /// <summary>
        /// 32 位小写 MD5
        /// </summary>
        public static string Md5(string str)
        {
            // null is hashed as "". "x2" writes each of the 16 bytes as two lowercase hex digits,
            // 32 characters in all.
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str ?? ""));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 用户名, 密码等的过滤: 去掉空白和 ' " &lt; &gt; ; ( ) % = \
        /// </summary>
        public static string userrep(string str)
        {
            if (str == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                // Whitespace is removed everywhere, not just at the ends: "a b" becomes "ab".
                if (!char.IsWhiteSpace(c) && "'\"<>;()%=\\".IndexOf(c) < 0)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 查询参数的过滤: 去掉 ' " &lt; &gt; ;
        /// </summary>
        public static string rep(string str)
        {
            return Regex.Replace((str ?? "").Trim(), "['\"<>;]", "");
        }

        /// <summary>
        /// 标题, 说明等文字的过滤: &lt; &gt; 转为实体
        /// </summary>
        public static string haorep(string str)
        {
            return (str ?? "").Trim().Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// 按网站编码解码网址参数
        /// </summary>
        public static string Urldecode(string str)
        {
            // Webcode must be an encoding name Encoding.GetEncoding accepts; an empty or unknown
            // name throws.
            return HttpUtility.UrlDecode(str ?? "", Encoding.GetEncoding(Webcode));
        }

        /// <summary>
        /// 右边 n 个字符
        /// </summary>
        public static string right(string str, int n)
        {
            str = str ?? "";
            return str.Length > n ? str.Substring(str.Length - n) : str;
        }

        /// <summary>
        /// 超过 n 个字符时截断并加 ...
        /// </summary>
        public static string leftmore(string str, int n)
        {
            str = str ?? "";
            // The suffix makes the result n+3 long: leftmore("abcdef", 4) is "abcd...".
            return str.Length > n ? str.Substring(0, n) + "..." : str;
        }

        /// <summary>
        /// 去掉所有 html 标签
        /// </summary>
        public static string Htmlno(string html)
        {
            return Regex.Replace(html ?? "", "<[^>]*>", "");
        }

        /// <summary>
        /// 去掉编辑器内容中不需要的 html: 脚本, 样式, 注释, office 标签, font 和 span 标签 (保留文字)
        /// </summary>
        public static string ClearHTML(string html)
        {
            // Script and style blocks go with their content before any tag stripping, so their
            // text never survives. \1 makes the closing tag match the opening one, and the lazy
            // .*? stops at the first close.
            html = Regex.Replace(html ?? "", "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, "<!--.*?-->|<\\?xml[^>]*>", "", RegexOptions.Singleline);
            return Regex.Replace(html, "</?(o:p|font|span)[^>]*>", "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 修改时的内容整理, 同 ClearHTML
        /// </summary>
        public static string ClearHTMLEdit(string html)
        {
            return ClearHTML(html);
        }

        /// <summary>
        /// 手机版内容: 只留下段落, 换行和图片
        /// </summary>
        public static string ClearHTML_ForMobile(string html)
        {
            // Paragraph and break tags become [p], [/p] and [br] markers so that Htmlno below
            // keeps them; their attributes are dropped. \b keeps <pre> from matching as p.
            html = Regex.Replace(ClearHTML(html), "<(/?)(p|br)\\b[^>]*>", "[$1$2]", RegexOptions.IgnoreCase);
            // Only src is kept: <img alt="" src="a.jpg"> becomes [img a.jpg], then <img
            // src="a.jpg" />.
            html = Regex.Replace(html, "<img\\b[^>]*?src=[\"']([^\"']*)[\"'][^>]*>", "[img $1]", RegexOptions.IgnoreCase);
            html = Htmlno(html);
            // Markers are turned back into tags only after every other tag is gone.
            html = Regex.Replace(html, "\\[(/?)(p|br)\\]", "<$1$2>");
            return Regex.Replace(html, "\\[img ([^\\]]*)\\]", "<img src=\"$1\" />");
        }

        /// <summary>
        /// 文字显示为 html: 编码, 换行转为 &lt;br /&gt;
        /// </summary>
        public static string Textout(string text)
        {
            // Encoding comes first so the inserted <br /> is not escaped. \r\n is folded to \n so
            // one line break gives one <br />. A pair of spaces becomes "&nbsp; " so runs of
            // spaces still show.
            return HttpUtility.HtmlEncode(text ?? "").Replace("\r\n", "\n").Replace("\n", "<br />").Replace("  ", "&nbsp; ");
        }

        /// <summary>
        /// 网址 (相对本页或绝对) 是否指向本网站: http 或 https, 主机与本次请求的相同
        /// </summary>
        public static bool Islocalurl(string url)
        {
            Uri target;
            Uri current = HttpContext.Current.Request.Url;
            // A relative url is resolved against the current page. Only Host is compared, so a
            // different port still counts as local; non-http schemes and other hosts give false,
            // and so does null.
            return url != null && Uri.TryCreate(current, url, out target) && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps) && target.Host == current.Host;
        }

        /// <summary>
        /// 网址中的 &amp; 写为 &amp;amp;
        /// </summary>
        public static string W3c(string url)
        {
            // Existing &amp; is unescaped first so it is not doubled: "a&amp;b&c" becomes
            // "a&amp;b&amp;c".
            return (url ?? "").Replace("&amp;", "&").Replace("&", "&amp;");
        }

        /// <summary>
        /// 转为 json 字符串的内容
        /// </summary>
        public static string String2Json(string str)
        {
            return HttpUtility.JavaScriptStringEncode(str ?? "");
        }

        /// <summary>
        /// 缓存中的值, 没有时为 null
        /// </summary>
        public static object GetCache(string key)
        {
            return HttpRuntime.Cache[key];
        }

        /// <summary>
        /// 缓存 1 分钟
        /// </summary>
        public static void SetCache_Minute(string key, string value)
        {
            // Expiry is absolute, so reading the value does not extend it.
            HttpRuntime.Cache.Insert(key, value, null, DateTime.Now.AddMinutes(1), System.Web.Caching.Cache.NoSlidingExpiration);
        }

        /// <summary>
        /// 缓存 seconds 秒
        /// </summary>
        public static void SetCache_Second(string key, string value, int seconds)
        {
            HttpRuntime.Cache.Insert(key, value, null, DateTime.Now.AddSeconds(seconds), System.Web.Caching.Cache.NoSlidingExpiration);
        }

        /// <summary>
        /// 左边 n 个字符
        /// </summary>
        public static string left(string str, int n)
        {
            str = str ?? "";
            return str.Length > n ? str.Substring(0, n) : str;
        }

        /// <summary>
        /// 访问者 IP
        /// </summary>
        public static string GetIP()
        {
            HttpRequest request = HttpContext.Current.Request;
            // The header value is returned as sent; behind several proxies it is a comma-separated
            // list.
            string ip = request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (string.IsNullOrEmpty(ip))
            {
                ip = request.UserHostAddress;
            }
            return ip ?? "";
        }

        /// <summary>
        /// 在页面上弹出提示
        /// </summary>
        public static void Alert(string msg, Page page)
        {
            // The key is fixed per page type, so only the first Alert in a request is registered.
            // JavaScriptStringEncode keeps quotes and line breaks in msg inside the single-quoted
            // string.
            page.ClientScript.RegisterStartupScript(page.GetType(), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }

        /// <summary>
        /// 在页面上注册脚本
        /// </summary>
        public static void script(string js, Page page, string key)
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), key, js, true);
        }

        /// <summary>
        /// 提示后返回上一页, 结束输出
        /// </summary>
        public static void Alertrefer(string msg)
        {
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');history.back();</script>");
            // Response.End aborts the thread. Nothing after the call runs, and surrounding catch
            // blocks see a ThreadAbortException.
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// 输出脚本
        /// </summary>
        public static void Outscript(string js)
        {
            HttpContext.Current.Response.Write("<script>" + js + "</script>");
        }

        /// <summary>
        /// 输出脚本 (mvc)
        /// </summary>
        public static void Outscriptmvc(string js)
        {
            HttpContext.Current.Response.Write("<script>" + js + "</script>");
        }

        /// <summary>
        /// 301 转向
        /// </summary>
        public static void To301mvc(string url)
        {
            // true ends the response after the redirect, as Response.End does.
            HttpContext.Current.Response.RedirectPermanent(url, true);
        }

        /// <summary>
        /// DES 加密, 结果为十六进制
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            using (DES des = DES.Create())
            {
                // Key and IV are both the first 8 hex characters of Md5(key) as ASCII bytes, the 8
                // bytes DES needs. Decrypt must derive them the same way.
                des.Key = des.IV = Encoding.ASCII.GetBytes(Md5(key).Substring(0, 8));
                byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                // With the default padding the output is a whole number of 8-byte blocks, so even
                // "" gives one block of 16 hex characters.
                byte[] result = des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in result)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// DES 解密, 不能解密时为 ""
        /// </summary>
        public static string Decrypt(string text, string key)
        {
            try
            {
                using (DES des = DES.Create())
                {
                    des.Key = des.IV = Encoding.ASCII.GetBytes(Md5(key).Substring(0, 8));
                    // Two hex characters make one byte; an odd trailing character is ignored.
                    byte[] data = new byte[text.Length / 2];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
                    }
                    return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                // Null text, non-hex input or a wrong key all end here as "".
                return "";
            }
        }
    }
}
