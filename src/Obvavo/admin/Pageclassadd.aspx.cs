/*
 * Admin form for adding, editing and deleting page classes in e_pageclass, a tree linked by
 * parentid with a stored depth. Page_Load runs in a fixed order. It first handles action=del,
 * refusing when editions use the class or it has children. It then seeds the parent dropdown from
 * the parentid query, with depth set to the parent's plus one. In edit mode it loads the existing
 * row and switches the visible button. Add_Click inserts a row and then refreshes parentpath for
 * the largest id; Edit_Click updates fields and refreshes parentpath for the edited id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Mvcbll;

namespace Obvavo.admin {
    public class Pageclassadd : System.Web.UI.Page {
        public int typeid;
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.DropDownList parentid_txt;
        protected System.Web.UI.WebControls.Literal show_txt;
        protected System.Web.UI.WebControls.TextBox classname_txt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox sortid_txt;
        protected System.Web.UI.WebControls.TextBox classen_txt;
        protected System.Web.UI.WebControls.TextBox classdes_txt;
        protected System.Web.UI.WebControls.CheckBox isrefer_txt;
        protected System.Web.UI.HtmlControls.HtmlInputText referurl_txt;
        protected System.Web.UI.WebControls.HiddenField depth_txt;
        protected System.Web.UI.WebControls.HiddenField action_txt;
        protected System.Web.UI.WebControls.HiddenField id_txt;
        protected System.Web.UI.WebControls.Button Add;
        protected System.Web.UI.WebControls.Button Edit;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected void Page_Load(object sender, System.EventArgs e) {
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            if (!IsPostBack) {
                string action = "";
                if (Request.QueryString["action"] != null) {
                    action = Request.QueryString["action"].ToString();
                }
                int id = 0;
                if (Request.QueryString["id"] != null) {
                    // int.Parse throws on a non-numeric id; deletion and editing are skipped when
                    // id is 0.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                int pid = 0;

                bool isedition;
                string sql;
                bool ischild;
                if (action == "del" && id != 0) {
                    // Delete permission is checked before any lookup, with Pageclassmanage.aspx
                    // passed along to Verifi.
                    Mvc_adminjbbll.Verifi("admindel", "Pageclassmanage.aspx");
                    // Checks run in order, linked editions first and child classes second, and
                    // deletion happens only when both are absent. Each branch ends the response
                    // after writing its alert.
                    isedition = E_eacheditionbll.Isedition_pageid(id);
                    if (!isedition) {
                        sql = "delete from e_pageclass where id=" + id;
                        ischild = E_pageclassbll.Ischildclass(id);
                        if (!ischild) {
                            DB.ExecuteNonQuery(sql);
                            Response.Write("<script>alert('版面删除成功！');this.location.href='Pageclassmanage.aspx';</script>");
                            Response.End();
                        }
                        else {
                            Response.Write("<script>alert('请先删除子版面！');this.location.href='Pageclassmanage.aspx';</script>");
                            Response.End();
                        }

                    }
                    else {
                        Response.Write("<script>alert('此版面有内容相关联，不能删除！');this.location.href='Pageclassmanage.aspx';</script>");
                        Response.End();
                    }
                }
                string pclassname = "";
                int sdepth;
                string sqlNode;
                if (Request.QueryString["parentid"] != null) {
                    // A child sits one level below its parent: a parent at depth 1 gives "(2级)"
                    // and a hidden depth of 2.
                    pid = int.Parse(Request.QueryString["parentid"].ToString());

                    sdepth = 0;
                    sqlNode = "select classname,depth,parentpath from e_pageclass  where id= " + pid + " ";
                    using (DataTable myTable = DB.ExecuteReader(sqlNode)) {
                        if (myTable != null && myTable.Rows.Count > 0) {
                            foreach (DataRow myRow in myTable.Rows) {
                                pclassname = myRow.ItemArray[0].ToString();
                                sdepth = int.Parse(myRow.ItemArray[1].ToString());
                                sdepth++;
                                show_txt.Text = "(" + sdepth.ToString() + "级）";
                                depth_txt.Value = sdepth.ToString();
                                // The parent is inserted at index 0 so it is the selected first
                                // option.
                                parentid_txt.Items.Insert(0, new System.Web.UI.WebControls.ListItem(pclassname, pid.ToString()));
                            }
                        }
                        else {
                            // An unknown parentid falls back to the root option and leaves
                            // depth_txt empty, so Add_Click saves depth 0.
                            parentid_txt.Items.Insert(0, new System.Web.UI.WebControls.ListItem("根级分类", "0"));
                        }
                    }

                }
                else {
                    parentid_txt.Items.Insert(0, new System.Web.UI.WebControls.ListItem("根级分类", "0"));
                }

                Literal1.Text = "版面添加";
                bool isrefer;
                // Add is shown by default; edit mode swaps it for Edit.
                Edit.Visible = false;
                if (action == "edit" && id != 0) {
                    Literal1.Text = "版面修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    string strNode;
                    strNode = "select classname,classen,classdes,sortid,isrefer,referurl from e_pageclass  where id= " + id + " ";
                    using (DataTable myTable = DB.ExecuteReader(strNode)) {
                        if (myTable != null && myTable.Rows.Count > 0) {
                            foreach (DataRow myRow in myTable.Rows) {
                                classname_txt.Text = myRow.ItemArray[0].ToString();
                                classen_txt.Text = myRow.ItemArray[1].ToString();
                                classdes_txt.Text = myRow.ItemArray[2].ToString();
                                sortid_txt.Text = myRow.ItemArray[3].ToString();
                                isrefer = false;
                                // A NULL isrefer reads as DBNull, whose ToString is "", so it
                                // counts as false; any other value goes through Convert.ToBoolean.
                                if (myRow.ItemArray[4] == null || myRow.ItemArray[4].ToString() == "") {
                                    isrefer = false;
                                }
                                else {
                                    isrefer = Convert.ToBoolean(myRow.ItemArray[4]);
                                }
                                isrefer_txt.Checked = isrefer;
                                referurl_txt.Value = myRow.ItemArray[5].ToString();
                            }
                        }
                    }
                    // Mode and id are kept in hidden fields so Edit_Click can read them after the
                    // postback.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
            }
        }
        protected void Add_Click(object sender, System.EventArgs e) {
            Mvc_adminjbbll.Verifi("adminadd", "Pageclassmanage.aspx");
            string sqlcheck;
            sqlcheck = "select count(id) from e_pageclass where parentid=0 ";
            int countclass = DB.ExecuteScalar(sqlcheck);

            int parentid = Fun.Toint(parentid_txt.SelectedValue);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            int sortid = 0;
            // An empty sortid means 0; a non-numeric one throws in int.Parse.
            if (sortid_txt.Text != "") {
                sortid = int.Parse(sortid_txt.Text);
            }

            int depth = 0;
            if (depth_txt.Value != "") {
                depth = int.Parse(depth_txt.Value);
            }
            int isrefer = 0;
            // Convert.ToUInt16 on a bool gives 1 for checked and 0 for unchecked.
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;

            // Parent and depth come from the dropdown and the hidden field set in Page_Load.
            E_pageclassbll.Insert(classname, classen, classdes, parentid, depth, sortid, isrefer, referurl);

            //更新parentpath
            E_pageclassbll onepageclass = new E_pageclassbll();
            // parentpath is filled after the insert, using the largest id as the row just added.
            int maxid = onepageclass.Maxid();
            onepageclass.UpdateParentpath(maxid);

            Response.Write("<script>alert('版面添加成功！');this.location.href='Pageclassmanage.aspx';</script>");
        }
        protected void Edit_Click(object sender, System.EventArgs e) {
            Mvc_adminjbbll.Verifi("adminedit", "Pageclassmanage.aspx");
            // The id comes from the hidden field set in edit mode; int.Parse throws if it is
            // empty.
            int id = int.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            int isrefer = 0;
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;
            string action = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "") {
                sortid = int.Parse(sortid_txt.Text);
            }

            if (action == "edit") {
                // Update takes no parentid or depth, so an edit never moves a class in the tree;
                // parentpath is still recomputed for this id.
                E_pageclassbll.Update(classname, classen, classdes, sortid, isrefer, referurl, id);
                //更新parentpath
                E_pageclassbll pageclass = new E_pageclassbll();
                pageclass.UpdateParentpath(id);

                Response.Write("<script>alert('版面修改成功！');this.location.href='Pageclassmanage.aspx';</script>");
            }
        }
        public Admin Master {
            get {
                return ((Admin)base.Master);
            }
        }
    }
}
