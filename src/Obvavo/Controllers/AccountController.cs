/*
 * Runs the member account area of the site: login and logout, registration, password and profile
 * edits, subscription-package ordering and payment, merging a second existing account into the
 * logged-in one, and invoice records. Signin and Regsave put the member's identity and package
 * into cookies through Usercookie and Packagecookie, and later actions read userid and user_en
 * back from those cookies. Ordering goes through Mypackage or OrderInfo, which set
 * Session["order"] to "add". OrderSave then uses up that marker so one order row is inserted per
 * visit, and Pay, Paysave or MyPayment build the payment forms. Many page actions put
 * E_eachqibll.Maxissuedate() into ViewData, while the form-posting actions write plain status
 * tokens or JSON straight to the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Xml;
using Mvcmode;
using Mvcbll;
using Newtonsoft.Json;
using FeiShareLibrary;

namespace Obvavo.Controllers
{
    /// <summary>
    /// Actions marked MemberLoginFilter(Order = 1) run that filter before their body; Index, Login,
    /// LoginOut, Signin, Reg, Regsave, EditInfoSave and RegItems carry no such attribute.
    /// </summary>
    public class AccountController : ApplicationController
    {
        /// <summary>
        /// Renders the view only when Fun.Ismobile equals 1; any other value gets an HTML notice
        /// with two links instead of the view.
        /// </summary>
        public ActionResult Index()
        {
           int ismobile = Fun.Ismobile;
           if (ismobile == 1)
           {
               return View();
           }
           else
           {
               // The notice is written directly to the response, and returning EmptyResult keeps
               // that text as the whole body.
               Response.Write("请在手机客户端中查看！<a href=\"" + Fun.Webdirectory + "account/mypackage\">返回</a>  <a href=\"" + Fun.PaperWebUrl + "\" target=\"_blank\">返回电脑端</a> ");
               return new EmptyResult();
           }       
        }
        /// <summary>
        /// Chooses the post-login return address in rising priority: site root, then the referrer,
        /// then an explicit fromurl query value. For example, a referrer ending in "/account/login"
        /// with no fromurl contains "/login" and becomes GetWeburl + "account/", so the user is not
        /// sent back to the login form.
        /// </summary>
        public ActionResult Login()
        {
            string fromurl = Fun.GetWeburl;
            if (Request.UrlReferrer != null)
            {
                fromurl = Request.UrlReferrer.ToString();
            }
            if (Request.QueryString["fromurl"] != null)
            {
                fromurl = Request.QueryString["fromurl"].ToString();
            }
            if (fromurl.ToLower().Contains("/login"))
            {
                fromurl = Fun.GetWeburl + "account/";
            }

            // A non-empty user_en cookie, which Signin and Regsave write, counts as already logged
            // in: the visitor is redirected to the account page and no view is rendered.
            string user_en = Usercookie.Getcookie("user_en", true);
            if (user_en != "")
            {
                Response.Redirect(Fun.GetWeburl + "account/");
                return new EmptyResult();
            }
            // The lowercased request host reaches the view only after Fun.Encrypt with the
            // Fun.Encrypt_Pass() key.
            string host = Request.Url.Host.ToLower();
            host = Fun.Encrypt(host, Fun.Encrypt_Pass());

            ViewData["host"] = host;
            ViewData["fromurl"] = fromurl;

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        /// <summary>
        /// Checklogin.Userout clears the login state before the redirect, so the login page loads
        /// without the old identity.
        /// </summary>
        public ActionResult LoginOut() {
            Checklogin checklogin = new Checklogin();
            checklogin.Userout();
            Response.Redirect(Fun.Webdirectory + "account/login");
            return new EmptyResult();
        }
        /// <summary>
        /// ValidateInput(false) lets raw form text past request validation; username and password
        /// then go through Fun.userrep and Fun.rep. The reply is a bare token, not a view: "empty
        /// user", "empty pass", "invalid username", "no reg", "pass error" or "success".
        /// </summary>
        [ValidateInput(false)]
        public ActionResult Signin()
        {
            string fromurl = Fun.Webdirectory;
            if (Request.QueryString["fromurl"] != null)
            {
                fromurl = Request.QueryString["fromurl"].ToString();
            }
            ViewData["fromurl"] = fromurl;
            string user = Fun.userrep(Request.Form["username"]);
            string pass = Fun.rep(Request.Form["userpass"]);
            // The typed password is hashed with Fun.Md5 after Fun.rep, so mvc_user.user_pwd must
            // hold the same form for the comparison below to match; Regsave stores it this way.
            string md5pass = Fun.Md5(pass);
            string errormsg = "";
            // Each errormsg == "" guard keeps only the first failure. An empty username reports
            // "empty user" even when the password is also empty. When the password is empty, the
            // else-if skips the username format check.
            if (user == "" && errormsg == "")
            {
                errormsg = "empty user";
            }
            if (pass == "" && errormsg == "")
            {
                errormsg = "empty pass";
            } 
            else if (!IsValidUser(user) && errormsg == "")
            {
                errormsg = "invalid username";
            }
            if (errormsg != "")
            {
                Response.Write(errormsg);
                return new EmptyResult();
            }

            int userid = 0, jbid = 0;
            string user_pwd = "", usernick = "", realname = "", packageid = "", starttime = "", endtime = "";
            bool flag = false;
            // The left join still returns an mvc_user row that has no mvc_userreg row, with the b
            // columns null. userid comes from column 0, b.userid, and only the first matching row
            // is read.
            string sql = "select b.userid,b.id,a.jbid,a.user_pwd,a.lasttime,b.usernick,b.realname,b.packageid,b.starttime,b.endtime from mvc_user as a left join  mvc_userreg as b on a.id=b.userid  where  user_en= @user_en ";
            System.Data.SqlClient.SqlParameter[] parm ={
								new System.Data.SqlClient.SqlParameter("@user_en", System.Data.SqlDbType.VarChar,50)
							};
            parm[0].Value = user;
            System.Data.SqlClient.SqlDataReader dr = DB.DataReader(sql, parm);
            if (dr.Read())
            {
                userid = Fun.Toint(dr[0].ToString());
                int reguserid = Fun.Toint(dr[1].ToString());
                jbid = Fun.Toint(dr[2].ToString());
                user_pwd = dr[3].ToString();
                string user_lasttime = dr[4].ToString();
                usernick = dr["usernick"].ToString();
                realname = dr["realname"].ToString();
                packageid = dr["packageid"].ToString();
                starttime = dr["starttime"].ToString();
                endtime = dr["endtime"].ToString();
                // The match sets flag, which is the only thing that triggers the login bookkeeping
                // and cookie writes below.
                if (user_pwd == md5pass)
                {
                    flag = true;
                    errormsg = "success";
                }
                else
                {
                    errormsg = "pass error";
                }
            }
            else
            {
                errormsg = "no reg";
            }
            dr.Close();
            dr.Dispose();

            // On success, the last login time and IP are recorded and the login counter is raised
            // before the cookies are issued.
            if (flag)
            {
                string user_ip = Fun.GetIP();
                string sqlstr = "update mvc_user set lasttime=getdate(),lastip=@lastip,logins=logins+1 where id=@id ";
                System.Data.SqlClient.SqlParameter[] parms ={
								new System.Data.SqlClient.SqlParameter("@lastip", System.Data.SqlDbType.VarChar,50),
								new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int)
							};
                parms[0].Value = user_ip;
                parms[1].Value = userid;
                DB.ExecuteNonQuery(sqlstr, parms);

                // unionid stays empty when Mvc_userweixinbll.Getweixin finds no record for this
                // user.
                string weixinunionid = "";
                Mvc_userweixin weixinuser = Mvc_userweixinbll.Getweixin(userid);
                if (weixinuser != null)
                {
                    weixinunionid = weixinuser.Unionid;
                }

                // When Fun.Domain is set, a leading dot is prepended so the browser sends the
                // cookies to that domain and its subdomains; otherwise the empty string is passed
                // on.
                string cookie_domain = "";
                if (Fun.Domain != "")
                {
                    cookie_domain = "." + Fun.Domain;
                }
                // user_en, userid and jbid are saved with the true flag and usernick with false;
                // other actions read user_en and userid back through Getcookie(..., true).
                Usercookie.Savecookie("user_en", user, cookie_domain, true);
                Usercookie.Savecookie("usernick", usernick, cookie_domain, false);
                Usercookie.Savecookie("userid", userid.ToString(), cookie_domain, true);
                Usercookie.Savecookie("jbid", jbid.ToString(), cookie_domain, true);

                // The package cookies copy packageid, starttime and endtime from the registration
                // row; Mypackage reads packageid back to list the member's packages.
                Packagecookie.Savecookie("packageid", packageid.ToString(), cookie_domain, true);
                Packagecookie.Savecookie("starttime", starttime, cookie_domain, false);
                Packagecookie.Savecookie("endtime", endtime, cookie_domain, false);
                Usercookie.Savecookie("unionid", weixinunionid, cookie_domain, true);

                //memberlogin=1保存到cookie30天,当memberlogin为空则红包领取处理跳出登陆框
                Usercookie.SavecookieNopass("memberlogin", "1", cookie_domain, 30);

            }
            
            // Written on every path, including "success", so the caller always gets exactly one
            // token.
            Response.Write(errormsg);

            return new EmptyResult();
        }
        public ActionResult Reg()
        {
            // The return address defaults to the account page unless a fromurl query value
            // overrides it.
            string fromurl = Fun.Webdirectory+"account/";
            if (Request.QueryString["fromurl"] != null)
            {
                fromurl = Request.QueryString["fromurl"].ToString();
            }
            ViewData["fromurl"] = fromurl;

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        /// <summary>
        /// Registers a member in steps: captcha, field checks, uniqueness checks on username and
        /// email, then inserts into mvc_user and mvc_userreg. The new user is logged in by writing
        /// the same cookie set that Signin writes. Every failure returns early with a message, so
        /// nothing is inserted unless all checks pass.
        /// </summary>
        [ValidateInput(false)]
        [HttpPost]
        public ActionResult Regsave(FormCollection form)
        {
            int userclass = 0;
            string username = Fun.userrep(form["username"]);
            string email = Fun.rep(form["email"]);
            string birthday = Fun.rep(form["birthday"]);
 

            string backurl = Fun.Webdirectory + "account/reg";
            if (Request.UrlReferrer != null)
            {
                backurl = Request.UrlReferrer.ToString();
            }
            // The captcha passes only when the form checkcode and Session["CheckCode"] both exist
            // and match, ignoring case. A missing value on either side fails.
            bool flag = true;
            if (Request.Form["checkcode"] == null)
            {
                flag = false;
            }
            if (Session["CheckCode"] != null && Request.Form["checkcode"] != null)
            {
                if (String.Compare(Session["CheckCode"].ToString(), Request.Form["checkcode"].ToString(), true) != 0)
                    flag = false;
            }
            else
                flag = false;
            // The session code is cleared whatever the outcome, so each generated code can be
            // tried only once.
            Session["CheckCode"] = null;

            if (!flag)
            {
                Response.Write("请输入正确的验证码! <a href=\"" + backurl + "\">返回</a>");
                return new EmptyResult();
            }

            //检查用户名
            if (username == "")
            {
                // Fun.Outscriptmvc sends a script that shows an alert and steps the browser back
                // to the form.
                Fun.Outscriptmvc("alert(\"用户名不能为空！\");window.history.go(-1);");
                return new EmptyResult();
            }
            if (!IsValidUser(username))
            {
                Fun.Outscriptmvc("alert(\"用户名格式不对!\");window.history.go(-1);");
                return new EmptyResult();
            }
            //检查Email
            if (email == "")
            {
                Fun.Outscriptmvc("alert(\"Email不能为空！\");window.history.go(-1);");
                return new EmptyResult();
            }
            if (!IsValidEmail(email))
            {
                Fun.Outscriptmvc("alert(\"Email格式不对!\");window.history.go(-1);");
                return new EmptyResult();
            }

            // Birthday is optional; only a non-empty value is checked with IsDate.
            if (birthday != "")
            {
                if (!IsDate(birthday))
                {
                    Fun.Outscriptmvc("alert(\"出生日期格式不对!\");window.history.go(-1);");
                    return new EmptyResult();
                }
            }

            bool flag1 = false;
            // Usernames are unique in mvc_user.user_en, and emails are checked against
            // mvc_userreg.email, before anything is inserted.
            string sql = "select id from mvc_user  where  user_en= @user_en ";
            System.Data.SqlClient.SqlParameter[] parm ={
								new System.Data.SqlClient.SqlParameter("@user_en", System.Data.SqlDbType.VarChar,50)
							};
            parm[0].Value = username;
            System.Data.SqlClient.SqlDataReader dr = DB.DataReader(sql, parm);
            if (dr.Read())
            {
                flag1 = true;
            }
            dr.Close();
            dr.Dispose();

            if (flag1)
            {
                Fun.Outscriptmvc("alert(\"该用户名已注册!\");");
                return new EmptyResult();
            }

            bool flag2 = false;
            //检查Email是否已注册
            sql = "select id from mvc_userreg where email= @email ";
            System.Data.SqlClient.SqlParameter[] parm1 ={
								new System.Data.SqlClient.SqlParameter("@email", System.Data.SqlDbType.VarChar,50)
							};
            parm1[0].Value = email;
            dr = DB.DataReader(sql, parm1);
            if (dr.Read())
            {
                flag2 = true;
            }
            dr.Close();
            dr.Dispose();

            if (flag2)
            {
                Fun.Outscriptmvc("alert(\"该Email已注册!\");");
                return new EmptyResult();
            }


            // The password goes through Fun.rep and then Fun.Md5, the same pipeline Signin uses,
            // so the stored hash compares equal at login.
            string user_pwd = Fun.Md5(Fun.rep(form["password"]));

            string user_que = "";
            string user_ans = "";
            int user_type = 0;
            // The mvc_user row is inserted with jbid 1 and guestid 2.
            int jbid = 1;
            int guestid = 2;
            string user_ip = Fun.GetIP();

            int i = 0;
            string userweb = "http://";
          
            // sex defaults to 1 when the form has no sex field.
            int sex = 1;
            if (form["sex"] != null)
            {
                sex = Fun.Toint(form["sex"]);
            }
            string cardname = "";
            int hangye = Fun.Toint(form["industry"]);
            string zhiwu = Fun.rep(form["post"]);
            string xueli = Fun.rep(form["degree"]);

            string usernick = Fun.rep(form["usernick"]);
            string realname = Fun.rep(form["realname"]);
            string usersfz = "";
            // contact is not a separate form field here; it copies realname.
            string contact = realname;
            string tel = Fun.rep(form["phone"]);
            string fax = "";
            string mobile = Fun.rep(form["mobilephone"]);
            string address = Fun.rep(form["address"]);
            string postcode = Fun.rep(form["zip"]);

            Mvc_userbll mvc_user = new Mvc_userbll();
            mvc_user.Insert(username, user_pwd, user_que, user_ans, user_type, jbid, guestid, user_ip);

            // Topid is called right after the insert to get the new mvc_user id. That id links the
            // mvc_userreg row and fills the userid cookie.
            int user_id = mvc_user.Topid();
            

            Mvc_userregbll mvc_userreg = new Mvc_userregbll();
            mvc_userreg.Insert(i,user_id,usernick,realname,userclass,usersfz,contact,email,tel,fax,
                mobile,address,postcode,"",userweb,cardname,birthday,sex,
                hangye,zhiwu,xueli);

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            
            //保存cookie
            string cookie_domain = "";
            if (Fun.Domain != "")
            {
                cookie_domain = "." + Fun.Domain;
            }
            Usercookie.Savecookie("user_en", username, cookie_domain, true);
            Usercookie.Savecookie("usernick", usernick, cookie_domain, false);
            Usercookie.Savecookie("userid", user_id.ToString(), cookie_domain, true);
            // The jbid cookie is given guestid's value, 2, not the jbid variable's 1.
            Usercookie.Savecookie("jbid", guestid.ToString(), cookie_domain, true);
            Usercookie.Savecookie("realname", realname, cookie_domain, false);

            // A new member has no package yet, so the package and unionid cookies are written
            // empty and replace any values left from an earlier login in this browser.
            Packagecookie.Savecookie("packageid", "", cookie_domain, true);
            Packagecookie.Savecookie("starttime", "", cookie_domain, false);
            Packagecookie.Savecookie("endtime", "", cookie_domain, false);
            Usercookie.Savecookie("unionid", "", cookie_domain, true);

            //memberlogin=1保存到cookie30天,当memberlogin为空则红包领取处理跳出登陆框
            Usercookie.SavecookieNopass("memberlogin", "1", cookie_domain, 30);

            return View();
        }
        /// <summary>
        /// 我的卡号
        /// </summary>
        /// <returns></returns>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Mypackage()
        {
            // Lists the packages named in the packageid cookie when that cookie is non-empty;
            // otherwise packagelist is left out of ViewData. Setting Session["order"] to "add"
            // lets the next OrderSave insert an order.
            string fromurl = Fun.Webdirectory + "account/";
            if (Request.QueryString["fromurl"] != null)
            {
                fromurl = Request.QueryString["fromurl"].ToString();
            }
            ViewData["fromurl"] = fromurl;
            //我订阅的卡
            string packageid = "";
            if (Packagecookie.Getcookie("packageid", true) != "")
            {
                packageid = Packagecookie.Getcookie("packageid", true);
                List<E_package> listpackage = E_packagebll.GetPackageList(packageid);
                ViewData["packagelist"] = listpackage;
            }

            int productid = 0;   
            Session["order"] = "add";
            if (Request.Form["productid"] != null)
            {
                productid = Fun.Toint(Request.Form["productid"].ToString());
            }
            ViewData["productid"] = productid.ToString();
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        /// <summary>
        /// 订阅产品第二步
        /// </summary>
        /// <returns></returns>
        [MemberLoginFilter(Order = 1)]
        public ActionResult OrderInfo()
        {
            // Shows the package chosen by the posted productid, which defaults to 0 when absent.
            // It also sets Session["order"] to "add" so OrderSave may create one order.
            int productid = 0;
            if (Request.Form["productid"] != null)
            {
                productid = Fun.Toint(Request.Form["productid"].ToString());
            }
            Session["order"] = "add";
            E_package mypackage = E_packagebll.Getpackage(productid);
            ViewData["package"] = mypackage;
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        /// <summary>
        /// 订阅产品第二步：生成订单，进行产品支付
        /// </summary>
        /// <returns></returns>
        [MemberLoginFilter(Order = 1)]
        public ActionResult OrderSave()
        {
            // Inserts one order for the posted package and prepares the encrypted weixinpay
            // payload for the view. The price and product id come from the package record found by
            // E_packagebll.Getpackage, not from the form.
            int productid = 0;
            if (Request.Form["productid"] != null)
            {
                productid = Fun.Toint(Request.Form["productid"].ToString());
            }

            E_package mypackage = E_packagebll.Getpackage(productid);
            ViewData["package"] = mypackage;
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();

            //只允许生成一条订单
            if (Session["order"].ToString() == "add")
            {
                Session["order"] = "";
            }
            else
            {
                Response.Write("您的订单已生成，请不要刷新本页面！<a href=\"JavaScript:history.go(-2);\">返回</a>");
                return new EmptyResult();
            }
            int user_id = Fun.Toint(Usercookie.Getcookie("userid", true));
            E_orderbll order = new E_orderbll();
            // The order number is taken from the E_orderbll instance before Insert, so the same
            // value is stored and shown to the view.
            string ordernum = order.Ordernum;
            productid = mypackage.Id;
            decimal fprice =mypackage.Pfee;
            int paymentid = 0;
            order.Insert(ordernum, user_id, productid, fprice, paymentid, DateTime.Now);
            ViewData["ordernum"] = ordernum;

            //微信二维码支付
            string ordernum_pay = ordernum;
            string subject_pay = Data.Bkname + "订阅，订单号：" + ordernum_pay;
            decimal total_fee_pay = fprice;
            string showurl_pay = "";
            // orderid is read with Topid after the insert and ends up in the payload and in the
            // order lookup below.
            int orderid = order.Topid();
            // Builds a comma-separated key:value string. A 30 fee with no show URL gives
            // "…,total_fee:30,show_url:,orderid:" plus the id. The whole string is encrypted with
            // Fun.Encrypt before it reaches the view.
            string str_weixinpay = "out_trade_no:" + ordernum_pay + ",subject:" + subject_pay + ",total_fee:" + total_fee_pay + ",show_url:" + showurl_pay + ",orderid:" + orderid.ToString();
            str_weixinpay = Fun.Encrypt(str_weixinpay, Fun.Encrypt_Pass());
            ViewData["weixinpay"] = str_weixinpay;

            E_order myorder = new E_order();
            // A non-positive orderid leaves a null order in ViewData instead of an empty E_order.
            if (orderid > 0)
            {
                myorder = E_orderbll.Getorder(orderid);
            }
            else
            {
                myorder = null;
            }
            ViewData["order"] = myorder;
            return View();
        }
        /// <summary>
        /// Shows the payment choice for an order found by the posted ordernum, together with the
        /// posted package and the chosen payment method in moneypay.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Pay()
        {
            int productid = 0;
            if (Request.Form["productid"] != null)
            {
                productid = Fun.Toint(Request.Form["productid"].ToString());
            }
            string ordernum = "";
            if (Request.Form["ordernum"] != null)
            {
                ordernum = Fun.rep(Request.Form["ordernum"].ToString());
            }
            string moneypay = "";
            if (Request.Form["moneypay"] != null)
            {
                moneypay = Fun.rep(Request.Form["moneypay"].ToString());
            }

            E_package mypackage = E_packagebll.Getpackage(productid);
            ViewData["package"] = mypackage;
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();

            int user_id = Fun.Toint(Usercookie.Getcookie("userid", true));
            E_order myorder = new E_order();
            myorder = E_orderbll.Getorder(ordernum);
            ViewData["moneypay"] = moneypay;
            ViewData["order"] = myorder;
            return View();
            
        }
        /// <summary>
        /// Starts payment for an order. The trade number comes from the stored order, while
        /// subject, description and amount come from the package record. Output is written by
        /// alipay or as a notice, and the action returns an empty result.
        /// </summary>
        [ValidateInput(false)]
        [MemberLoginFilter(Order = 1)]
        public ActionResult Paysave()
        {
            int productid = 0;
            if (Request.Form["productid"] != null)
            {
                productid = Fun.Toint(Request.Form["productid"].ToString());
            }
            string ordernum = "";
            if (Request.Form["ordernum"] != null)
            {
                ordernum = Fun.rep(Request.Form["ordernum"].ToString());
            }
            string moneypay = "";
            if (Request.Form["moneypay"] != null)
            {
                moneypay = Fun.rep(Request.Form["moneypay"].ToString());
            }

            E_package mypackage = E_packagebll.Getpackage(productid);
            ViewData["package"] = mypackage;

            int user_id = Fun.Toint(Usercookie.Getcookie("userid", true));
            E_order myorder = new E_order();
            myorder = E_orderbll.Getorder(ordernum);

            switch (moneypay)
            {
                // "alipay" calls alipay with empty paymethod and defaultbank.
                case "alipay":
                    string out_trade_no = myorder.Ordernum;
                    string subject = mypackage.Pname;
                    string body = mypackage.Pdes;
                    string total_fee = mypackage.Pfee.ToString();
                    string paymethod = "";
                    string defaultbank = "";
                    alipay(out_trade_no, subject, body, total_fee, paymethod, defaultbank);
                    break;
                // "netpay" and "tenpay" only write a not-available notice and start no payment.
                case "netpay":
                    Response.Write("暂未提供网银在线支付接口！");
                    break;
                case "tenpay":
                    Response.Write("暂未提供财付通支付接口！");
                    break;
                // Any other moneypay value is passed as the bank code: paymethod becomes "bankPay"
                // and defaultbank takes the raw value. For example, moneypay "XYZ" goes through
                // alipay with defaultbank "XYZ".
                default:
                    string out_trade_no1 = myorder.Ordernum;
                    string subject1 = mypackage.Pname;
                    string body1 = mypackage.Pdes;
                    string total_fee1 = mypackage.Pfee.ToString();
                    string paymethod1 = "bankPay";
                    string defaultbank1 = moneypay;
                    alipay(out_trade_no1, subject1, body1, total_fee1, paymethod1, defaultbank1);
                    break;
            }

            return new EmptyResult();

        }
        
        /// <summary>
        /// 我的订阅服务
        /// </summary>
        /// <returns></returns>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Myorder()
        {
            // Lists the member's orders. When both userid and orderid are positive, it first
            // checks that order's state through OrderState.
            string fromurl = Fun.Webdirectory + "account/";
            if (Request.QueryString["fromurl"] != null)
            {
                fromurl = Request.QueryString["fromurl"].ToString();
            }
            ViewData["fromurl"] = fromurl;

            int orderid = 0;
            if (Request.QueryString["orderid"] != null)
            {
                orderid = Fun.Toint(Request.QueryString["orderid"].ToString());
            }
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            int statevalue = 0;

            if (userid > 0 && orderid > 0)
            {
                statevalue = E_orderbll.OrderState(userid, orderid);
                // State 1 makes this request refresh the package cookies from the order's package,
                // so the package list on later pages reflects the paid subscription.
                if (statevalue == 1)//支付成功，更新我的订阅套餐
                {
                    E_order myorderpkid = E_orderbll.Getorder(orderid);
                    E_package mypackage = E_packagebll.Getpackage(myorderpkid.Packageid);
                    string cookie_domain = "";
                    if (Fun.Domain != "")
                    {
                        cookie_domain = "." + Fun.Domain;
                    }
                    Packagecookie.Updatecookie("packageid", myorderpkid.Packageid.ToString(), cookie_domain, true);
                    // The start and end times come from the package's Startdate and Enddate, not
                    // from the order.
                    Packagecookie.Updatecookie("starttime", mypackage.Startdate, cookie_domain, false);
                    Packagecookie.Updatecookie("endtime", mypackage.Enddate, cookie_domain, false);
                }
            }

            string orderurl = Fun.Webdirectory + "account/myorder";
            int totalnum = 0;
            List<E_order> list = new List<E_order>();
            string msgpage = "";
            // Only page 1 is requested here; the list, total count and page HTML come back through
            // out parameters.
            E_orderbll.Orderpagelist(userid, 0, orderurl, "", 1, out list, out totalnum, out msgpage);
            ViewData["orderlist"] = list;
            ViewData["total"] = totalnum;
            ViewData["pagemsg"] = msgpage;
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        /// <summary>
        /// Builds the weixinpay payload for an existing order picked by orderid. With isc equal to
        /// 1 and a non-empty ordernum, it builds the payload for that number and the fee instead.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult MyPayment()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            int orderid = 0;
            if (Request.QueryString["orderid"] != null)
            {
                orderid = Fun.Toint(Request.QueryString["orderid"].ToString());
            }
            string ordernum = "";
            if (Request.QueryString["ordernum"] != null)
            {
                ordernum = Fun.haorep(Request.QueryString["ordernum"].ToString());
            }
            int fee = 0;
            if (Request.QueryString["fee"] != null)
            {
                fee = Fun.Toint(Request.QueryString["fee"].ToString());
            }
            int isc = 0;
            if (Request.QueryString["isc"] != null)
            {
                isc = Fun.Toint(Request.QueryString["isc"].ToString());
            }
            E_order myorder = new E_order();
            // With no positive orderid, myorder stays a fresh E_order, so the payload uses that
            // object's Ordernum and Zonger unless the isc branch overrides them.
            if (orderid > 0)
            {
                myorder = E_orderbll.Getorder(orderid);
            }
            // The ad-hoc case sets Id to 0 and takes the number from ordernum and the amount from
            // fee. fee is an integer from Fun.Toint, converted to decimal.
            if (isc == 1 && ordernum != "")
            {
                myorder.Id = 0;
                myorder.Ordernum = ordernum;
                myorder.Zonger = Convert.ToDecimal(fee);
            }
            ViewData["order"] = myorder;
            string user_en = Usercookie.Getcookie("user_en", true);
            Mvc_userreg memberuser = new Mvc_userreg();
            memberuser = Mvc_userregbll.mvc_userreg(user_en);

            // A timestamp suffix is appended to the order number, for example "A1" becomes "A1_"
            // followed by 14 digits. Repeated payment attempts on one order therefore send
            // different trade numbers.
            string order_num = myorder.Ordernum + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            string subject_pay = Data.Bkname + "订阅，订单号：" + order_num;
            decimal total_fee_pay = myorder.Zonger;
            string showurl_pay = "http://www.portal.example/";
            // Same key:value layout as OrderSave, but orderid here is the query-string value, not
            // myorder.Id.
            string str_weixinpay = "out_trade_no:" + order_num + ",subject:" + subject_pay + ",total_fee:" + total_fee_pay + ",show_url:" + showurl_pay + ",orderid:" + orderid;
            str_weixinpay = Fun.Encrypt(str_weixinpay, Fun.Encrypt_Pass());
            ViewData["weixinpay"] = str_weixinpay;
            return View(memberuser);
        }
        /// <summary>
        /// Shows the password change form; the userid read from the cookie is not passed to the
        /// view.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Editpass()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        /// <summary>
        /// Changes the logged-in member's password. The reply is a bare token: "oldpass" when the
        /// old password's hash does not match the stored one, "success" after an update, or "empty"
        /// when the new password is empty or the two new entries differ.
        /// </summary>
        [HttpPost]
        [MemberLoginFilter(Order = 1)]
        [ValidateInput(false)]
        public void Editpasssave(FormCollection form)
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            string oldpass = Fun.userrep(form["oldpass"]);
            string pass1 = Fun.userrep(form["pass1"]);
            string pass2 = Fun.userrep(form["pass2"]);
            oldpass = Fun.Md5(oldpass);
            string userpass = Fun.Md5(pass1);

            Mvc_user memberuser = new Mvc_user();
            memberuser = Mvc_userbll.Getuser(userid);
            if (oldpass != memberuser.User_pwd)
            {
                Response.Write("oldpass");
                return;
            }
            // pass1 is checked after Fun.userrep, so input that userrep reduces to nothing counts
            // as empty.
            if (pass1.Length > 0 && pass1 == pass2)
            {
                Mvc_userbll mvc_user = new Mvc_userbll();
                mvc_user.UpdatePass(userid, userpass);
                Response.Write("success");
            }
            else
            {
                Response.Write("empty");
            }
          
        }
        /// <summary>
        /// Loads the member's registration record by the userid cookie through Userreg(userid, 1)
        /// and uses it as the view model.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult EditInfo()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            Mvc_userreg memberinfo = Mvc_userregbll.Userreg(userid, 1);
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View(memberinfo);
        }

        /// <summary>
        /// Updates the profile fields of the registration row found by the userid cookie. Email is
        /// required and must pass IsValidEmail; the other fields are stored as posted after Fun.rep
        /// or Fun.Toint.
        /// </summary>
        [ValidateInput(false)]
        [HttpPost]
        public ActionResult EditInfoSave(FormCollection form)
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            Mvc_userreg memberinfo = Mvc_userregbll.Userreg(userid, 1);
            string user_en = memberinfo.User.User_en;
            // Updates target the mvc_userreg row id, not the user id.
            int id = memberinfo.Id;
            string email = Fun.rep(form["email"]);
            if (email == "")
            {
                Fun.Outscriptmvc("alert(\"Email不能为空！\");window.history.go(-1);");
                return new EmptyResult();
            }
            if (!IsValidEmail(email))
            {
                Fun.Outscriptmvc("alert(\"Email格式不对!\");window.history.go(-1);");
                return new EmptyResult();
            }
            Mvc_userregbll mvc_userreg = new Mvc_userregbll();

            string realname = Fun.rep(form["realname"]);
            string contact = realname;
            string usernick = Fun.rep(form["usernick"]); ;
            string tel = Fun.rep(form["phone"]);
            string mobile = Fun.rep(form["mobilephone"]);
            string address = Fun.rep(form["address"]);
            string postcode = Fun.rep(form["zip"]);

            string birthday = Fun.rep(form["birthday"]);
            int sex = Fun.Toint(form["sex"]);            
            int hangye = Fun.Toint(form["industry"]);
            string zhiwu = Fun.rep(form["post"]);
            string xueli = Fun.rep(form["degree"]);

            mvc_userreg.Update_User(id, usernick, realname, contact, email, tel, mobile, address,
                postcode, birthday, sex, hangye, zhiwu, xueli);
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        /// <summary>
        /// Looks up an order by the query-string ordernum and shows its package for payment.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult OrderPay()
        {
            string ordernum = "";
            if (Request.QueryString["ordernum"] != null)
            {
                ordernum = Fun.rep(Request.QueryString["ordernum"].ToString());
            }
            int user_id = Fun.Toint(Usercookie.Getcookie("userid", true));
            E_orderbll order = new E_orderbll();
            E_order myorder = new E_order();
            myorder = E_orderbll.Getorder(ordernum);
            E_package mypackage = E_packagebll.Getpackage(myorder.Packageid);
            ViewData["package"] = mypackage;
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            ViewData["ordernum"] = ordernum;
            return View();
        }

        /// <summary>
        /// 绑定已注册用户
        /// </summary>
        /// <returns></returns>
        [MemberLoginFilter(Order = 1)]
        public ActionResult BindUser()
        {
            // Renders the form for binding another registered account; membermenu "1" is set for
            // the view.
            int user_id = Fun.Toint(Usercookie.Getcookie("userid", true));
            ViewData["membermenu"] = "1";
            return View();
        }
        /// <summary>
        /// 请求绑定已注册用户
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public void BindUsersave(FormCollection form)
        {
            // Merges another existing account, given by its username and password, into the
            // logged-in account. The reply is a bare token: "pass error", "no user", "have",
            // "empty" or "success". The current account keeps its userid, takes over the other
            // account's login name and password hash, merges profile fields, takes over that
            // account's e_order and e_ping rows, and the other account's registration row is
            // deleted.
            int user_id = Fun.Toint(Usercookie.Getcookie("userid", true));
            ViewData["membermenu"] = "1";
            string username = Fun.userrep(form["username"]);
            string pass1 = Fun.userrep(form["pass1"]);
            string pass2 = Fun.userrep(form["pass2"]);
            // The two password entries must match each other before the hash is compared with the
            // other account's stored password.
            if (pass1 != pass2)
            {
                Response.Write("pass error");
                return;
            }

            string user_pwd = Fun.Md5(pass1);

            Mvc_userreg mvc_userreg = new Mvc_userreg();
            mvc_userreg = Mvc_userregbll.mvc_userreg(username);

            if (mvc_userreg == null)
            {
                Response.Write("no user");
                return;
            }
            else
            {
                if (user_pwd != mvc_userreg.User.User_pwd)
                {
                    Response.Write("pass error");
                    return;
                }
                else
                {
                    if (username != "")
                    {
                        Mvc_userbll mvc_user = new Mvc_userbll();

                        int userid = mvc_userreg.Userid;

                        // A non-zero IsUserid result for the other account's userid stops the
                        // merge with "have".
                        int checkuserweixin = Mvc_userweixinbll.IsUserid(userid);
                        if (checkuserweixin != 0)
                        {
                            Response.Write("have");
                            return;
                        }

                        int memberuserid = user_id;


                        //绑定我的用户id
                        Mvc_userreg mvc_userreg2 = new Mvc_userreg();
                        mvc_userreg2 = Mvc_userregbll.Userreg(memberuserid, 1);

                        //更新对方用户名、密码
                        string user_en = mvc_userreg.User.User_en;
                        // The login name and password hash always come from the other account, so
                        // afterwards its credentials log in to the current userid.
                        string user_pwd1 = mvc_userreg.User.User_pwd;
                        string user_que = mvc_userreg2.User.User_que;
                        string user_ans = mvc_userreg2.User.User_ans;
                        // The security question and answer stay the current account's unless its
                        // question is empty; then both come from the other account as a pair.
                        if (user_que == "")
                        {
                            user_que = mvc_userreg.User.User_que;
                            user_ans = mvc_userreg.User.User_ans;
                        }
                        // user_type and jbid each keep the larger of the two accounts' values. For
                        // example, jbid 1 and 3 give 3.
                        int user_type = mvc_userreg2.User.User_type;
                        int user_type2 = mvc_userreg.User.User_type;
                        if (user_type2 > user_type)
                        {
                            user_type = user_type2;
                        }
                        int jbid = mvc_userreg2.User.Jbid;
                        int jbid2 = mvc_userreg.User.Jbid;
                        if (jbid2 > jbid)
                        {
                            jbid = jbid2;
                        }
                        mvc_user.Updatebind(memberuserid, user_en, user_pwd1, user_que, user_ans, user_type, jbid);

                        // The merge has two precedence rules. usernick, userlogo, birthday,
                        // hangye, xueli, packageid, starttime and endtime keep the current value
                        // and fall back only when it is empty or 0. realname, usersfz, contact,
                        // email, tel, fax, mobile, address, postcode, userqq, userweb and zhiwu
                        // take the other account's value whenever it is non-empty.
                        string usernick = mvc_userreg2.Usernick;
                        string usernick2 = mvc_userreg.Usernick;
                        if (usernick == "")
                        {
                            usernick = usernick2;
                        }
                        int cityid = mvc_userreg2.Cityid;
                        int cityid2 = mvc_userreg.Cityid;
                        string citypath = mvc_userreg2.Citypath;
                        string cityname = mvc_userreg2.Cityname;
                        // The other account's cityid is taken only when the current one is 0. Its
                        // citypath is then used only if the current path is empty, and cityname
                        // always stays the current account's.
                        if (cityid == 0)
                        {
                            cityid = cityid2;
                            string citypath2 = mvc_userreg.Citypath;
                            if (citypath == "")
                            {
                                citypath = citypath2;
                            }
                            string cityname2 = mvc_userreg.Cityname;
                        }
                        string realname = mvc_userreg2.Realname;
                        string realname2 = mvc_userreg.Realname;
                        if (realname2 != "")
                        {
                            realname = realname2;
                        }
                        int userclass = mvc_userreg2.Userclass;
                        int userclass2 = mvc_userreg.Userclass;
                        // userclass changes only when the other account's value is 0, and then
                        // becomes 0. For example, current 3 with other 0 gives 0, and current 3
                        // with other 2 stays 3.
                        if (userclass2 == 0)
                        {
                            userclass = userclass2;
                        }
                        string usersfz = mvc_userreg2.Usersfz;
                        string usersfz2 = mvc_userreg.Usersfz;
                        if (usersfz2 != "")
                        {
                            usersfz = usersfz2;
                        }
                        string contact = mvc_userreg2.Contact;
                        string contact2 = mvc_userreg.Contact;
                        if (contact2 != "")
                        {
                            contact = contact2;
                        }
                        string email = mvc_userreg2.Email;
                        string email2 = mvc_userreg.Email;
                        if (email2 != "")
                        {
                            email = email2;
                        }
                        string tel = mvc_userreg2.Tel;
                        string tel2 = mvc_userreg.Tel;
                        if (tel2 != "")
                        {
                            tel = tel2;
                        }
                        string fax = mvc_userreg2.Fax;
                        string fax2 = mvc_userreg.Fax;
                        if (fax2 != "")
                        {
                            fax = fax2;
                        }
                        string mobile = mvc_userreg2.Mobile;
                        string mobile2 = mvc_userreg.Mobile;
                        if (mobile2 != "")
                        {
                            mobile = mobile2;
                        }
                        string address = mvc_userreg2.Address;
                        string address2 = mvc_userreg.Address;
                        if (address2 != "")
                        {
                            address = address2;
                        }
                        string postcode = mvc_userreg2.Postcode;
                        string postcode2 = mvc_userreg.Postcode;
                        if (postcode2 != "")
                        {
                            postcode = postcode2;
                        }
                        string userqq = mvc_userreg2.Userqq;
                        string userqq2 = mvc_userreg.Userqq;
                        if (userqq2 != "")
                        {
                            userqq = userqq2;
                        }
                        string userweb = mvc_userreg2.Userweb;
                        string userweb2 = mvc_userreg.Userweb;
                        if (userweb2 != "")
                        {
                            userweb = userweb2;
                        }
                        string userlogo = mvc_userreg2.Userlogo;
                        string userlogo2 = mvc_userreg.Userlogo;
                        if (userlogo == "")
                        {
                            userlogo = userlogo2;
                        }
                        string birthday = mvc_userreg2.Birthday.ToString();
                        string birthday2 = mvc_userreg.Birthday.ToString();
                        if (birthday == "")
                        {
                            birthday = birthday2;
                        }
                        // sex always stays the current account's.
                        int sex = mvc_userreg2.Sex;

                        int hangye = mvc_userreg2.Hangye;
                        int hangye2 = mvc_userreg.Hangye;
                        if (hangye == 0)
                        {
                            hangye = hangye2;
                        }
                        string zhiwu = mvc_userreg2.Zhiwu;
                        string zhiwu2 = mvc_userreg.Zhiwu;
                        if (zhiwu2 != "")
                        {
                            zhiwu = zhiwu2;
                        }
                        string xueli = mvc_userreg2.Xueli;
                        string xueli2 = mvc_userreg.Xueli;
                        if (xueli == "")
                        {
                            xueli = xueli2;
                        }
                        string packageid = mvc_userreg2.Packageid;
                        string packageid2 = mvc_userreg.Packageid;
                        if (packageid == "")
                        {
                            packageid = packageid2;
                        }
                        string starttime = mvc_userreg2.Starttime;
                        string starttime2 = mvc_userreg.Starttime;
                        if (starttime == "")
                        {
                            starttime = starttime2;
                        }
                        string endtime = mvc_userreg2.Endtime;
                        string endtime2 = mvc_userreg.Endtime;
                        if (endtime == "")
                        {
                            endtime = endtime2;
                        }
                        int hits = mvc_userreg2.Hits;
                        int hits2 = mvc_userreg.Hits;
                        // Hit counts are added. For example, 5 and 3 give 8.
                        hits = hits + hits2;
                        
                        Mvc_userregbll mvc_userreg3 = new Mvc_userregbll();
                        mvc_userreg3.Updatebind(memberuserid, usernick, cityid, citypath, realname, userclass, usersfz,
                            contact, email, tel, fax, mobile, address, postcode, userqq, userweb, userlogo,
                            birthday, sex, hangye, zhiwu, xueli, packageid, starttime, endtime, hits);

                        // Binduser runs for the e_order and e_ping tables with the current
                        // memberuserid and the other account's userid.
                        mvc_userreg3.Binduser("e_order", memberuserid, userid);
                        mvc_userreg3.Binduser("e_ping", memberuserid, userid);

                        // Only the other account's registration row is passed for deletion here;
                        // its mvc_user row is not touched by this method.
                        mvc_userreg3.Deluserreg(userid);
                        Response.Write("success");
                        return;
                    }
                    else
                    {
                        Response.Write("empty");
                        return;
                    }
                }
            }
        }


        #region 资讯页面
        /// <summary>
        /// Renders the information page with a return address that defaults to the account page.
        /// </summary>
        public ActionResult RegItems()
        {
            string fromurl = Fun.Webdirectory + "account/";
            if (Request.QueryString["fromurl"] != null)
            {
                fromurl = Request.QueryString["fromurl"].ToString();
            }
            ViewData["fromurl"] = fromurl;

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();

            return View();
        }
        #endregion


        /// <summary>
        /// 验证 Email
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        private bool IsValidEmail(string strIn)
        {

            // The local part allows word characters, hyphens and dots. The domain is either dotted
            // labels or a bracketed numeric prefix, ending in 2–4 letters or 1–3 digits with an
            // optional "]". A five-letter ending such as ".travel" fails.
            return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

        /// <summary>
        /// 验证用户名
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool IsValidUser(string str)
        {
            // Requires the whole string to be 4–20 word characters. In .NET, \w also covers
            // letters of other scripts, digits and underscore, so "ab_1" passes while "abc"
            // (three) and "a-bc" (hyphen) fail.
            Regex regex = new Regex(@"^[\w]{4,20}$"); //regex是规则
            return regex.IsMatch(str);
        }

        /// <summary>
        /// 验证日期
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool IsDate(string str)
        {
            // DateTime.Parse uses the current culture, and any exception, including one for null,
            // is turned into false.
            try
            {
                DateTime.Parse(str);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Builds the request parameters for Com.Alipay.Service.Create_direct_pay_by_user and
        /// writes the HTML it returns straight into the response. Callers such as Paysave return an
        /// empty result afterwards.
        /// </summary>
        public void alipay(string out_trade_no, string subject, string body, string total_fee, string paymethod, string defaultbank)
        {
            // These optional parameters are sent as empty strings; show_url is a fixed value.
            string antiphishing = "";
            string exter_invoke_ip = "";
            string show_url = "http://www.subscribe.example/";
            string common_param = "";
            string buyeremail = "";
            string royalty_type = "";
            string royalty_parameters = "";

            //把请求参数打包成数组
            System.Collections.Generic.SortedDictionary<string, string> sParaTemp = new System.Collections.Generic.SortedDictionary<string, string>();
            // A SortedDictionary keeps the keys in ordinal-independent sorted order as they are
            // enumerated. Each key is added once, since Add throws on a duplicate. payment_type is
            // always "1".
            sParaTemp.Add("payment_type", "1");
            sParaTemp.Add("show_url", show_url);
            sParaTemp.Add("out_trade_no", out_trade_no);
            sParaTemp.Add("subject", subject);
            sParaTemp.Add("body", body);
            sParaTemp.Add("total_fee", total_fee);
            sParaTemp.Add("paymethod", paymethod);
            sParaTemp.Add("defaultbank", defaultbank);
            sParaTemp.Add("anti_phishing_key", antiphishing);
            sParaTemp.Add("exter_invoke_ip", exter_invoke_ip);
            sParaTemp.Add("extra_common_param", common_param);
            sParaTemp.Add("buyer_email", buyeremail);
            sParaTemp.Add("royalty_type", royalty_type);
            sParaTemp.Add("royalty_parameters", royalty_parameters);
            Com.Alipay.Service aliService = new Com.Alipay.Service();

            //建立请求
            string sHtmlText = aliService.Create_direct_pay_by_user(sParaTemp);
            Response.Write(sHtmlText);
        }
        /// <summary>
        /// Deletes one of the member's orders by the posted id. It writes "ok" when Delorder
        /// returns 1 and "no" for any other count. When id or userid is not positive nothing is
        /// written, and Response.End ends the response in every case.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        [ValidateInput(false)]
        public void Orderdel()
        {
            int id = 0;
            if (Request.Form["id"] != null)
            {
                id = Fun.Toint(Request.Form["id"].ToString());
            }
            int userid = 0;
            if ( Fun.Toint(Usercookie.Getcookie("userid", true)) > 0)
            {
                userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            }
            if (id > 0 && userid > 0)
            {
                E_orderbll e_order = new E_orderbll();
                int ye = e_order.Delorder(id, userid);
                if (ye == 1)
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

        #region 发票管理
        /// <summary>
        /// Saves invoice details for an order and answers with a JSON object, or "0" when orderid
        /// or userid is not positive or companyname has 5 characters or fewer. For example, a
        /// 5-character company name gives "0" and a 6-character one is saved. Each field is
        /// URL-decoded before Fun.rep.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Fapiaosave()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            int orderid = 0;
            if (Request.Form["orderid"] != null)
            {
                orderid = Fun.Toint(Fun.Urldecode(Request.Form["orderid"].ToString()));
            }
            string companyname = "";
            if (Request.Form["companyname"] != null)
            {
                companyname = Fun.rep(Fun.Urldecode(Request.Form["companyname"].ToString()));
            }
            string shuihao = "";
            if (Request.Form["shuihao"] != null)
            {
                shuihao = Fun.rep(Fun.Urldecode(Request.Form["shuihao"].ToString()));
            }
            string contact = "";
            if (Request.Form["contact"] != null)
            {
                contact = Fun.rep(Fun.Urldecode(Request.Form["contact"].ToString()));
            }
            string address = "";
            if (Request.Form["address"] != null)
            {
                address = Fun.rep(Fun.Urldecode(Request.Form["address"].ToString()));
            }
            string mobile = "";
            if (Request.Form["mobile"] != null)
            {
                mobile = Fun.rep(Fun.Urldecode(Request.Form["mobile"].ToString()));
            }
            string remark = "";
            if (Request.Form["remark"] != null)
            {
                remark = Fun.rep(Fun.Urldecode(Request.Form["remark"].ToString()));
            }
            if (orderid > 0 && userid > 0 && companyname.Length > 5)
            {
                E_fapiaobll fapiaobll = new E_fapiaobll();
                int fapiaoid = 0;
                // Ishaveadd decides the case: an existing invoice for the order is updated and its
                // id reread with GetmodelOrder, otherwise a new one is inserted and its id taken
                // from Topid.
                if (E_fapiaobll.Ishaveadd(orderid))
                {
                    fapiaobll.UpdateOrder(userid,orderid, companyname, shuihao, contact, address, mobile, remark);
                    E_fapiao fapiao = E_fapiaobll.GetmodelOrder(orderid);
                    fapiaoid = fapiao.Id;
                }
                else
                {
                    fapiaobll.Insert(userid, orderid, companyname, shuihao, contact, address, mobile, remark);
                    fapiaoid = fapiaobll.Topid();
                }
                // Only remark goes through Fun.String2Json before being placed in the hand-built
                // JSON; the other fields are inserted as they are.
                remark = Fun.String2Json(remark);
                StringBuilder strtxt = new StringBuilder();
                strtxt.Append("{\"classtable\": [ ");
                strtxt.Append("{ \"fapiaoid\": \"");
                strtxt.Append(fapiaoid);
                strtxt.Append("\", \"companyname\": \"");
                strtxt.Append(companyname);
                strtxt.Append("\", \"shuihao\": \"");
                strtxt.Append(shuihao);
                strtxt.Append("\", \"contact\": \"");
                strtxt.Append(contact);
                strtxt.Append("\", \"address\": \"");
                strtxt.Append(address);
                strtxt.Append("\", \"mobile\": \"");
                strtxt.Append(mobile);
                strtxt.Append("\", \"remark\": \"");
                strtxt.Append(remark);
                strtxt.Append("\" }");
                strtxt.Append(" ] }");
                Response.Write(strtxt.ToString());
            }
            else
            {
                Response.Write("0");
            }
            Response.End();
            return new EmptyResult();
        }
        /// <summary>
        /// Returns the invoice for the posted orderid as indented JSON, or "0" when orderid or
        /// userid is not positive.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Showfapiao()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            int orderid = 0;
            if (Request.Form["orderid"] != null)
            {
                orderid = Fun.Toint(Fun.Urldecode(Request.Form["orderid"].ToString()));
            }
            if (orderid > 0 && userid > 0)
            {
                E_fapiao fapiao = E_fapiaobll.GetmodelOrder(orderid);
                //json序列化时忽略null和default
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                // DefaultValueHandling.Ignore drops members holding their type's default, so a
                // zero number or false flag is missing from the output rather than sent as 0. A
                // null invoice serializes to the text "null".
                settings.DefaultValueHandling = DefaultValueHandling.Ignore;
                settings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
                // DateFormatString sets the date layout, so dates come out as "yyyy-MM-dd
                // HH:mm:ss" text.
                settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
                string postjson = JsonConvert.SerializeObject(fapiao, Newtonsoft.Json.Formatting.Indented, settings);
                Response.Write(postjson);
            }
            else
            {
                Response.Write("0");
            }
            Response.End();
            return new EmptyResult();
        }
        #endregion
    }
}
