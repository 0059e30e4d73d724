/*
 * An AJAX endpoint that deletes log records and replies with "ok" or "no" as plain text. After the
 * admin check and the "haodel" check, it reads an id, a log type and a delaction value, with the
 * form value of delaction taking precedence over the query string. The three delete branches (all,
 * one id, one type) are checked independently, so a single request can run more than one and their
 * replies are joined together.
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
using Mvcbll;

namespace Obvavo.admin.jquery
{
    /// <summary>
    /// logdel 的摘要说明。
    /// </summary>
    public partial class Logdel : System.Web.UI.Page
    {
        #region 窗体加载时
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Checklogin ckl = new Checklogin();
            ckl.Admincheck();
            Mvc_adminjbbll.Verifijquery("haodel");

            //删除单个的部分
            int delid = 0;
            if (Request.Form["id"] != null)
            {
                // int.Parse throws on a non-numeric id, so a bad value ends the request with an
                // error instead of a reply.
                delid = int.Parse(Request.Form["id"].ToString());
            }
            string logtype = "";
            if (Request.Form["logtype"] != null)
            {
                // Parsing and printing again passes only integers on; for example, " 07" becomes
                // "7".
                logtype = int.Parse(Request.Form["logtype"].ToString()).ToString();
            }
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);


            /*判断是否全部删除，如果是执行判断是否有权限*/
            string delaction = "";
            if (Request.QueryString["delaction"] != null)
            {
                delaction = Request.QueryString["delaction"].ToString();
            }

            // Checked after the query string, so a form value overrides it.
            if (Request.Form["delaction"] != null)
            {
                delaction = Request.Form["delaction"].ToString();
            }

            if (delaction == "all")
            {
                Mvc_logbll alllog = new Mvc_logbll();
                alllog.Delall();
                Response.Write("ok");

            }

            if (delid > 0)
            {
                Mvc_logbll logdelone = new Mvc_logbll();
                // A return value of 1 is reported as "ok"; any other count is reported as "no".
                int delonereturn = logdelone.Del(delid);
                if (delonereturn == 1)
                {
                    Response.Write("ok");
                }
                else
                {
                    Response.Write("no");
                }
            }
            if (logtype != "")
            {
                Mvc_logbll logdeltype = new Mvc_logbll();
                logdeltype.DelLogtype(Fun.Toint(logtype));
                Response.Write("ok");
            }
            // Ends the response so that only the short text above is sent, without the page
            // markup.
            Response.End();
        }
        #endregion
    }
}
