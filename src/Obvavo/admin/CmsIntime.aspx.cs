/*
 * Sends a newly added news item to an external CMS endpoint. With a newsid and a session category
 * present, a request without save=1 only shows a status note and sets Isajax. With save=1 it signs
 * the date and id, builds JSON from the stored news record and the session categories, and posts
 * it to the configured URL. It then clears the categories and writes back the raw reply. A missing
 * id or category shows an error message instead.
 */
using FeiShareLibrary;
using Obvavo.admin.controls;
using Mvcbll;
using Mvccom;
using Mvcmode;
using Mvcmode.Common;
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obvavo.admin
{
    public partial class CmsIntime : System.Web.UI.Page
    {
        public int Isajax = 0;
        public int Newsid = 0;
        public int Infoid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["newsid"] != null)
            {
                // int.Parse throws on a non-numeric newsid; an absent newsid stays 0, which leads
                // to the error branch.
                Newsid = int.Parse(Request.QueryString["newsid"].ToString());
            }

            string c_from = "Newsadd.aspx";
            // "from" is used as the return link only when Islocalurl accepts it, and it is
            // attribute-encoded before going into the href; otherwise Newsadd.aspx is used.
            if (Request.QueryString["from"] != null && Fun.Islocalurl(Request.QueryString["from"].ToString()))
                c_from = HttpUtility.HtmlAttributeEncode(Request.QueryString["from"].ToString());

            string save = "";
            if (Request.QueryString["save"] != null)
                save = Request.QueryString["save"].ToString();

            string msgcontent = "";
            // Both a positive id and Session "cata1" are required here; "cata2" is read later
            // without a check of its own.
            if (Newsid > 0 && Session["cata1"]!=null)
            {
                msgcontent = "<p class=\"succms\"><span></span>新闻添加成功！ <a href=\"" + c_from + "\" >返回</a></p>";
                if (save == "1")
                {
                    E_cmssetbll cmssetbll = new E_cmssetbll();
                    string url = cmssetbll.Cmsset.Posturl;

                    string cmspost = "";
                    DateTime bgn = DateTime.Now;
                    E_news news = new E_news();
                    news = E_newsbll.GetNewsIntimes(Newsid);
                    Infoid = news.Infoid;
                    // The stamp is the invariant-culture date as eight digits yyyyMMdd, so news id
                    // 42 produces the signed text "yyyyMMdd:42". The plain date is also sent as a
                    // separate field.
                    string stamp = bgn.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    stamp = stamp.Replace("-", "");
                    string postdata = stamp + ":" + Newsid;
                    string key = Fun.Encrypt_Pass();

                    // The signature comes from CmsPass.Enpass, using the key returned by
                    // Encrypt_Pass.
                    cmspost = CmsPass.Enpass(postdata, key);

                    XmlData xmldata = new XmlData();

                    xmldata.SetValue("sign", cmspost);
                    xmldata.SetValue("date", stamp);
                    xmldata.SetValue("newsid", Newsid);
                    string _cata1 = Session["cata1"].ToString();
                    string _cata2 = Session["cata2"].ToString();
                    xmldata.SetValue("cata1", _cata1);
                    xmldata.SetValue("cata2", _cata2);
                    xmldata.SetValue("jiantitle", news.Jiantitle);
                    xmldata.SetValue("title", news.Title);
                    xmldata.SetValue("subtitle", news.SubTitle);
                    xmldata.SetValue("keywords", news.Keywords);
                    xmldata.SetValue("content", news.Content);
                    xmldata.SetValue("froms", news.Froms);
                    xmldata.SetValue("fromsurl", news.Fromsurl);
                    xmldata.SetValue("author", news.Author);
                    xmldata.SetValue("reporter", news.Reporter);
                    xmldata.SetValue("editer", news.Editer);
                    xmldata.SetValue("auditor", news.Auditor);
                    xmldata.SetValue("picsmall", news.Picsmall);
                    xmldata.SetValue("tvurl", news.Tvurl);

                    string jsonstring = xmldata.ToJson();
                    int timeout=6;
                    
                    // The JSON is posted as utf-8 with a timeout value of 6, and the reply is
                    // logged before it is returned.
                    string result=HttpService.PostJson(jsonstring, url ,true, timeout,"utf-8");
                    Log.Debug("cmsintimes", "Refund response : " + result);
                    DateTime end = System.DateTime.Now;
                    double exectime = (end - bgn).TotalMilliseconds;

                    // Once the categories are cleared, a second save=1 call in the same session
                    // falls into the error branch.
                    Session["cata1"] = null;
                    Session["cata2"] = null;
                    Response.Write(result);
                    // Ending the response here means Literal1 is never set on the save path.
                    Response.End ();
                }
                else
                {
                    // Without save=1, the success and "syncing" messages are shown and Isajax is
                    // set to 1.
                    Isajax = 1;
                    msgcontent += "<p class=\"curcms\" id=\"intimesmsg\"><span></span>正在同步新闻……</p>";
                }
            }
            else
            {
                msgcontent += "<p class=\"errorcms\"><span></span>同步新闻参数错误！ </p>";
            }
            Literal1.Text = msgcontent;
        }
    }
}
