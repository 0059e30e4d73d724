/*
 * Handles a subscription form post. It URL-decodes and cleans the posted address, then rejects it
 * if it is empty or fails IsValidEmail; otherwise it asks E_readerbll to insert a reader row with
 * fixed flag values. Every outcome is written straight to the response as a short plain-text
 * status, and the request is ended, so the action never returns a view.
 */
using System.Web.Mvc;
using FeiShareLibrary;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using Mvcbll;
namespace Obvavo.Controllers
{
    public class DingyueController : ApplicationController
    {
        public void Dingyuesave(FormCollection form)
        {
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            int typeid = Fun.Toint(ViewData["E_type"].ToString());
            string email = ""; //订阅地址
            if (form["s_email"] != null)
            {
                // The raw field is URL-decoded before Fun.rep is applied; a missing s_email field
                // leaves email empty, which leads to the "empty email" reply.
                email = Fun.rep(Fun.Urldecode(form["s_email"]));
            }
            if (email == "")
            {
                Response.Write("empty email");
                // Response.End aborts the request here, so the insert below runs only for a
                // non-empty address that passes IsValidEmail.
                Response.End();
            }
            else if (!IsValidEmail(email))
            {
                Response.Write("format error");
                Response.End();
            }
            string chenname = "";
            int issend = 0;

            int isvalid = 1;
            int isdui = 1;
            int isupdateemail = 0;

            int re = 0;
            E_readerbll rd = new E_readerbll();
            // The reader is stored with an empty name, issend 0, isvalid 1, isdui 1 and
            // isupdateemail 0. Only a return value of exactly 1 is reported as "success"; any
            // other value produces "have save".
            re = rd.Insert(chenname, email, issend, isvalid, isdui, isupdateemail);
            if (re == 1)
            {
                Response.Write("success");
              
                Response.End();

            }
            else
            {
                Response.Write("have save");
                Response.End();
            }
        }

        /// <summary>
        /// 检查邮箱地址格式
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        private bool IsValidEmail(string strIn)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,}|[0-9]{1,3})(\]?)$");
        } 
    }
}
