/*
 * Adds, edits and deletes rows of the mvc_city area tree, using the query string on the first
 * request and the Add and Edit buttons on postback. Page_Load deletes and redirects when
 * action=del. Otherwise it prepares the form: the parent chosen by parentid becomes the first
 * dropdown entry, and the child depth goes into a hidden field. In edit mode it also loads the
 * row's fields and puts action and id into hidden fields. Add_Click and Edit_Click read those
 * controls back, write the row, then call Mvc_city.UpdateParentpath on the affected id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class LocalAreaadd : System.Web.UI.Page
    {
        public new Admin Master {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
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
                    // int.Parse throws on a non-numeric id. A missing id stays 0, which turns off
                    // both the delete and the edit branches.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                int parentid = 0;
                #region 删除
                if (action == "del" && id != 0)
                {
                    Mvc_adminjbbll.Verifi("admindel", "LocalAreamanage.aspx");
                    // Verifi runs before the delete. Only the row whose areaid matches is removed
                    // here; child rows are not touched.
                    string strsql = "delete from mvc_city where areaid=" + id;
                    DB.ExecuteNonQuery(strsql, null);
                    Response.Write(
                         "<script>alert('区域删除成功！');this.location.href='LocalAreamanage.aspx';</script>");
                    // Response.End stops the request, so the form set-up below never runs after a
                    // delete.
                    Response.End();
                }
                #endregion
                string parentcn = "";
                #region 父ID
                if (Request.QueryString["parentid"] != null)
                {
                    parentid = int.Parse(Request.QueryString["parentid"].ToString());
                    int depth = 0;
                    string strsql =
                        "select cnname,depth,parentpath from mvc_city  where areaid= "+parentid+" ";
                    using (DataTable dt = DB.ExecuteReader(strsql, null))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                parentcn = dr.ItemArray[0].ToString();
                                // The new area sits one level below its parent: a parent with
                                // depth 1 gives depth 2, which is shown as (2级区域) and kept in
                                // depth_txt for Add_Click.
                                depth = int.Parse(dr.ItemArray[1].ToString());
                                depth++;
                                show_txt.Text = "("+depth.ToString()+"级区域）";
                                depth_txt.Value = depth.ToString();
                                parentid_txt.Items.Insert(0, new System.Web.UI.WebControls.ListItem(parentcn, parentid.ToString()));
                            }

                        }
                        else
                        {
                            // An unknown parentid falls back to the root entry with value 0.
                            // depth_txt then keeps its default, which Add_Click reads as depth 0.
                            parentid_txt.Items.Insert(0, new System.Web.UI.WebControls.ListItem("根级区域", "0"));
                        }
                    }
                }
                else
                {
                    parentid_txt.Items.Insert(0, new System.Web.UI.WebControls.ListItem("根级区域", "0"));
                }
                #endregion

                #region 判断修改和添加
                Literal1.Text = "区域添加";
                // Add mode is the default, with only the Add button showing. Edit mode swaps the
                // buttons so that only Edit_Click can be triggered.
                Edit.Visible = false;
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "区域修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    string strsql = "select cnname,pinyin,sortid from mvc_city  where areaid= "+id+" ";
                    using (DataTable dt = DB.ExecuteReader(strsql, null))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                cnname_txt.Text = dr.ItemArray[0].ToString();
                                pinyin_txt.Text = dr.ItemArray[1].ToString();
                                sortid_txt.Text = dr.ItemArray[2].ToString();
                            }
                        }
                    }
                    // Edit_Click gets its mode and target id only from these hidden fields, not
                    // from the query string.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
                #endregion
            }
        }


        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminadd", "LocalAreamanage.aspx");
            // parentid comes from the dropdown value, which is 0 for the root entry.
            int parentid = int.Parse(parentid_txt.SelectedValue);
            string cnname = Fun.rep(cnname_txt.Text);
            string pinyin = Fun.rep(pinyin_txt.Text);
            int sortid = 0;
            // A blank sort order means 0. Any other non-numeric text makes int.Parse throw.
            if (sortid_txt.Text != "")
            {
                sortid = int.Parse(sortid_txt.Text);
            }
            int depth = 0;
            if (depth_txt.Value != "")
            {
                depth = int.Parse(depth_txt.Value);
            }
            // The two names go in as parameters and the three integers are concatenated.
            // parentpath is not set by this insert.
            string sqladd = "insert into mvc_city (cnname,pinyin,parentid,depth,sortid) values (@cnname,@pinyin," + parentid + "," + depth + "," + sortid + " )";
            SqlParameter[] parameters = {
                new SqlParameter("@cnname", SqlDbType.NVarChar) { Value = cnname ?? "" },
                new SqlParameter("@pinyin", SqlDbType.VarChar) { Value = pinyin ?? "" }};
            // The appended select @@identity returns the id of the inserted row. UpdateParentpath
            // then uses that id to fill in the path for the new area.
            int newid = DB.ExecuteScalar(sqladd + ";select @@identity", parameters);
            Mvc_city citybll = new Mvc_city();
            citybll.UpdateParentpath(newid);
            sqladd = null;
            Response.Write(
                "<script>alert('区域添加成功！');this.location.href='LocalAreamanage.aspx';</script>");
        }


        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit", "LocalAreamanage.aspx");
            int id = int.Parse(id_txt.Value);
            string cnname = Fun.rep(cnname_txt.Text);
            string pinyin = Fun.rep(pinyin_txt.Text);
            string action = action_txt.Value;
            
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                sortid = int.Parse(sortid_txt.Text);
            }
            // Nothing is written unless action_txt holds edit, so a postback without the edit
            // set-up only runs the permission check.
            if (action == "edit")
            {
                // Only name, pinyin and sort order change here; parentid and depth keep their
                // stored values.
                string sqlupdate = "update  mvc_city set cnname=@cnname,pinyin=@pinyin,sortid=" + sortid + " where areaid= "+id;
                SqlParameter[] parameters = {
                    new SqlParameter("@cnname", SqlDbType.NVarChar) { Value = cnname ?? "" },
                    new SqlParameter("@pinyin", SqlDbType.VarChar) { Value = pinyin ?? "" }};
                DB.ExecuteNonQuery(sqlupdate, parameters);
                Mvc_city citybll = new Mvc_city();
                citybll.UpdateParentpath(id);
                sqlupdate = null;
                Response.Write(
                    "<script>alert('区域修改成功！');this.location.href='LocalAreamanage.aspx';</script>");
            }
        }
    }
}
