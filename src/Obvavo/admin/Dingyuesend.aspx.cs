/*
 * Admin page that sends one stored mail body to subscribed readers through the admin's SMTP
 * settings. On first load it reads the admin's e_smtp row into hidden fields, ending the response
 * with an alert if there is none, and lists that admin's unsent e_body rows in DataGrid1.
 * Edit_Click builds an E_smtp from those hidden fields and runs Sendemail. Sendemail streams
 * progress to the browser, periodically records progress so a later run can resume, stops after a
 * run of failures, and finally marks the body sent and resets reader flags.
 */
using Mvccom;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Mvcbll;
using Mvcmode;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Dingyuesend : System.Web.UI.Page
    {
        /// <summary>
        /// Site type, read from the site settings on every load.
        /// </summary>
        public int typeid;//站点类型
        /// <summary>
        /// Set from query value "s" on first load only; it stays 0 on postbacks.
        /// </summary>
        public int isall = 0;
        #region 页面载入
        protected void Page_Load(object sender, EventArgs e)
        {
            string webdir = Fun.Webdirectory;
            #region 自定义选项列表
            typeid = E_settingbll.Sitesetting.E_type;
            #endregion
            if (!IsPostBack)
            {
                if (Request.QueryString["s"] != null)
                {
                    isall = Fun.Toint(Request.QueryString["s"].ToString());
                }
                // The return URL defaults to Dingyuemanage.aspx and is replaced by the referrer
                // when the browser sends one; the fromrefer hidden field keeps it across
                // postbacks.
                string bUrl = "Dingyuemanage.aspx";
                if (Request.UrlReferrer != null)
                {
                    bUrl = Request.UrlReferrer.ToString(); //获取来路
                }
                fromrefer.Value = bUrl;
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }
                Literal1.Text = "批量发送邮件";
                this.DataToSource();
            }
        }
        private void DataToSource()
        {
            // Session["Id"] must hold the admin id; it scopes both the SMTP row and the listed
            // bodies to this admin.
            int adminid = Fun.Toint(Session["Id"].ToString());

            string tableA = " e_body ";
            string fields = "id,adminid,fromemail,fromchen,toemail,title,bodystr,addfile,bodycode,htmltype,issend,istxt,addtime";
            string where = "  issend=0 and adminid=" + adminid;

            string sql = "select " + fields + " from " + tableA + " where " + where;
            string sqlsmtp = "select id,adminid,smtpchen,smtpemail,smtpserver,smtppass from e_smtp where adminid= " + adminid;
            System.Data.SqlClient.SqlDataReader dr;
            dr = DB.DataReader(sqlsmtp);
            bool flag = true;
            try
            {
                // Only the first e_smtp row for the admin is used; its address, password and
                // server go into hidden fields, which Edit_Click reads back on postback.
                if (dr.Read())
                {
                    smtpemail_txt.Value = dr["smtpemail"].ToString();
                    smtppass_txt.Value = dr["smtppass"].ToString();
                    smtpserver_txt.Value = dr["smtpserver"].ToString();
                }
                else
                {
                    // Without SMTP settings, an alert closes the window and the response ends
                    // after the reader is closed, so the grid is never bound.
                    Response.Write("<script>alert('对不起，请先配置好发送邮件服务器信息!');window.close();</script>");
                    flag = false;
                }
            }
            finally
            {
                dr.Close();
                dr.Dispose();
            }
            if (!flag)
            {
                Response.End();
            }
            // Lists only this admin's bodies not yet sent (issend=0).
            DataTable objDataTable = DB.ExecuteReader(sql);
            DataView myView = objDataTable.DefaultView;
            this.DataGrid1.DataSource = myView;
            this.DataGrid1.DataBind();
            myView.Dispose();
        }
        #endregion
        #region 发送邮件
        protected void Edit_Click(object sender, EventArgs e)
        {
            string adminchen = Mvc_adminjbbll.Verifi("haoedit", null);
            //发送邮件 
            E_smtpbll smtpbll = new E_smtpbll();

            string smtpemail = smtpemail_txt.Value;
            string smtppass = smtppass_txt.Value;
            string smtpserver = smtpserver_txt.Value;
            E_smtp em = new E_smtp();
            em.Smtpemail = smtpemail;
            em.Smtppass = smtppass;
            em.Smtpserver = smtpserver;
            // The port is fixed at 587 whatever server is configured.
            em.Smtpport = 587;
            Email eemail = new Email();

            Sendemail(em);
        }
        #region 单条
        protected void Sendemail(E_smtp smtp)
        {
            // The whole send runs inside this request, so the script timeout and the session
            // lifetime (360 minutes) are raised first.
            Server.ScriptTimeout = 999999;
            Session.Timeout = 360;
            int bodyid = 0;
            if (Request.Form["mainbody"] != null)
            {
                bodyid = Fun.Toint(Request.Form["mainbody"]);
            }
            // mainbody carries the selected body id; when it is absent bodyid stays 0 and the
            // request ends with an alert.
            if (bodyid == 0)
            {
                Response.Write("<script>alert('发送邮件不能为空，请确认有未发送邮件！');window.close();</script>");
                Response.End();
            }
            E_body body = new E_body();
            E_bodybll bodybll = new E_bodybll();
            body = bodybll.Bodysingle(bodyid);
            Email eemail = new Email();
            string bodystr = "";
            string txtpath = Server.MapPath(Fun.Webdirectory + body.Addfile);
            //若为纯文本模式，则带入文本
            if (body.Istxt)
            {
                bodystr = "";
                if (body.Addfile != "")
                {
                    bodystr = eemail.Bodyfromtxt(txtpath);
                }
            }
            else
            {
                bodystr = eemail.Bodyprocess(body.Bodystr, body.Htmltype);
            }
            int usendnum = 0;//已经发送
            if (Request.Form["send"] != null)
            {
                usendnum = Fun.Toint(Request.Form["send"].ToString()); //当前发送编号
            }
            // Any positive "send" value acts as a resume flag: the start point becomes the body's
            // stored Emailnum, the last reader id saved below, so readers with that id or lower
            // are skipped. A value of 0, or none, sends from the start.
            if (usendnum > 0)
            {
                usendnum = body.Emailnum;
            }
            int sendmode = 0;
            if (Request.Form["mailselect"] != null)
            {
                sendmode = Fun.Toint(Request.Form["mailselect"].ToString());
            }
            int nsum = 0;
            int susum = 0;
            int nosum = 0;
            int serinoreply = 0;
            // Buffering is turned off and the response flushed, so each progress script below
            // reaches the browser as soon as it is written.
            Response.Buffer = false;
            Response.Flush();
            Response.Write("<div ><br>正在开始发送邮件，请稍候……</div><div id=\"info\">&nbsp;</div><div id=\"infonosend\">&nbsp;</div>");
            bool hadsend = true;
            string email = "";
            string coninfo = "";
            int userid = 0;

            string sql = "select id,email from e_reader where isdui=1 and isvalid=1 and isding=1  and id>" + usendnum + " ";
            // Mode 0 limits recipients to readers with isdui=1; any other mode drops that
            // condition, and both require isvalid=1 and isding=1.
            if(sendmode==0)
            {
                sql = "select id,email from e_reader where isdui=1 and isvalid=1 and isding=1  and id>" + usendnum + " ";
            }else
            {
                sql = "select id,email from e_reader where  isvalid=1 and isding=1  and id>" + usendnum + " ";
            }

            
            EmailAsync emailAsync = new EmailAsync();

            using (DataTable dt = DB.ExecuteReader(sql))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        userid = Fun.Toint(dr.ItemArray[0].ToString());
                        email = dr.ItemArray[1].ToString();
                        nsum++;
                        // Progress is saved when the running count is a multiple of 20 above 20,
                        // i.e. at the 40th, 60th and 80th reader; the saved value is that reader's
                        // id.
                        if (nsum > 20)
                        {
                            if (nsum % 20 == 0)
                            {
                                bodybll.Updatenums(bodyid, userid);
                            }
                        }
                        // serinoreply counts consecutive failures and any success resets it. The
                        // check runs before each send, so after 51 failures in a row the next
                        // reader is not sent and the request ends. That skips Updatesuc below and
                        // leaves the body open for a resumed run.
                        if (serinoreply > 50)
                        {
                            coninfo = "<h1 style=\"color:red\">警告：您已经连续有50封邮件没有发送成功. 程序已自动停止!! 请检查测试邮件服务器是否正常或邮件错误!!<a href=\"Email_Many.aspx\">返回续发</a></h1>";
                            Response.Write("<script>document.getElementById(\"info\").innerHTML=\"" + HttpUtility.JavaScriptStringEncode(coninfo) + "\";</script>");
                            Response.Write("<script>document.getElementById(\"infonosend\").innerHTML=\"\";</script>");
                            Response.End();
                        }

                        // The result of each send is read from emailAsync.Flag right after the
                        // call.
                        emailAsync.SendMailSmtp(body.Title, bodystr, body.Fromchen, body.Fromemail, email, "", body.Bodycode, smtp);
                        hadsend = emailAsync.Flag;
                        if (!hadsend)
                        {
                            serinoreply++;
                            nosum++;
                            // The address is HTML-encoded and the whole fragment
                            // JavaScript-string-encoded before it is placed into the page.
                            coninfo = "<span style='color:red;'>编号：" + userid + " 第" + nosum + "封邮件没有发送成功； &nbsp; 接收人：" + HttpUtility.HtmlEncode(email) + "<br></span>";
                            Response.Write("<script>document.getElementById(\"infonosend\").innerHTML=\"" + HttpUtility.JavaScriptStringEncode(coninfo) + "\";</script>");
                        }
                        else
                        {
                            serinoreply = 0;
                            susum++;
                            coninfo = "<span style='color:green;'>编号：" + userid + "  第" + susum + "封邮件发送成功； 接收人：" + HttpUtility.HtmlEncode(email) + "<br></span>";
                            Response.Write("<script>document.getElementById(\"info\").innerHTML=\"" + HttpUtility.JavaScriptStringEncode(coninfo) + "\";</script>");
                        }
                    }
                }
            }
            
            // Reached only when the loop ends without the failure stop. The body is marked sent;
            // for mode 0 both Updatetosend(0) and Updatenodui run, while other modes call only
            // Updatetosend(1).
            bodybll.Updatesuc(bodyid);
            //发送完成后，把发送当前剩余的人置为0，这样全新发送的才不会继续发送
            E_readerbll readerbll = new E_readerbll();
            if (sendmode == 0)
            {
            readerbll.Updatetosend(0);
            readerbll.Updatenodui();
            }
            else
            {
                readerbll.Updatetosend(1);
            }
            Response.Write("<script>alert('所选邮件发送完毕！');</script>");
            Response.End();
        }
        #endregion
        #endregion
        #region 自定义方法
        /// <summary>
        /// 邮件发送状态="1" 已经发送 类似方式向GRID写入其他操作按钮
        /// </summary>
        /// <param name="Noid"></param>
        /// <returns></returns>
        protected string nouse_BindGrid(object Noid)
        {
            // Returns a green "已发送" label when the value's text is "1" and a green "未发送" label for
            // anything else.
            string Str;
            if (Noid.ToString() == "1")
            {
                Str = "<font color=green>已发送</font>";
            }
            else
            {
                Str = "<font color=green>未发送</font>";
            }
            return Str;
        }
        protected void haopage(object source, DataGridPageChangedEventArgs e)
        {

            // Changing pages re-runs the full load, including the SMTP lookup, before rebinding.
            this.DataGrid1.CurrentPageIndex = e.NewPageIndex;
            this.DataToSource();
        }
        #endregion
    }
}
