/*
 * Admin page that edits a stored e-mail record and can save it, send it, or both. Page_Load sets
 * up the rich text editor and the txt-only upload control and remembers the referring page. On the
 * first request it either deletes the record named by the id query value or loads it through
 * Showdata. Showdata first requires an SMTP row for the logged-in admin and copies its credentials
 * into hidden fields. Savetoserver reads those fields back from the posted form to build the
 * E_smtp settings. Save_Click and Edit_Click both check permission through Verifi and then call
 * Savetoserver with a mode number.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvccom;
using Mvcbll;
using Mvcmode;

namespace Obvavo.admin
{
    public class Dingyueemailedit : System.Web.UI.Page
    {
        public int typeid;
        public string bodycode;
        public int htmltype;
        /// <summary>
        /// Both flags default to false and stay false when no e_body row matches the id.
        /// </summary>
        public bool issendvalue = false;
        public bool istxtvalue = false;

        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox toemail_txt;
        protected System.Web.UI.WebControls.TextBox title_txt;
        protected System.Web.UI.WebControls.TextBox fromemail_txt;
        protected System.Web.UI.WebControls.TextBox fromchen_txt;
        protected tinyMCE bodystr_txt;
        protected Obvavo.admin.controls.Upallfiles addfile_txt;
        protected System.Web.UI.WebControls.HiddenField action_txt;
        protected System.Web.UI.WebControls.HiddenField id_txt;
        protected System.Web.UI.WebControls.HiddenField fromrefer;
        protected System.Web.UI.WebControls.HiddenField smtpemail_txt;
        protected System.Web.UI.WebControls.HiddenField smtppass_txt;
        protected System.Web.UI.WebControls.HiddenField smtpserver_txt;
        protected System.Web.UI.WebControls.Button Save;
        protected System.Web.UI.WebControls.Button SaveandSend;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

        /// <summary>
        /// Typed access to the master page; the cast throws InvalidCastException if the page runs
        /// under a master that is not Admin.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            string webd = Webd();
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            bodystr_txt.Width = Unit.Percentage(99);
            bodystr_txt.Heightpx = "320";
            // The upload control accepts only "txt" files under upload id "htmlfile". Such a file
            // becomes the mail body when the text-file option is chosen in Savetoserver.
            addfile_txt.Webd = webd;
            addfile_txt.Upid = "htmlfile";
            addfile_txt.Extname = "txt";
            // Data is loaded only on the first request, so a postback reaches the button handler
            // without the user's edits being overwritten by reloaded values.
            if (!IsPostBack)
            {
                string rtrnurl = "Dingyueemailmanage.aspx";
                // The referrer is stored so Savetoserver can send the user back there. It falls
                // back to the manage page when the browser sends no referrer.
                if (Request.UrlReferrer != null)
                {
                    rtrnurl = Request.UrlReferrer.ToString();
                }
                fromrefer.Value = rtrnurl;
                
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    // int.Parse throws FormatException on a non-numeric id. A missing id stays 0,
                    // which skips the delete branch and makes Showdata find no e_body row.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                if (action == "del" && id != 0)
                {
                    // The delete permission is checked before anything is removed; the second
                    // argument names the manage page.
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Dingyueemailmanage.aspx");
                    #region 删除邮件
                    Mvcbll.E_bodybll dingyuebll = new Mvcbll.E_bodybll();
                    dingyuebll.Del(id);
                    Response.Write("<script>alert('发送邮件删除成功！');this.location.href='Dingyueemailmanage.aspx';</script>");
                    // Response.End stops the request here, so the edit form is never loaded for a
                    // deleted record.
                    Response.End();
                    #endregion
                }
                Literal1.Text = "修改邮件";
                Showdata(id);
            }
        }
        protected void Showdata(int id)
        {
            #region //smtp
            // Session["Id"] must be set; calling ToString on a missing entry throws
            // NullReferenceException.
            int adminid = Fun.Toint(Session["Id"].ToString());
            string sqlstr = "select id,adminid,smtpchen,smtpemail,smtpserver,smtppass from e_smtp where adminid=" + adminid;
            SqlDataReader dr = FeiShareLibrary.DB.DataReader(sqlstr);
            // Records whether an SMTP row exists. Response.End is deferred until after the finally
            // block, so the reader is closed before the request stops.
            bool gotovalue = true; 
            try
            {
                if (dr.Read())
                {
                    // The sender fields are prefilled from the SMTP settings and are overwritten
                    // below by the stored record if one exists. The hidden fields carry the
                    // credentials into the postback.
                    fromemail_txt.Text = dr["smtpemail"].ToString();
                    fromchen_txt.Text = dr["smtpchen"].ToString();
                    smtpemail_txt.Value = dr["smtpemail"].ToString();
                    smtppass_txt.Value = dr["smtppass"].ToString();
                    smtpserver_txt.Value = dr["smtpserver"].ToString();
                }
                else
                {
                    Response.Write("<script>alert('对不起，请先配置好发送邮件服务器信息!');window.location.href='Dingyuesetup.aspx';</script>");
                    gotovalue = false;
                }
            }
            finally
            {
                dr.Close();
                dr.Dispose();

            }
            if (!gotovalue)
            {
                Response.End();
            	
            }
            #endregion
            // Loads the record itself. If no row matches, the form keeps only the SMTP sender
            // values and id_txt stays empty, so a later save passes an empty string to Fun.Toint.
            sqlstr = "select id,fromemail,fromchen,toemail,title,bodystr,addfile,bodycode,htmltype,issend,istxt,addtime from e_body where id=" + id;
            dr = FeiShareLibrary.DB.DataReader(sqlstr);
            if (dr.Read())
            {
                id_txt.Value = id.ToString();
                toemail_txt.Text = dr["toemail"].ToString();
                fromemail_txt.Text = dr["fromemail"].ToString();
                fromchen_txt.Text = dr["fromchen"].ToString();
                title_txt.Text = dr["title"].ToString();
                bodystr_txt.Text = dr["bodystr"].ToString();
                addfile_txt.Map = dr["addfile"].ToString();
                bodystr_txt.Text = dr["bodystr"].ToString();
                bodycode = dr["bodycode"].ToString();
                htmltype = Fun.Toint(dr["htmltype"].ToString());
                if (dr["issend"] == null)
                {
                    issendvalue = false;
                }
                else
                {
                    issendvalue = Convert.ToBoolean(dr["issend"]);
                }
                if (dr["istxt"] == null)
                {
                    istxtvalue = false;
                }
                else
                {
                    istxtvalue = Convert.ToBoolean(dr["istxt"]);
                }
            }
            dr.Close();
            dr.Dispose();
            
        }

        /// <summary>
        /// Stores the record without sending (mode 0), after checking the add permission.
        /// </summary>
        protected void Save_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd", null);
            Savetoserver(0);
        }

        /// <summary>
        /// Saves and sends in one step (mode 2), under the same add permission as Save_Click.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd", null);
            Savetoserver(2);
        }
        /// <summary>
        /// Mode 0 saves, 1 only sends, and 2 saves with issend forced to 1 and then sends. Any
        /// other value does neither, but still shows an empty alert and redirects.
        /// </summary>
        private void Savetoserver(int type)
        {
            #region//smtp value
            // The SMTP settings come back from the hidden fields filled in Showdata. The port is
            // fixed at 587.
            int adminid = Fun.Toint(Session["Id"].ToString());
            int id = Fun.Toint(id_txt.Value);

            string smtpemail = smtpemail_txt.Value;
            string smtppass = smtppass_txt.Value;
            string smtpserver = smtpserver_txt.Value;
            
            Mvcmode.E_smtp smtpinfo = new Mvcmode.E_smtp();
            smtpinfo.Smtpemail = smtpemail;
            smtpinfo.Smtppass = smtppass;
            smtpinfo.Smtpserver = smtpserver;
            smtpinfo.Smtpport = 587;
            //end smtp
            #endregion
            string fromchen = fromchen_txt.Text;
            string fromemail = fromemail_txt.Text;
            // The sender password passed to Update is always empty.
            string frompass = "";

            string toemail = toemail_txt.Text;
            string title = title_txt.Text;
            string bodystr = bodystr_txt.Text;
            string addfile = addfile_txt.Map;
            // bodycode_txt and htmltype_txt are read as raw form fields, so the page markup must
            // post them. A missing field makes ToString throw NullReferenceException.
            string bodycode = Request.Form["bodycode_txt"].ToString();
            int htmltype = Fun.Toint(Request.Form["htmltype_txt"].ToString());
            int istxt = 0;
            // An unchecked box is absent from the form, leaving the value at 0. A posted value
            // must be a non-negative number within UInt16 range, or Convert throws.
            if (Request.Form["istxt"] != null)
	        {
                istxt = Convert.ToUInt16(Request.Form["istxt"].ToString());
	        }
            int issend = 0;
            if (Request.Form["issend"] != null)
            {
                issend = Convert.ToUInt16(Request.Form["issend"].ToString());
            }
            string wbody = "";
            Email em = new Email();
            // Physical path of the uploaded text file: the web directory plus the stored relative
            // path.
            string txtpath = Server.MapPath(FeiShareLibrary.Fun.Webdirectory + addfile);
            // With istxt 1, the sent body comes from the text file, or stays empty when none was
            // uploaded. Otherwise the editor text is processed according to htmltype. The database
            // receives the editor text bodystr in both save modes, not wbody.
            if (istxt == 1)
            {
                wbody = "";
                if (addfile != "")
                {
                    wbody = em.Bodyfromtxt(txtpath);
                }
            }
            else
            {
                wbody = em.Bodyprocess(bodystr,htmltype);
            }
            string alertstr = "";
            Mvcbll.E_bodybll dingyuebll = new Mvcbll.E_bodybll();
            switch (type)
            {
                case 0://直接保存
                    alertstr = "邮件保存成功!";
                    dingyuebll.Update(adminid, fromemail, fromchen, toemail, frompass, title, bodystr, addfile, bodycode, htmltype, issend, istxt, id);
                    break;
                case 1://直接发送
                    alertstr = "邮件发送成功!";
                    EmailAsync emss = new EmailAsync();
                    emss.SendMailSmtp(title, wbody, fromchen, fromemail, toemail, "", bodycode, smtpinfo);
                    break;
                case 2://保存邮件并直接发送
                    issend = 1;
                    alertstr = "邮件保存并发送成功!";
                    dingyuebll.Update(adminid, fromemail, fromchen, toemail, frompass, title, bodystr, addfile, bodycode, htmltype, issend, istxt, id);
                    EmailAsync ems = new EmailAsync();
                    ems.SendMailSmtp(title, wbody, fromchen, fromemail, toemail, "", bodycode, smtpinfo);
                    break;
                default:
                    break;
            }
            
            // Returns to the page remembered on the first load. JavaScriptStringEncode keeps
            // quotes in the URL from breaking the script string.
            string geturl = "";
            geturl = fromrefer.Value;
            if (geturl == "")
            {
                geturl = "Dingyueemailmanage.aspx";
            }
            Response.Write("<script>alert('" + alertstr + "');this.location.href='" + HttpUtility.JavaScriptStringEncode(geturl) + "';</script>");
        }

        /// <summary>
        /// Returns the site's web directory setting, used by the upload control.
        /// </summary>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
