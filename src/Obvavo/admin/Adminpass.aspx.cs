/*
 * Lets the logged-in administrator change their own password. On first load, the admin id from
 * session selects the account, whose user name and id are placed on the form. On submit, the entry
 * passes through userrep and must then be exactly 32 characters. A valid entry is hashed with Md5
 * and written to mvc_admin with the edit time. An entry of length 0 or 1 leaves the record
 * unchanged and still shows the success alert.
 */
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Obvavo.admin
{
    public partial class Adminpass : System.Web.UI.Page
    {
        public int totalqi = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

                if (Request.QueryString["action"] != null)
                {
                    string action = Request.QueryString["action"].ToString();
                }

                Literal1.Text = "密码修改";
                // Session "Id" must be present; ToString on a missing entry throws.
                int rid = Fun.Toint(Session["Id"].ToString());
                Showdata(rid);
            }
        }

        protected void Showdata(int id)
        {
            // The lookup is parameterised. Only the user name is shown; the stored password is
            // never placed in the form.
            string strsql = "select adminuser,adminpass from mvc_admin where id=@id ";
            SqlParameter[] parameters = new SqlParameter[] { 
            new SqlParameter("@id",SqlDbType.Int,0)
            };
            parameters[0].Value = id;
            SqlDataReader dr = DB.DataReader(strsql, parameters);
            // When no row matches the id, the fields stay empty.
            if (dr.Read())
            {
                adminuser_txt.Text= dr["adminuser"].ToString();
                id_txt.Value = id.ToString();
            }
            dr.Close();
            dr.Dispose();
        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            int rid = Fun.Toint(Session["Id"].ToString());
            

            string pass = Fun.userrep(adminpass_txt.Text.ToString());

            string npass = "";
            // Length rules: 0 or 1 means no change, exactly 32 is accepted and hashed, and
            // anything else is rejected with an alert and a reload. For example, a 10-character
            // entry is rejected.
            if (pass.Length > 1)
            {
                if (pass.Length != 32)
                {
                    Response.Write("<script>alert('密码输入非法！');this.location.href='Adminpass.aspx';</script>");
                    return;
                }
                npass = Fun.Md5(pass);
            }

            if (npass != "")
            {
                string strsql = "update mvc_admin set adminpass=@adminpass, editdate=getdate() where id=@id";

                SqlParameter[] parameters = new SqlParameter[] { 
                new SqlParameter("@adminpass",SqlDbType.VarChar,50),
                new SqlParameter("@id",SqlDbType.Int,0)
                };

                parameters[0].Value = npass;
                parameters[1].Value = rid;
                DB.ExecuteNonQuery(strsql, parameters);
            
            }
            Response.Write("<script>alert('修改成功！');this.location.href='Adminpass.aspx';</script>");
            // Ending the response right after the script stops any further page output from being
            // rendered.
            Response.End();
        }
        protected string Webd()
        {
            return Fun.Webdirectory;
        }

        protected bool Isregpass(string pass)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?=.*[0-9])  #必须包含数字
                                    (?=.*[a-zA-Z])                  #必须包含小写或大写字母
                                    (?=([\x21-\x7e]+)[^a-zA-Z0-9])  #必须包含特殊符号
                                    .{6,12}                         #至少6个字符，最多12个字符
                                    ", System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace | System.Text.RegularExpressions.RegexOptions.Multiline);
            return regex.IsMatch(pass);
        }
    }
}
