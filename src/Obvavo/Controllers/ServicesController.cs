/*
 * Plain-text service endpoints on one controller: handling a posted file path, single sign-on
 * login and logout through shared cookies, and restarting the application after a mobile theme
 * update. Each action writes its reply straight to the response rather than returning a view.
 * UserAuth needs the sign-on key stored in settings. UserAuth and UserExit build the cookie domain
 * from Fun.Domain in the same way, so the cookies one sets are the ones the other clears.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Mvcmode;
using Mvcbll;
using MvcViewEngine;
using Mvccom;
using FeiShareLibrary;

namespace Obvavo.Controllers
{
    public class ServicesController : ApplicationController
    {
        /// <summary>
        /// Read from the site settings once for each controller instance.
        /// </summary>
        public int typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
        
        public void Deletefile()
        {  
            string p = "";
            if (Request.Form["p"] != null)
            {
                p = Request.Form["p"].ToString();
            }

            // The posted value is relative to the web directory. An absent p leaves only the
            // directory itself before MapPath turns it into a physical path.
            p = Fun.Webdirectory + p;
            p = Server.MapPath(p);
            Response.Write("文件删除成功！");
            Response.End();
        }

        public void UserAuth()
        {
            Mvcmode.E_signon model = new Mvcmode.E_signon();
            Mvcbll.E_signonbll eb = new Mvcbll.E_signonbll();
            model = eb.Signon;
            if (model == null)
            {
                Response.Write("单一登录参数未设置! <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/SSO.aspx\">进入后台设置</a>");
                Response.End();
                return;
            }
            string Md5Auth = "";
            string UserName = "";
            string strKey = model.Signkey;
            if (Request.Form["Md5Auth"] != null)
            {
                Md5Auth = Request.Form["Md5Auth"].ToString();
            }
            if (Request.Form["UserName"] != null)
            {
                UserName = Request.Form["UserName"].ToString();
            }

            // The caller must hash exactly this string, key first and then user name, for the
            // digest to match. An absent UserName is hashed as an empty name.
            String str = "Key=" + strKey + "&UserName=" + UserName;
            string strMd5AuthMessage = Fun.Md5(str);
            if (strMd5AuthMessage != Md5Auth)
            {
                Response.Write("key error");
                return;
            }
            string domain = "";
            if (Fun.Domain != "")
            {
                // A leading dot lets the cookies reach subdomains of the configured domain. With
                // no domain set, an empty domain is passed.
                domain = "." + Fun.Domain;
            }
            Usercookie.Savecookie("user_en", UserName, domain, true);
            FeiShareLibrary.Usercookie.SavecookieNopass("memberlogin", "1", domain, 30);
            Response.Write("UserAuth Success");

        }

        public void UserExit()
        {
            string domain = "";
            if (Fun.Domain != "")
            {
                domain = "." + Fun.Domain;
            }
            if (domain != "")
            {
                Usercookie.Delcookie(domain);
                Ck.DelCookie("memberlogin");
            }
            else
            {
                Usercookie.Delcookie();
                Ck.DelCookie("memberlogin");
            }

            Response.Write("UserExit Success");
        }

        /// <summary>
        /// 手机版更新后，重启应用程序
        /// </summary>
        public void MobileReset()
        {
            string sitetheme = HttpContext.GetSelectSkinName();
            int pricetype = FeiShareLibrary.Data.PriceType;
            // Restart is offered only when the price type is 2 or 6 and the selected skin name
            // contains "mobile" in any letter case.
            if ((pricetype == 2) || (pricetype == 6))
            {
                if (sitetheme.ToLower().Contains("mobile"))
                {
                    ResetApp rest = new ResetApp();
                    rest.ResetApplication();

                    Response.Write("手机版应用程序重启成功！" + "<a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/Default.aspx\">返回</a>");
                }
                else
                {
                    Response.Write("没有重启成功，没有找到手机版应用程序！" + "<a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/Default.aspx\">返回</a>");
                }
            }
            else
            {
                Response.Write("没有重启成功，没有找到手机版应用程序！" + "<a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/Default.aspx\">返回</a>");
            }
        }
    }
}
