/*
 * Before each action runs, sends the visitor to the install page when the setup flag is set, then
 * checks whether they are logged in. Anonymous visitors go to the local login page or a configured
 * sign-on address, or get a message linking to the admin settings page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Mvcmode;
using Mvcbll;
using System.Web.Security;
using FeiShareLibrary;

namespace Obvavo.Controllers
{
    public class MemberLoginFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (E_settingbll.Issetup)
            {
                filterContext.HttpContext.Response.Redirect(Fun.Webdirectory + "Install/?from=setup");
                filterContext.Result = new EmptyResult();
            }
            Checklogin logincheck = new Checklogin();
            bool loginbool = logincheck.Usercheck();//检测是否登录

            if (!loginbool)
            {
                E_signon sign_content = new E_signon();
                E_signonbll sign_bll = new E_signonbll();
                sign_content = sign_bll.Signon;
                string signonurl = "";
                if (sign_content != null)
                {
                    signonurl = sign_content.Userurl;
                }

                // Addresses under three characters, including the empty default when no sign-on
                // record exists, fall back to the local login page.
                if (signonurl.Length < 3)
                {
                    filterContext.HttpContext.Response.Redirect(Fun.Webdirectory + "account/login", true);

                }
                else
                {
                    if (signonurl.Contains("http://") && signonurl.Length < 10)
                    {
                        filterContext.HttpContext.Response.Write("单一登录参数未设置!<br>转向网址不能为空!<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/SSO.aspx\">进入后台设置</a>");

                    }
                    else
                    {
                        filterContext.HttpContext.Response.Redirect(signonurl, true);//转向到登录界面

                    }
                }
               
               
                // An EmptyResult keeps the requested action from running for visitors who are not
                // logged in.
                filterContext.Result = new EmptyResult();
            }
        }
    }
}
