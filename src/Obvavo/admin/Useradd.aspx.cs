/*
 * Creates a user account in two inserts: a login row through Mvc_userbll, then a profile row
 * through Mvc_userregbll, linked to the login row by the id that Topid returns. On first load the
 * page sets its heading and the Add/Edit button visibility from the action and id query values. It
 * also fills the level dropdown from mvc_userjb and preselects value "2". Add_Click reads the
 * server controls plus raw form fields posted by client widgets (region selects, sex, birthday,
 * industry, post, degree). It then answers with a script alert that reloads this page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;

namespace Obvavo.admin
{
    public partial class Useradd : System.Web.UI.Page
    {
        /// <summary>
        /// Typed as Admin and hiding the base property with new, so callers reach the master's
        /// members without casting.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            string webd = Webd();
            // Set outside the IsPostBack check, so the upload control has the web directory on
            // postbacks too.
            Upsmall1.Webd = webd;
            if (!IsPostBack)
            {
                // The Add postback only happens when client-side checkform() returns true.
                Add.Attributes.Add("onclick", "return checkform();");
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                string sql = "";
                Literal1.Text = "用户添加";
                Edit.Visible = false;
                // Edit mode needs both action=edit and a nonzero id; the two values go into
                // action_txt and id_txt so the form carries them on postback.
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "用户修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
                sql = "select id,jbname from mvc_userjb  ";
                System.Data.SqlClient.SqlDataReader dr =
                    FeiShareLibrary.DB.DataReader(sql, null);
                try
                {
                    jbid_txt.DataSource = dr;
                    jbid_txt.DataValueField = "id";
                    jbid_txt.DataTextField = "jbname";
                    jbid_txt.DataBind();
                    // The placeholder with an empty value is inserted after DataBind, so binding
                    // does not wipe it out.
                    jbid_txt.Items.Insert(0, new ListItem("请选择", ""));
                }
                finally
                {
                    // Closed in finally so the reader and its connection are released even if
                    // binding throws.
                    dr.Close();
                    dr.Dispose();
                }
                try
                {
                    // Preselects level 2; if no row has id 2 the setter throws and the catch
                    // clears the selection instead.
                    jbid_txt.SelectedValue = "2";
                }
                catch
                {
                    jbid_txt.SelectedValue = null;
                }

            }
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd", null);
            int depthnum = Areaclass1.Depth;
            string selstring = "";
            int corptype = 0;
            // Walks sel0 through selDepth inclusive, and the last non-empty value wins, so
            // corptype is the deepest region chosen; e.g. sel0=3, sel1=17, sel2 empty gives 17.
            for (int i = 0; i <= depthnum; i++)
            {
                selstring = "sel" + i.ToString();
                if (Request.Form[selstring] != null && Request.Form[selstring] != "")
                {
                    corptype = int.Parse(Request.Form[selstring].ToString());
                }

            }
            string username = user_en_txt.Text;
            // Only the Md5 result of the typed password is passed to Insert.
            string pwd = FeiShareLibrary.Fun.Md5(user_pwd_txt.Text);
            string pwdque = user_que_txt.Text;
            string pwdans = user_ans_txt.Text;
            Mvc_userbll userbll = new Mvc_userbll();

            int issys = 0;
            int ischeck = 1;//检测通过
            int jbid = FeiShareLibrary.Fun.Toint(jbid_txt.SelectedValue);
            // When Toint yields 0 (e.g. the empty placeholder is still selected), the level falls
            // back to 2, the same default preselected on load.
            if (jbid == 0)
            {
                jbid = 2;
            }
            string loginip = "";
            userbll.Insert(username, pwd, pwdque, pwdans, issys, ischeck, jbid, loginip);

            // Topid is read straight after the login insert, and the profile row is stored under
            // the id it returns.
            int haoid = userbll.Topid();
            Mvc_userregbll userreg = new Mvc_userregbll();
            int emailcheck = 0;
            string avater = Upsmall1.Picsmall;
            string nickname = usernick_txt.Text;
            string realname = realname_txt.Text;
            string usersfz = usersfz_txt.Text;
            string contact = contact_txt.Text;
            string email = email_txt.Text;
            string tel = tel_txt.Text;
            string fax = fax_txt.Text;
            string mobile = mobile_txt.Text;
            string address = address_txt.Text;
            string postcode = postcode_txt.Text;
            string qq = userqq_txt.Text;
            string web = userweb_txt.Text;
            // sex, birthday, industry and post must be present in the post because they are
            // dereferenced directly; only degree is allowed to be absent.
            int sex = FeiShareLibrary.Fun.Toint(Request.Form["sex"].ToString());
            string birthday = "";
            // A birthday of two characters or fewer is dropped and stored as an empty string.
            if (Request.Form["birthday"].ToString().Length > 2)
            {
                birthday = FeiShareLibrary.Fun.haorep(Request.Form["birthday"].ToString());
            }
            int industry = FeiShareLibrary.Fun.Toint(Request.Form["industry"].ToString());
            string post = FeiShareLibrary.Fun.haorep(Request.Form["post"].ToString());
            string degree = "";
            if (Request.Form["degree"] != null)
            {
                degree = FeiShareLibrary.Fun.haorep(Request.Form["degree"].ToString());
            }

            userreg.Insert(corptype, haoid, nickname, realname, emailcheck, usersfz, contact, email, tel, fax,
                mobile, address, postcode, qq, web, avater, birthday, sex, industry, post, degree);
            // The alert is followed by a reload of Useradd.aspx, so the form comes back empty.
            Response.Write(
                "<script>alert('用户添加成功！');this.location.href='Useradd.aspx';</script>");
        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
