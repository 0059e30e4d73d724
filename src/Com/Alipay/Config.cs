/*
 * Holds the static settings for the Alipay integration, read once from Config/Alipay.config under
 * the site's web directory. The static constructor resolves that path through the current HTTP
 * context and reads the file's key/value pairs into a Hashtable through XmlCom.AppSettings. It
 * copies five entries into static fields and fixes the charset and sign type in code. Partner, Key
 * and Seller_email have setters that replace the shared value for every later reader; the other
 * properties are read-only.
 */
using FeiShareLibrary;
using System.Collections;
using System.Web;

////////////////////////说明//////////////////////////
//修改支付宝的基本设置和基本信息，请打开Alipay.config
////////////////////////////////////////////////////

namespace Com.Alipay
{
    class Config
    {

        private static string partner;
        private static string key;
        private static string seller_email;
        private static string return_url;
        private static string notify_url;
        private static string input_charset;
        private static string sign_type;

        /// <summary>
        /// Runs once, on first access to any member. It calls HttpContext.Current, so a first
        /// access outside a request throws. A key missing from the file makes ToString fail on
        /// null. Either failure leaves the type uninitialized for the rest of the application
        /// domain.
        /// </summary>
        static Config()
        {
            //读取Config里面的基本信息
            partner = "";
            key = "";
            seller_email = "";
            return_url = "";
            notify_url = "";

            //从xml文件获取所有键值
            string xmlfile = System.Web.HttpContext.Current.Server.MapPath(Fun.Webdirectory + "Config/Alipay.config");
            XmlCom xm = new XmlCom();
            // Every field below is indexed by its exact key name, so the file must hold all five
            // keys.
            Hashtable ht = xm.AppSettings(xmlfile);

            partner = ht["partner"].ToString();
            key = ht["key"].ToString();
            seller_email = ht["seller_email"].ToString();
            return_url = ht["return_url"].ToString();
            notify_url = ht["notify_url"].ToString();

            input_charset = "gbk"; //字符编码格式 目前支持 gbk 或 utf-8

            sign_type = "MD5"; //加密方式 不需修改
        }

        /// <summary>
        /// The setter writes a static field, so a change made during one request is seen by every
        /// later request in the process.
        /// </summary>
        public static string Partner
        {
            get
            {
                return partner;
            }
            set
            {
                partner = value;
            }
        }

        public static string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        public static string Seller_email
        {
            get
            {
                return seller_email;
            }
            set
            {
                seller_email = value;
            }
        }

        public static string Return_url
        {
            get
            {
                return return_url;
            }
        }

        public static string Notify_url
        {
            get
            {
                return notify_url;
            }
        }

        public static string Input_charset
        {
            get
            {
                return input_charset;
            }
        }

        public static string Sign_type
        {
            get
            {
                return sign_type;
            }
        }
    }
}
