/*
 * Handles an admin AJAX post that changes an order's payment state and answers with plain text.
 * After the admin login and "haoedit" permission checks, it loads the order by the posted id. If
 * the order's Status is 1 or 3 and the posted paystate is 0, it writes "have" and ends the
 * response, so no update runs. Otherwise it stores the current time and the new paystate on the
 * order, updates the related user record, and writes "ok".
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using FeiShareLibrary;
using Mvcmode;
using Mvcbll;
using Obvavo;
using System.Data.SqlClient;

namespace Obvavo.admin.jquery
{
    public class Upstate : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin loginbll= new Checklogin();
            loginbll.Admincheck();
            Mvc_adminjbbll.Verifijquery("haoedit", null);
            int Id = 0;
            if (Request.Form["id"] != null)
            {
                // int.Parse throws on a non-numeric id, while paystate uses Fun.Toint.
                Id = int.Parse(Request.Form["id"].ToString());
            }
            int Paystate = 0;
            if (Request.Form["paystate"] != null)
            {
                Paystate = Fun.Toint(Request.Form["paystate"].ToString().Trim());
            }
            Response.ContentEncoding = Encoding.GetEncoding(Fun.Webcode);
            E_order order = new E_order();
            E_orderbll orderbll = new E_orderbll();
            order = E_orderbll.Getorder(Id);
            if (order.Status == 1 || order.Status == 3 )
            {
                if (Paystate == 0)
                {
                    Response.Write("have");
                    Response.End();
                }
            }
            orderbll.Update_id(Id, DateTime.Now, Paystate, 0);
            orderbll.UpdateUser(Id);
            Response.Write("ok");
            Response.End();
        }
    }
}
