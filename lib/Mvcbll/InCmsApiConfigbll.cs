/*
 * Builds the document API settings from the app settings in Config/InCmsApi.config under the site
 * root, reading the file again on every access.
 */
using System.Collections;
using System.IO;
using System.Web;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 文档接口 (GZ) 的设置 (Config/InCmsApi.config)
    /// </summary>
    public static class InCmsApiConfigbll
    {
        /// <summary>
        /// 每次读取设置文件
        /// </summary>
        public static InCmsApiConfig ApiConfig
        {
            get
            {
                Hashtable ht = new XmlCom().AppSettings(Path.Combine(HttpRuntime.AppDomainAppPath, "Config/InCmsApi.config"));
                // A key missing from the file leaves the matching property null.
                return new InCmsApiConfig { apiURL = (string)ht["apiURL"], apiVERSION = (string)ht["apiVERSION"], Appkey = (string)ht["Appkey"], Appsecret = (string)ht["Appsecret"],
                    orgCode = (string)ht["orgCode"], classifyCode = (string)ht["classifyCode"] };
            }
        }
    }
}
