/*
 * Writes a plain-text diagnostic report about speech voices directly to the response, then ends
 * the response before any page markup renders. It calls TTSinfoThread on a new SpeakThread before
 * printing that object's TTSInfo, along with the configured voice and several cached values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using FeiShareLibrary;
using Mvccom;
namespace Obvavo.Jqueryfile
{
    public partial class TTS : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentEncoding = Encoding.GetEncoding("utf-8");
            // No-store keeps browsers and proxies from caching the report, so each request shows
            // the current cached values.
            Response.Cache.SetNoStore();
            SpeakThread myspeak = new SpeakThread();
            myspeak.TTSinfoThread();
            Response.Write("1 系统设置语音：" + Fun.SelectVoice + "<br>");
            Response.Write("2 当前使用语音缓存信息：" + Fun.GetCache("nowvoice") + "<br><br>");
            Response.Write("3 synthRate：" + Fun.GetCache("synthRate") + "<br><br>");
            Response.Write("4 一般可用语音名称（参考信息）：en-US： VW Paul,VW-Kate zh-CN:VW Lily,Microsoft Lili,Microsoft Mary,Microsoft Huihui Desktop,Microsoft Zira Desktop  Girl XiaoKun <br><br>");
            Response.Write("5 当前系统可使用语音：" + myspeak.TTSInfo + "<br>");
            Response.Write("6 记录：" + Fun.GetCache("voicelog") + "<br>");
            Response.Write("7 firstvoice：" + Fun.GetCache("firstvoice") + "<br>");

            // Ending the response here stops the page lifecycle, so the form declared for this
            // page is never rendered after the report.
            Response.End();

        }
    }
}
