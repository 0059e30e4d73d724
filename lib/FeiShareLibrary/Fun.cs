using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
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
            if (settings == null)
            {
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
                int.TryParse(str.ToString().Trim(), out i);
            }
            return i;
        }

        /// <summary>
        /// 32 位小写 MD5
        /// </summary>
        public static string Md5(string str)
        {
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
                if (!char.IsWhiteSpace(c) && "'\"<>;()%=\\".IndexOf(c) < 0)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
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
            page.ClientScript.RegisterStartupScript(page.GetType(), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }

        /// <summary>
        /// DES 加密, 结果为十六进制
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            using (DES des = DES.Create())
            {
                des.Key = des.IV = Encoding.ASCII.GetBytes(Md5(key).Substring(0, 8));
                byte[] data = Encoding.UTF8.GetBytes(text ?? "");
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
                return "";
            }
        }
    }
}
