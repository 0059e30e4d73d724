/*
 * Serves one admin form for rows of the mvc_adminmenu table, covering delete, add and edit. On
 * first load, Page_Load reads action, id and parentid from the query string. action=del removes
 * the row and ends the response. A parentid fills the parent dropdown and the hidden depth.
 * action=edit loads the row into the form and swaps the Add button for Edit. Hidden fields carry
 * these values to the postback, where Add_Click inserts a row or Edit_Click updates one; each then
 * calls UpdateParentpath on that row and redirects to Adminmenumanage.aspx with a script alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvcbll;
namespace Obvavo.admin
{
    public partial class Adminmenuadd : System.Web.UI.Page
    {
        /// <summary>
        /// Typed view of the master page; the cast throws InvalidCastException if the page runs
        /// under a master of another type.
        /// </summary>
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, before any query string value is read.
            Mvc_adminjbbll.Verifi("adminsee", null);
            // Setup below runs only on the first request; on postbacks the controls keep their
            // state through view state and the hidden fields, and the button handlers do the work.
            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    // int.Parse throws FormatException for a non-numeric id; a missing id stays 0,
                    // which turns off both the del and edit branches.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                int parentid = 0;
                // Response.End stops the page at the end of this branch, so after a delete none of
                // the form setup below runs.
                if (action == "del" && id != 0)
                {
                    Mvc_adminjbbll.Verifi("ismanage","Adminmenumanage.aspx");
                    string sql = "delete from mvc_adminmenu where id=" + id + "";
                    DB.ExecuteNonQuery(sql, null);
                    Response.Write("<script>alert('导航删除成功！');this.location.href='Adminmenumanage.aspx';</script>");
                    Response.End();
                }
                string cs_name = "";
                if (Request.QueryString["parentid"] != null)
                {
                    parentid = int.Parse(Request.QueryString["parentid"].ToString());
                    int c_depth = 0;
                    string sql = "select classname,depth,parentpath from mvc_adminmenu  " +
                                      "where   id= " + parentid + " ";

                    using (DataTable dt = DB.ExecuteReader(sql, null))
                    {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            cs_name = dr.ItemArray[0].ToString();
                            // The new row sits one level below its parent: a parent at depth 2
                            // shows "(3" in show_txt and stores 3 in depth_txt, which Add_Click
                            // reads back on postback.
                            c_depth = int.Parse(dr.ItemArray[1].ToString());
                            c_depth++;
                            show_txt.Text = "(" + c_depth.ToString() + "级分类）";
                            depth_txt.Value = c_depth.ToString();
                            // Inserted at index 0, so it is the dropdown's default selection and
                            // its value is the parent id that Add_Click stores.
                            parentid_txt.Items.Insert(0, new ListItem(cs_name, parentid.ToString()));
                        }
                    }
                    else
                    {
                        // An unknown parentid falls back to the root entry with value 0 and leaves
                        // depth_txt empty, so Add_Click uses depth 0.
                        parentid_txt.Items.Insert(0, new ListItem("根级分类", "0"));
                    }
                    }
                }
                else
                {
                    parentid_txt.Items.Insert(0, new ListItem("根级分类", "0"));
                }


                // Add mode is the default; the edit branch below replaces the title and the button
                // visibility.
                Literal1.Text = "分类添加";
                Edit.Visible = false;

                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "分类修改";
                    Add.Visible = false;
                    Edit.Visible = true;

                    string sql = "select classname,classen,classdes,sortid,isrefer,referurl from mvc_adminmenu  " +
                                      "where   id= " + id + " ";

                    using (DataTable dt = DB.ExecuteReader(sql, null))
                    {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            classname_txt.Text = dr.ItemArray[0].ToString();
                            classen_txt.Text = dr.ItemArray[1].ToString();
                            classdes_txt.Text = dr.ItemArray[2].ToString();
                            sortid_txt.Text = dr.ItemArray[3].ToString();
                            bool isr=false;
                            // A NULL column comes back as DBNull, whose ToString is empty, so NULL
                            // and empty both leave the box unchecked; any other value goes through
                            // Convert.ToBoolean.
                            if (dr.ItemArray[4] == null || dr.ItemArray[4].ToString() == "")
                            {
                                isr = false;
                            }
                            else
                            {
                                  isr=  Convert.ToBoolean(dr.ItemArray[4]);
                            }
                            isrefer_txt.Checked = isr;
                            referurl_txt.Value = dr.ItemArray[5].ToString();
                        }
                    }
                    }
                    // Edit_Click only writes when action_txt holds "edit", and it takes the target
                    // row from id_txt, so both must be set here.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }

            }
        }
        /// <summary>
        /// The new id is taken as Maxid() plus one and written explicitly, so the same id can be
        /// handed to UpdateParentpath after the insert. Text fields go in as parameters; parentid,
        /// depth, sortid and isrefer are integers placed directly into the SQL text.
        /// </summary>
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("ismanage", "Adminmenumanage.aspx");
            // Value of the entry Page_Load inserted: the parent id, or 0 for the root.
            int parentid = int.Parse(parentid_txt.SelectedValue);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            int sortid = 0;
            // An empty sort box means 0; other non-integer text throws FormatException.
            if (sortid_txt.Text != "")
            {
                sortid = int.Parse(sortid_txt.Text);
            }
            int depth = 0;
            if (depth_txt.Value != "")
            {
                depth = int.Parse(depth_txt.Value);
            }
            int isrefer = 0;
            // Convert.ToUInt16 turns the checkbox into 1 when checked and 0 when not.
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;
            int id = Mvc_adminmenu.Maxid() + 1;
            string sql = "insert into mvc_adminmenu (id,classname,classen,classdes,parentid,depth,sortid,isrefer,referurl) " +
                               "values (" + id + ",@classname,@classen,@classdes," + parentid + "," + depth + "," + sortid + "," + isrefer + ",@referurl  )";
            SqlParameter[] sParameters = new SqlParameter[] {
                        new SqlParameter("@classname", classname ?? ""),
                        new SqlParameter("@classen", classen ?? ""),
                        new SqlParameter("@classdes", classdes ?? ""),
                        new SqlParameter("@referurl", referurl ?? "")
                    };

            DB.ExecuteNonQuery(sql, sParameters);
            Mvc_adminmenu cs = new Mvc_adminmenu();
            // Called after the insert so the row already exists when its parent path is rebuilt.
            cs.UpdateParentpath(id);

            sql = null;
            Response.Write("<script>alert('导航添加成功！');this.location.href='Adminmenumanage.aspx';</script>");
        }
        /// <summary>
        /// Rewrites the names, description, sort order and link fields of the row named by id_txt.
        /// parentid and depth are not part of the update, so an edit leaves the row in the same
        /// place in the tree.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("ismanage", "Adminmenumanage.aspx");
            int id = int.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            int isrefer = 0;
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;
            string action_s = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                sortid = int.Parse(sortid_txt.Text);
            }
            if (action_s == "edit")
            {

                string sql = "update  mvc_adminmenu set classname=@classname,classen=@classen,classdes=@classdes,sortid=" + sortid + ",isrefer=" + isrefer + ",referurl=@referurl where id= " + id + "";
                SqlParameter[] sParameters = new SqlParameter[] {
                        new SqlParameter("@classname", classname ?? ""),
                        new SqlParameter("@classen", classen ?? ""),
                        new SqlParameter("@classdes", classdes ?? ""),
                        new SqlParameter("@referurl", referurl ?? "")
                    };
                DB.ExecuteNonQuery(sql, sParameters);
                Mvc_adminmenu cs = new Mvc_adminmenu();
                cs.UpdateParentpath(id);
                sql = null;
                Response.Write("<script>alert('分类修改成功！');this.location.href='Adminmenumanage.aspx';</script>");
            }

        }
    }
}
