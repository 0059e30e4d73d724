/*
 * Hands a request for the default page to the MVC pipeline. It rewrites the path to the
 * application root, lets MvcHttpHandler process the request, then restores the original path.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using Mvcmode; 
using System.Web.Mvc;





namespace Obvavo
{
    public class _Default : System.Web.UI.Page
    {
        public void Page_Load(object sender, EventArgs e)
        {
            string url = Request.Path;
            // MVC routing now matches against the application root instead of this page's path.
            HttpContext.Current.RewritePath(Request.ApplicationPath, false);
            IHttpHandler httpHandler = new MvcHttpHandler();
            httpHandler.ProcessRequest(HttpContext.Current);

            HttpContext.Current.RewritePath(url, false);  
         }
    }

}
