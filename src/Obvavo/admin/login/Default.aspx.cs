/*
 * Admin login page built on the Login control. Page_Load refills the user name and the remember-me
 * box from AdminPasscookie when isremember is 1. Login1_Authenticate checks the image code against
 * the session and requires the password to be 32 characters after Fun.userrep. It then looks up
 * mvc_admin by user name and by the Md5 of that value. On a match it fills the session, and
 * optionally cookies, with the admin's id, level and menu rights, logs the login, and stores or
 * clears the remember-me cookies.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using Mvcbll;
using FeiShareLibrary;
using Mvcmode;

namespace Obvavo.admin.login
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string username = AdminPasscookie.Getcookie("username", true);
            string userpass = AdminPasscookie.Getcookie("password", true);
            string isremember = AdminPasscookie.Getcookie("isremember", false);
            if (isremember == "1")
            {
                Login1.RememberMeSet = true;
                if (!IsPostBack) // Mono 的 Login 不把 RememberMeSet 和 UserName 填进模板
                {
                    ((CheckBox)Login1.FindControl("RememberMe")).Checked = true;
                    ((TextBox)Login1.FindControl("UserName")).Text = username;
                }
                Login1.UserName = username;
            }

        }

        protected void Login1_Authenticate(object sender, AuthenticateEventArgs e)
        {
            bool ispass = true;
            string msg = "";
            //数字验证码
            string checkCode = "";
            string sessionCode = "";
            // Each failed check clears ispass and overwrites msg, so the last failure wins. For
            // example, with no form code and no session code both values stay empty, the compare
            // below matches, and the user sees the cookie message.
            if (Request.Form["verifyCode"] == null)
            {
                ispass = false;
                msg = "请输入正确的验证码!";
            }
            else
            {
                checkCode = Request.Form["verifyCode"].ToString();
            }
            if (checkCode == "")
            {
                ispass = false;
                msg = "请输入正确的验证码!";
            }
            if (Session["CheckCode"] == null)
            {
                ispass = false;
                msg = "您的系统禁用了Cookie，请开启Cookie!";
            }
            else
            {
                sessionCode = Session["CheckCode"].ToString();
            }
            if (sessionCode == "")
            {
                ispass = false;
                msg = "您的系统禁用了Cookie，请开启Cookie!";
            }
            // The session code is cleared before the case-insensitive compare, so each code can be
            // tried only once; a retry finds no session code and fails.
            Session["CheckCode"] = null;
            if (string.Compare(sessionCode, checkCode, true) != 0)
            {
                ispass = false;
                msg = "请输入正确的验证码!";
            }
            string mypwd = FeiShareLibrary.Fun.userrep(Login1.Password);
            // Any length other than 32 fails here, even when the code check passed.
            if (mypwd.Length != 32)
            {
                msg = "密码输入非法！" + mypwd;
                ispass = false;
            }
            if (ispass)
            {
                string adminuser = FeiShareLibrary.Fun.userrep(Login1.UserName);

                // The stored adminpass is the Md5 of the 32-character value, not of the raw text.
                string adminpass = FeiShareLibrary.Fun.Md5(mypwd);

                bool Rememberpass = Login1.RememberMeSet;

                string strSql =
                    "select id,adminuser,jbid,adminname from mvc_admin where adminuser=@adminuser and adminpass=@adminpass ";
                SqlParameter[] parameters = {
					new SqlParameter("@adminuser", SqlDbType.VarChar,80),
					new SqlParameter("@adminpass", SqlDbType.VarChar,80)};
                parameters[0].Value = adminuser;
                parameters[1].Value = adminpass;
                DataRow dr = DB.ExeDataRow(strSql, parameters);

                if (dr != null)
                {
                    Mvc_adminjbbll jbbll = new Mvc_adminjbbll();
                    Session["Adminuser"] = adminuser;
                    string Domain = "";
                    // Domain is either empty or a dot-prefixed domain, and the same value goes to
                    // every cookie written below.
                    if (FeiShareLibrary.Fun.Domain != "")
                    {
                        Domain = "." + FeiShareLibrary.Fun.Domain;
                    }
                    Admincookie.Savecookie("Adminuser", adminuser, Domain, true);

                    int jbid = FeiShareLibrary.Fun.Toint(dr.ItemArray[2].ToString());

                    int id = FeiShareLibrary.Fun.Toint(dr.ItemArray[0].ToString());
                    Mvc_adminjb jbmodel = Mvc_adminjbbll.mvc_adminjb(jbid);
                    Session["Id"] = id.ToString();
                    Session["Jbid"] = jbid.ToString();
                    Session["Jbname"] = jbmodel.Jbname;
                    Session["Adminname"] = dr.ItemArray[3].ToString();
                    Session["ismanage"] = jbmodel.Ismanage;
                    Session["haodel"] = jbmodel.Haodel;
                    Session["menus"] = jbmodel.Menus;
                    string currurl = Request.RawUrl;
                    string refurl = "";
                    if (Request.UrlReferrer != null)
                    {
                        refurl = Request.UrlReferrer.ToString();
                    }
                    Mvc_logbll logbll = new Mvc_logbll();
                    string ip = FeiShareLibrary.Fun.GetIP();
                    logbll.Insert(1, 1, adminuser, currurl, refurl, "登录系统", ip);

                    // With AdminIscooke set to 1, the session values are also mirrored into
                    // Admincookie cookies.
                    if (FeiShareLibrary.Fun.AdminIscooke == "1")
                    {
                        Admincookie.Savecookie("Id", id.ToString(), Domain, false);
                        Admincookie.Savecookie("Jbid", jbid.ToString(), Domain, true);
                        Admincookie.Savecookie("Jbname", jbmodel.Jbname, Domain, false);
                        Admincookie.Savecookie("Adminname", dr.ItemArray[3].ToString(), Domain, false);
                        Admincookie.Savecookie("ismanage", jbmodel.Ismanage.ToString(), Domain, true);
                        Admincookie.Savecookie("haodel", jbmodel.Haodel.ToString(), Domain, true);
                        Admincookie.Savecookie("menus", jbmodel.Menus, Domain, true);
                    }

                    // Session.Timeout is in minutes, so the session lasts six hours.
                    Session.Timeout = 360;

                    e.Authenticated = true;
                    // RememberMeSet reflects the checkbox at submit time. Leaving it unchecked
                    // deletes the saved cookies through Delcookie.
                    if (Rememberpass)
                    {
                        AdminPasscookie.Savecookie("username", adminuser, Domain, 60, true);
                        AdminPasscookie.Savecookie("password", Login1.Password, Domain, 60, true);
                        AdminPasscookie.Savecookie("isremember", "1", Domain, 60, false);
                    }
                    else
                    {
                        AdminPasscookie.Delcookie();
                    }
                }
                else
                {
                    msg = "用户名或密码不对!";
                    e.Authenticated = false;
                }
            }
            // Failures are shown through Fun.Alert. A successful login leaves msg empty, so
            // nothing is shown.
            if (msg != "")
            {
                Fun.Alert(msg, Page);
            }

        }
    }
}
