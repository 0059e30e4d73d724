/*
 * Renders a diagnostic HTML page about the server and the calling client, then ends the response.
 * It first sends a HEAD request to the site's own URL and keeps that response's Server header. Any
 * failure in this step is ignored, and the header value then stays empty. It then reads SQL Server
 * version details in one query and takes the OS and CLR versions from Environment. It writes each
 * item as one line and finishes with the client address values that are present in the request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using FeiShareLibrary;
using Newtonsoft.Json;
using System.Net;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// 服务器信息
    /// </summary>
    public class GetServerInfo : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentEncoding = Encoding.GetEncoding("utf-8");

            string serverip = "";
            // Declared outside the try so the finally block can close the response even when
            // reading the header throws.
            HttpWebResponse httpRes = null;
            string weburl = Fun.GetWeburl;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(weburl);
                // HEAD asks only for headers, and the 2000 ms timeout limits how long the page
                // waits on an unresponsive site.
                request.Method = "HEAD";
                request.Timeout = 2000;
                request.KeepAlive = true;

                request.ContentType = "text/html";
                request.Accept = "text/html, application/xhtml+xml, */*";
                request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; WOW64; Trident/6.0)";

                //获得响应
                httpRes = (HttpWebResponse)request.GetResponse(); 

                // A missing Server header makes the indexer return null and ToString throw. That
                // case, a timeout and a non-success status all land in the empty catch, which
                // leaves serverip as "".
                serverip = httpRes.Headers["Server"].ToString();
              
               
            }
            catch ( Exception  )
            {
                
            }
            finally
            {
                if (httpRes != null)
                {
                    httpRes.Close();
                }
            }
          

            string winsystem = Environment.OSVersion.ToString();

            // Returns one row of four columns, which are read by position below.
            string sqlstr = 
           @"select serverproperty('productversion'),serverproperty('productlevel'),serverproperty('edition'),@@version";
         

            string sqlversion = "";
            string sqlname = "";
            string edition = "";
            string win = "";

            using (SqlDataReader sdr = DB.DataReader(sqlstr, null))
            {
                // If no row comes back, all four values stay empty strings.
                if (sdr.Read())
                {
                    sqlversion = sdr[0].ToString();
                    sqlname = sdr[1].ToString();
                    edition = sdr[2].ToString();
                    win = sdr[3].ToString();
                }
            }

            string mybro = Request.Headers["User-Agent"];

            // Convert.ToString turns a missing cache entry (null) into an empty string rather than
            // throwing.
            string iisrequest = Convert.ToString(Fun.GetCache("iisrequest"));

                         
            Response.Write("<html><title>服务器信息</title><body>");
            Response.Write("53BK数字报刊制作系统版本: " + Data.AppVersion + "<br>");
            Response.Write("服务器版本: " + winsystem + "<br>");
            Response.Write("服务器区域语言：" + Request.ServerVariables["HTTP_ACCEPT_LANGUAGE"] + "<br>");
            Response.Write(".NET解释引擎版本：.NET CLR" + Environment.Version.Major + "." + Environment.Version.Minor + "." + Environment.Version.Build + "." + Environment.Version.Revision + "<br>");
            Response.Write("IISRequest: " + iisrequest + "<br>");
            Response.Write("Sql Server数据库版本: " + sqlversion + " " + sqlname + " " + edition + " " + win + "<br>");

            Response.Write("IIS版本（响应标头）: " + serverip + "<br>");


            Response.Write("网站根目录Webdirectory: " + Fun.Webdirectory + "<br>");
            string scrip = System.Web.HttpContext.Current.Server.MapPath(Fun.Webdirectory + "Config/53bknet.config");
            Response.Write("网站文件" + Fun.Webdirectory + "Config/53bknet.config: " + scrip + "<br>");

            Response.Write("您的浏览器: " + mybro + "<br>");

        
            // The header can hold a comma-separated chain of addresses.
            if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
            {
                //如果存在客户端真实IP透传，处理。
                string userip = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();
                Response.Write("HTTP_X_FORWARDED_FOR:" + userip + "<br>");

                if (userip != "")
                {
                    userip = userip.Split(',')[0];
                    Response.Write("ip1:" + userip + "<br>");
                }
            }
            if (System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] != null)
            {
                string userip = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString();
                Response.Write("REMOTE_ADDR:" + userip + "<br>");
            }
            if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_VIA"] != null)
            {
                string userip = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_VIA"].ToString();
                Response.Write("HTTP_VIA:" + userip + "<br>");
            }
            // Written separately from REMOTE_ADDR, so both appear on the page even when they hold
            // the same address.
            if (System.Web.HttpContext.Current.Request.UserHostAddress != null)
            {
                string userip = System.Web.HttpContext.Current.Request.UserHostAddress ;
                Response.Write("UserHostAddress:" + userip + "<br>");
            }
            

         
            Response.Write("</body></html>");
            // Ends the request here, so nothing from the page's own markup is appended after the
            // hand-written HTML.
            Response.End();
        }       
    }
}
