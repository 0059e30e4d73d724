/*
 * Admin page for editing or deleting one member, split between an account record and a profile
 * record. On a first GET with action=del and a nonzero userid, it checks the "haodel" right,
 * deletes the user and ends the response. Otherwise it binds the level dropdown from mvc_userjb,
 * and Showdata loads the member into the form. The id_txt and userid_txt hidden fields carry the
 * keys into the postback. Edit_Click then checks "haoedit" and saves in two steps: account fields
 * through Mvc_userbll.Update, then profile fields through Mvc_userregbll.Update.
 */
using System;
using Mvcbll;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Obvavo.admin {
    public partial class Useredit : System.Web.UI.Page {
        public Mvc_userreg userreg = new Mvc_userreg();
        /// <summary>
        /// Filled only when the loaded profile has a non-empty Packageid; otherwise it stays an
        /// empty list.
        /// </summary>
        public List<E_package> packagelist = new List<E_package>();
        public Admin Master {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e) {
            string webdir = Webd();
            // The upload control receives the web directory on every request, postbacks included.
            this.Upsmall1.Webd = webdir;
            userreg.Sex = 0;
            if (!IsPostBack) {
                Add.Attributes.Add("onclick", "return checkform();");
                string action = "";
                if (Request.QueryString["action"] != null) {
                    action = Request.QueryString["action"].ToString();
                }
                int id = 0;
                if (Request.QueryString["id"] != null) {
                    // int.Parse throws when id or userid in the query string is not numeric.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                int userid = 0;
                if (Request.QueryString["userid"] != null) {
                    userid = int.Parse(Request.QueryString["userid"].ToString());
                }
                string sqlselect = "";
                // The delete path needs both action=del and a nonzero userid. Response.End stops
                // the request before the form is built.
                if (action == "del" && userid != 0) {
                    Mvc_adminjbbll.Verifi("haodel", "Usermanage.aspx");
                    Mvc_userregbll ubll = new Mvc_userregbll();
                    ubll.Deluserreg(userid);
                    Response.Write("<script>alert('用户删除成功！');this.location.href='Usermanage.aspx';</script>");
                    Response.End();
                }
                Literal1.Text = "用户修改";
                sqlselect = "select id,jbname from mvc_userjb  ";
                SqlDataReader rs = DB.DataReader(sqlselect, null);
                try {
                    jbid_txt.DataSource = rs;
                    jbid_txt.DataValueField = "id";
                    jbid_txt.DataTextField = "jbname";
                    jbid_txt.DataBind();
                    // The placeholder is inserted after DataBind so binding does not replace it,
                    // and its empty value marks "no level chosen".
                    jbid_txt.Items.Insert(0, new ListItem("请选择", ""));
                } finally {
                    rs.Close();
                    rs.Dispose();
                }
                Showdata(id);
            }
        }
        protected void Showdata(int id) {
            // These validators are turned off so the form can be saved with the password boxes
            // left empty. In that case Edit_Click keeps password_txt empty.
            RequiredFieldValidator4.Enabled = false;
            CustomValidator2.Enabled = false;
            RequiredFieldValidator5.Enabled = false;
            Customvalidator4.Enabled = false;
            int userid = 0;
            if (Request.QueryString["userid"] != null) {
                userid = int.Parse(Request.QueryString["userid"].ToString());
            }
            // A userid in the query string takes precedence. Otherwise the profile is looked up by
            // id, and the second argument differs between the two lookups (1 or 0).
            if (userid > 0) {
                userreg = Mvc_userregbll.Userreg(userid, 1);
            } else {
                userreg = Mvc_userregbll.Userreg(id, 0);
            }
            int cityid = 0;
            cityid = userreg.Cityid;
            Areaclass1.Areaid = cityid;
            id_txt.Value = userreg.Id.ToString();
            userid = userreg.Userid;
            userid_txt.Value = userid.ToString();
            Upsmall1.Picsmall = userreg.Userlogo;
            // Setting SelectedValue to a value not in the list throws, as does a null User. The
            // catch clears the selection instead.
            try {
                jbid_txt.SelectedValue = userreg.User.Jbid.ToString();
            } catch {
                jbid_txt.SelectedValue = null;
            }
            try {
                user_state_txt.SelectedValue = userreg.User.User_state.ToString();
            } catch {
                user_state_txt.SelectedValue = null;
            }
            usernick_txt.Text = userreg.Usernick;
            realname_txt.Text = userreg.Realname;
            usersfz_txt.Text = userreg.Usersfz;
            contact_txt.Text = userreg.Contact;
            email_txt.Text = userreg.Email;
            tel_txt.Text = userreg.Tel;
            fax_txt.Text = userreg.Fax;
            mobile_txt.Text = userreg.Mobile;
            address_txt.Text = userreg.Address;
            postcode_txt.Text = userreg.Postcode;
            userqq_txt.Text = userreg.Userqq;
            userweb_txt.Text = userreg.Userweb;
            user_en_txt.Text = userreg.User.User_en;
            user_que_txt.Text = userreg.User.User_que;
            user_ans_txt.Text = userreg.User.User_ans;
            if (userreg.Packageid != "") {
                packagelist = E_packagebll.GetPackageList(userreg.Packageid);
            }
            // When the site runs in fee mode, the clear box starts unticked.
            if (E_settingbll.Sitesetting.Isfee == 1) {
                isclear.Checked = false;
            }
        }
        protected void Edit_Click(object sender, EventArgs e) {
            Mvc_adminjbbll.Verifi("haoedit");
            int depth = Areaclass1.Depth;
            int id = Fun.Toint(id_txt.Value);
            int userid = Fun.Toint(userid_txt.Value);
            string selstring = "";
            int cityid = 0;
            // Scans the area selectors sel0 to selDepth, and the last non-empty one wins, giving
            // the deepest chosen area. Example: depth 2 with sel0=1, sel1=12 and sel2 empty gives
            // cityid 12.
            for (int i = 0; i <= depth; i++) {
                selstring = "sel" + i;
                if (Request.Form[selstring] != null && Request.Form[selstring] != "") {
                    cityid = int.Parse(Request.Form[selstring].ToString());
                }
            }

            string user_en = user_en_txt.Text;
            string password = Fun.userrep(user_pwd_txt.Text.ToString());
            string user_pwdI = Fun.userrep(user_pwdI_txt.Text.ToString());
            string password_txt = "";
            // Entries of one character are treated as blank. A mismatch shows an alert and reloads
            // the page without saving. A match is passed through Fun.Md5 before Update.
            if (password.Length > 1) {
                if (password != user_pwdI) {
                    Fun.script("alert('两次输入密码不一致！');this.location.href='Useredit.aspx?id=" + id + "';", this.Page, "passclassscript");
                    return;
                } else {
                    password_txt = Fun.Md5(password);
                }
            }
            string user_que = user_que_txt.Text;
            string user_ans = user_ans_txt.Text;
            Mvc_userbll ubll = new Mvc_userbll();
            int user_level = 0;
            int user_state = Fun.Toint(user_state_txt.SelectedValue);
            int jbid = Fun.Toint(jbid_txt.SelectedValue);
            // A level of 0 is replaced by 2.
            if (jbid == 0) {
                jbid = 2;
            }
            ubll.Update(userid, user_en, password_txt, user_que, user_ans, user_level, user_state, jbid);

            Mvc_userregbll ubllreg = new Mvc_userregbll();
            int gender = 0;
            string userlogo = Upsmall1.Picsmall;
            string usernick = usernick_txt.Text;
            string realname = realname_txt.Text;
            string usersfz = usersfz_txt.Text;
            string contact = contact_txt.Text;
            string email = email_txt.Text;
            string tel = tel_txt.Text;
            string fax = fax_txt.Text;
            string mobile = mobile_txt.Text;
            string address = address_txt.Text;
            string postcode = postcode_txt.Text;
            string userqq = userqq_txt.Text;
            string userweb = userweb_txt.Text;
            // The sex, birthday, industry and post fields must be present in the posted form,
            // because .ToString() is called on each of them directly.
            int sex = Fun.Toint(Request.Form["sex"].ToString());
            string birthday = "";
            // A birthday of two characters or fewer is stored as empty.
            if (Request.Form["birthday"].ToString().Length > 2) {
                birthday = Fun.haorep(Request.Form["birthday"].ToString());
            }
            int industry = Fun.Toint(Request.Form["industry"].ToString());
            string post = Fun.haorep(Request.Form["post"].ToString());
            string degree = "";
            if (Request.Form["degree"] != null) {
                degree = Fun.haorep(Request.Form["degree"].ToString());
            }
            int isclear = 0;
            // Converts the checkbox to 1 when ticked and 0 otherwise.
            isclear = Convert.ToUInt16(this.isclear.Checked);
            // Clearing happens only in fee mode with the box ticked, and it runs before the
            // profile update.
            if (E_settingbll.Sitesetting.Isfee == 1 && isclear == 1) {
                ubllreg.UpdateDateClear(userid);
            }
            ubllreg.Update(cityid, userid, id, usernick, realname, gender, usersfz, contact, email, tel, fax, mobile, address, postcode, userqq, userweb, userlogo, birthday, sex, industry, post, degree);

            Response.Write("<script>alert('用户修改成功！');this.location.href='Usermanage.aspx';</script>");
        }

        protected string Webd() {
            return Fun.Webdirectory;
        }

    }
}
