/*
 * Two MVC action filters: LoginFilter takes no step before an action, while SetupFilter sends the
 * request to the install page whenever the site settings report that setup is needed.
 */
using System.Web;
using System.Web.Mvc;
using FeiShareLibrary;


namespace Obvavo.Controllers
{
    public class LoginFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
        }
    }

    public class SetupFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            //需要安装
            if (Mvcbll.E_settingbll.Issetup)
            {
                filterContext.HttpContext.Response.Redirect(Fun.Webdirectory + "Install/Default.aspx?from=setup");
                // Setting a result stops the action from running, so only the redirect goes out.
                filterContext.Result = new EmptyResult();
            }
        }
    }
}
