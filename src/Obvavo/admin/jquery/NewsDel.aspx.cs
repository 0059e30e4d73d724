/*
 * Deletes news items listed in the posted comma-separated ids, after the login check and the
 * "haodel" permission check. It writes "ok" only when ids was non-empty, and the response always
 * ends without page markup.
 */
using System;
using System.Web;
using System.Web.UI;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin.jquery
{
    public class NewsDel : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cks = new Checklogin();
            cks.Admincheck();

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            Mvc_adminjbbll.Verifijquery("haodel", null);
            string ids = "";
            if (Request.Form["ids"] != null)
            {
                ids = Fun.rep(Request.Form["ids"].ToString());
            }
            if (ids != "")
            {
                // Each piece goes through Toint: "3,7" leads to Delnews(3) and then Delnews(7).
                string[] strs = ids.Split(new char[] { ',' });
                int ii = 0;
                foreach (string docid in strs)
                {
                    ii = Fun.Toint(docid);
                    E_newsbll.Delnews(ii);
                }
                Response.Write("ok");
            }
            Response.End();
        }


    }
}
