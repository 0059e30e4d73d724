/*
 * Handles an admin delete-order request: after the login and request checks, it deletes the order
 * whose id is posted and answers with the plain text ok or no.
 */
using System;
using FeiShareLibrary;
using Mvcbll;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Obvavo.admin.jquery
{
    public partial class Orderdel : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin ck = new Checklogin();
            ck.Admincheck();
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            Mvc_adminjbbll.Verifijquery("haodel");             
            Int32 id = 0;
            if (Request.Form["id"] != null)
            {
                // A non-numeric id makes int.Parse throw, and a missing or non-positive id skips
                // deletion and returns an empty response.
                id = int.Parse(Request.Form["id"].ToString());
            }
            if (id > 0)
            {

                E_orderbll eorder = new E_orderbll();
                int i = eorder.Delorder_admin(id);
                // Only a return of exactly 1 counts as success, and any other count yields no.
                if (i == 1)
                {
                    Response.Write("ok");
                }
                else
                {
                    Response.Write("no");
                }
            }
            Response.End(); 
        }
    }
}
