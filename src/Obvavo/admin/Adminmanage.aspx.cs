/*
 * Lets an administrator list back-office admin accounts in a paged GridView and add, load for
 * editing, update or delete them through one shared form. Page_Load checks the viewing right and
 * rebinds the grid on every request. GridView1ToSource also resets the form to add mode, so the
 * edit, paging and page-jump handlers, which run after Load, must switch modes or rebind again
 * themselves. Haoedit stores the chosen row id in Edit.CommandArgument for Edit_Click to read.
 * Add, update and delete reply with an alert script that reloads the page and then end the
 * response.
 */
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
using FeiShareLibrary;
using Mvcbll;
using System.Text.RegularExpressions;


namespace Obvavo.admin
{
    public partial class Adminmanage : System.Web.UI.Page

    {
        /// <summary>
        /// Casts the page's master to Admin so page code can reach its members with typing.
        /// </summary>
        public Admin Master { get { return (Admin)this.Page.Master; } }
        protected void Page_Load(object sender, EventArgs e)
        {
        
            // Runs on every request, postbacks included, so each action is gated by the viewing
            // right first; add, edit and delete check the ismanage right again.
            Mvc_adminjbbll.Verifi("adminsee");
            // Hooks the client-side val_num check to the jump button, passing the page-number
            // box's client id as bare script text.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // Binding here means postback handlers find the grid already bound with the old
            // PageIndex; haopage and Submithao_Click bind again after changing it.
            GridView1ToSource();
        }

        private void GridView1ToSource()
        {
            // Both strings are blank and are appended after the ORDER BY clause, so the query is
            // unchanged in effect.
            string sqlstr = "";
            string orderby = " ";
            string sql1 = "select id,adminuser,adminname,adminpass,jbid,inputdate,editdate,lasttime from mvc_admin where 1=1 order by id   ";
            sql1 = sql1 + sqlstr + orderby;

            // All rows are loaded and the GridView pages them itself, so the row count below is
            // the full total, not the size of one page.
            DataSet ds = DB.ExecuteDataset(sql1);
            GridView1.DataSource = ds;
            GridView1.DataBind();
            int totalnums;
            totalnums = ds.Tables[0].Rows.Count;
            ShowPageStatus(totalnums);

            // Resets the form to add mode on every bind; haoedit runs after Page_Load and flips
            // these back for editing.
            Add.Visible = true;
            Edit.Visible = false;
            Label1.Visible = true;
            Label2.Visible = false;
            CustomValidatoredit.Enabled = false;
            // The level list and the cleared text boxes are set only on the first request, so a
            // postback does not wipe what the user typed.
            if (!IsPostBack)
            {
                string sql2 = "select id,jbname from mvc_adminjb  ";
                SqlDataReader reader = DB.DataReader(sql2);
                try
                {
                    jbid_txt.DataSource = reader;
                    jbid_txt.DataValueField = "id";
                    jbid_txt.DataTextField = "jbname";
                    jbid_txt.DataBind();
                    // Placeholder with an empty value at index 0; Add_Click and Edit_Click turn
                    // that empty value into level 0.
                    jbid_txt.Items.Insert(0, new ListItem("请选择", ""));
                }
                finally
                {
                    // Closing in finally releases the reader even when binding throws.
                    reader.Close();
                    reader.Dispose();
                }
                this.adminuser_txt.Text = "";
                this.adminname_txt.Text = "";
                adminpass_txt.Text = "";
                adminpassI_txt.Text = "";

            }
        }

        private void ShowPageStatus(int nRecords)
        {
            // PageCount and PageIndex are read after DataBind; for example 45 rows with a PageSize
            // of 20 give 3 pages, and PageIndex 0 is shown as page 1.
            Message.Text = "共有<b><FONT color= #ff0000> " + nRecords + " </FONT></b>笔数据记录。总共有<b><FONT color= #ff0000> " + GridView1.PageCount + " </FONT></b>页，目前是第<b><FONT color= #ff0000> " + (GridView1.PageIndex + 1) + " </FONT></b>页。";
        }

        protected void haopage(object sender, GridViewPageEventArgs e)
        {
         
            // Page_Load already bound with the old index, so the grid is bound again after the new
            // index is set.
            GridView1.PageIndex = e.NewPageIndex;
            GridView1ToSource();
        }

        /// <summary>
        /// Fires when a row's edit button is clicked and turns the shared form into an edit form
        /// for that row.
        /// </summary>
        protected void haoedit(object sender, GridViewEditEventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminsee");
            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;
            // Edit mode turns off the add-only validators and turns on CustomValidatoredit, the
            // reverse of what GridView1ToSource sets.
            RequiredFieldValidator4.Enabled = false;
            CustomValidator2.Enabled = false;
            RequiredFieldValidator5.Enabled = false;
            Customvalidator4.Enabled = false;
            CustomValidatoredit.Enabled = true;
            // DataKeys holds the row's id; only the form is filled and GridView1.EditIndex is not
            // set, so the grid itself stays read-only.
            int id = (int)GridView1.DataKeys[e.NewEditIndex].Value;
            string jbid = "";
            string sql2 = "select jbid,adminuser,adminname,adminpass from mvc_admin where id=@id ";
            SqlParameter[] parameters2 = { new SqlParameter("@id", SqlDbType.Int, 0) };
            parameters2[0].Value = id;
            using (DataTable dt = DB.ExecuteReader(sql2, parameters2))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    jbid = dr.ItemArray[0].ToString();
                    this.adminuser_txt.Text = dr.ItemArray[1].ToString();
                    this.adminname_txt.Text = dr.ItemArray[2].ToString();
                    // The stored adminpass value is put back into the password box as it is held
                    // in the table.
                    this.adminpass_txt.Text = dr.ItemArray[3].ToString();
                    // Edit_Click reads this id back to know which record to update.
                    Edit.CommandArgument = id.ToString();
                    // Level 0 means no level, so the dropdown is left alone; a jbid missing from
                    // the list makes SelectedValue throw, and the catch assigns null instead.
                    if (jbid != "0")
                    {
                        try
                        {
                            jbid_txt.SelectedValue = jbid;
                        }
                        catch
                        {
                            jbid_txt.SelectedValue = null;
                        }
                    }
                }
            };
        }


        protected void Haodel(object sender, GridViewDeleteEventArgs e)
        {
            // Deletion must pass the version limit check and the ismanage right before anything is
            // removed.
            VersionLimit.FreeLimit("Adminmanage.aspx", "当前版本不支持管理员管理!","5");
            Mvc_adminjbbll.Verifi("ismanage");
            string sql3 = "delete from mvc_admin where id=@id";
            SqlParameter[] parameters3 = { new SqlParameter("@id", SqlDbType.Int, 0) };
            // e.RowIndex indexes the current page's DataKeys, which hold the id of the row
            // clicked.
            parameters3[0].Value = (int)GridView1.DataKeys[e.RowIndex].Value;
            DB.ExecuteNonQuery(sql3, parameters3);
            // Response.End stops the request after the alert script, so nothing else is rendered;
            // the script itself reloads the page.
            Response.Write("<script>alert('管理员删除成功！');this.location.href='Adminmanage.aspx';</script>");
            Response.End();

        }

        protected void Add_Click(object sender, EventArgs e)
        {
            VersionLimit.FreeLimit("Adminmanage.aspx","你没有添加管理员权限!","5");
            Mvc_adminjbbll.Verifi("ismanage");
            string adminuser, adminname, adminpass, jbid, adminpass1;
            // Each early exit ends the response, so later steps run only on accepted input.
            adminuser = Fun.userrep(adminuser_txt.Text);
            if (adminuser == "")
            {
                Response.Write("<script>alert('用户名不能为空！');this.location.href='Adminmanage.aspx';</script>");
                Response.End();
            }
            adminname = Fun.haorep(adminname_txt.Text);
            adminpass1 = Fun.userrep(adminpass_txt.Text.ToString());
            // The submitted password must be exactly 32 characters after Fun.userrep, so empty
            // input fails too; it is then hashed again with Fun.Md5 before storage.
            if (adminpass1.Length != 32)
            {
                Response.Write("<script>alert('密码输入非法！');this.location.href='Adminmanage.aspx';</script>");
                Response.End();
            }
            adminpass = Fun.Md5(adminpass1);
            jbid = jbid_txt.SelectedItem.Value;
            // The placeholder's empty value becomes 0, and level 0 is refused below, so a new
            // admin always gets a chosen level.
            if (jbid == "")
            {
                jbid = "0";
            }
            if (jbid != "0")
            {
                Mvc_admin ma = new Mvc_admin();
                // Fun.Toint turns the dropdown value into the level id stored with the new admin.
                ma.Insert(adminuser,adminname,adminpass,Fun.Toint(jbid));

                Response.Write("<script>alert('管理员添加成功！');this.location.href='Adminmanage.aspx';</script>");
                Response.End();
            }
            else
            {
                Response.Write("<script>alert('请选择管理级别！');this.location.href='Adminmanage.aspx';</script>");
                Response.End();
            }

        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            // Unlike Add_Click, no version limit check runs here.
            Mvc_adminjbbll.Verifi("ismanage");
            string adminuser, adminname, adminpass, jbid, adminpass1;
            adminuser = Fun.userrep(adminuser_txt.Text);
            if (adminuser == "")
            {
                Response.Write("<script>alert('用户名不能为空！');this.location.href='Adminmanage.aspx';</script>");
                Response.End();
            }
            adminname = Fun.haorep(adminname_txt.Text);
            adminpass1 = Fun.userrep(adminpass_txt.Text.ToString());
            string temppwd = "";
            // A blank or one-character password keeps the stored one through Update_nopass; any
            // longer input must be 32 characters and is hashed with Fun.Md5.
            if (adminpass1.Length > 1)
            {
                if (adminpass1.Length != 32)
                {
                    Response.Write("<script>alert('密码输入非法！');this.location.href='Adminmanage.aspx';</script>");
                    Response.End();
                }
                temppwd = Fun.Md5(adminpass1);

            }
            jbid = jbid_txt.SelectedItem.Value;
            // Here level 0 is accepted rather than refused, so an edit can clear an admin's level.
            if (jbid == "")
            {
                jbid = "0";
            }
            Mvc_admin ma = new Mvc_admin();
            if (temppwd != "")
            {
                // Edit.CommandArgument carries the id set by haoedit; both update paths target
                // that record.
                ma.Update(adminuser, adminname, temppwd,Fun.Toint(jbid),Fun.Toint(Edit.CommandArgument));
            }
            else
            {
                ma.Update_nopass(adminuser, adminname, Fun.Toint(jbid),Fun.Toint(Edit.CommandArgument));
            }

            Response.Write("<script>alert('资料修改成功！');this.location.href='Adminmanage.aspx';</script>");
            Response.End();
        }

        /// <summary>
        /// Jumps to the page number typed into gopage.
        /// </summary>
        protected void Submithao_Click(object sender, EventArgs e)
        {
           
            // Re-adds the client check, since this handler renders the page again.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string tempgo = "";
            tempgo = gopage.Text.ToString();
            if (tempgo.Length > 0)
            {
                int gint = 0;
                gint = Fun.Toint(tempgo);
                // A Fun.Toint result of 0 keeps the current PageIndex; any other n moves to index
                // n - 1, so typing 3 shows the third page.
                if (gint == 0)
                {
                    GridView1ToSource();
                }
                else
                {
                    GridView1.PageIndex = gint - 1;
                    GridView1ToSource();
                }
            }
            else
            {
                // An empty box sends the browser back one history step after the alert.
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
                Response.End();
            }
        }

        /// <summary>
        /// The pattern is a single unanchored lookahead, so IsMatch is true whenever the input has
        /// six or more characters; IgnorePatternWhitespace turns the # text into a pattern comment.
        /// </summary>
        protected bool Isregaddpass(string pass)
        {
            Regex regexp = new Regex(
                                    @"(?=.{6,12}) #至少6个字符，最多12个字符",
                                    RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
            return regexp.IsMatch(pass);
        }

        /// <summary>
        /// With IgnorePatternWhitespace the spaces and # text are ignored; the lookaheads require a
        /// digit, a letter, and a printable run followed by a non-alphanumeric character, then six
        /// to twelve characters anywhere. For example abc123! passes, while abc123 fails the third
        /// condition.
        /// </summary>
        protected bool Isregpass(string pass)
        {
            Regex regexp = new Regex(
                                    @"(?=.*[0-9])  #必须包含数字
                                    (?=.*[a-zA-Z])                  #必须包含小写或大写字母
                                    (?=([\x21-\x7e]+)[^a-zA-Z0-9])  #必须包含特殊符号
                                    .{6,12}                         #至少6个字符，最多12个字符
                                    ",
                                    RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
            return regexp.IsMatch(pass);
        }
    }
}
