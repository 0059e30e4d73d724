/*
 * Adds, edits and deletes areas in mvc_area. On first load the query string decides the mode.
 * action=del with a nonzero id deletes the row and redirects. parentid looks up the parent, offers
 * it as the only parent option and works out the child depth into a hidden field. action=edit
 * loads the row into the form and shows the Edit button instead of Add. On postback, Add_Click
 * inserts a row with the next areaid and Edit_Click updates name, pinyin and sortid; both then
 * call Mvc_area.UpdateParentpath for that id. The hidden fields depth_txt, action_txt and id_txt
 * carry values from the first load to these handlers.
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
using Mvcbll;

namespace Obvavo.admin
{
    public class Cityadd : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected DropDownList parentid_txt;
        protected Literal show_txt;
        protected TextBox cnname_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox pinyin_txt;
        protected TextBox sortid_txt;
        protected HiddenField depth_txt;
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        public Admin Master
        {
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
                    // both delete and edit below.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                int parentid = 0;
                //删除
                if (action == "del" && id != 0)
                {
                    // Delete happens only on first load and after the "admindel" check.
                    // Response.End stops the page, so the form below is never built.
                    Mvc_adminjbbll.Verifi("admindel", "Citymanage.aspx");
                    string sqlstr = "delete from mvc_area where areaid=" + id + "";
                    DB.ExecuteNonQuery(sqlstr, null);
                    Response.Write("<script>alert('地区删除成功！');this.location.href='Citymanage.aspx';</script>");
                    Response.End();
                }

                string parentcatname = "";
                if (Request.QueryString["parentid"] != null)
                {
                    parentid = int.Parse(Request.QueryString["parentid"].ToString());
                    int depthd = 0;

                    // Reads the parent's name and depth to label the form and set the new area's
                    // depth.
                    string pqa = "select cnname,depth,parentpath from mvc_area  where areaid= " + parentid + " ";
                    using (DataTable dtd = DB.ExecuteReader(pqa, null))
                    {
                        if ((dtd != null) && (dtd.Rows.Count > 0))
                        {
                            foreach (DataRow dr in dtd.Rows)
                            {
                                parentcatname = dr.ItemArray[0].ToString();
                                if (dr.ItemArray[1] != null)
                                {
                                    // The child depth is the parent depth plus one. For a parent
                                    // at depth 2, depth_txt becomes 3 and the label shows 3.
                                    depthd = int.Parse(dr.ItemArray[1].ToString());
                                }
                                else
                                {
                                    depthd = 0;
                                }
                                depthd = depthd + 1;
                                show_txt.Text = "(" + depthd.ToString() + "级地区)";
                                depth_txt.Value = depthd.ToString();
    							
                                // The parent becomes the first dropdown item, so it is selected by
                                // default. Add_Click reads its value as the new row's parentid.
                                parentid_txt.Items.Insert(0, new ListItem(parentcatname, parentid.ToString()));
                            }
                        }
                        else
                        {
                            // An unknown parentid falls back to the root option with value 0.
                            // depth_txt stays empty, so Add_Click stores depth 0.
                            parentid_txt.Items.Insert(0, new ListItem("根级地区", "0"));
                        }
                    }

                }
                else
                {
                    parentid_txt.Items.Insert(0, new ListItem("根级地区", "0"));
                }
                Literal1.Text = "地区添加";
                // The page starts in add mode, and the edit branch below switches the buttons.
                Edit.Visible = false;

                if (action == "edit" && id != 0)
                {


                    Literal1.Text = "地区修改";
                    Add.Visible = false;
                    Edit.Visible = true;

                    string pq = "select cnname,pinyin,sortid from mvc_area  where areaid= " + id + " ";
                    using (DataTable dt = DB.ExecuteReader(pq, null))
                    {
                        if ((dt != null) && (dt.Rows.Count > 0))
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                cnname_txt.Text = dr.ItemArray[0].ToString();
                                pinyin_txt.Text = dr.ItemArray[1].ToString();
                                sortid_txt.Text = dr.ItemArray[2].ToString();
                            }
                        }
                    }
                    // Edit_Click updates only when these hidden values come back as "edit" and a
                    // valid id.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }

            }

        }
        /// <summary>
        /// Inserts a new area under the selected parent with the depth computed on first load. It
        /// then calls UpdateParentpath for the new id and shows an alert that redirects to
        /// Citymanage.aspx.
        /// </summary>
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminadd", "Citymanage.aspx");
            // The dropdown holds only the single option inserted on first load, so this is that
            // parent or 0.
            int parentid = int.Parse(parentid_txt.SelectedValue);
            string cnname = Fun.userrep(cnname_txt.Text);
            string pinyin = Fun.haorep(pinyin_txt.Text);
            int sortid = 0;
            // An empty sortid gives 0. Any other non-numeric text makes int.Parse throw.
            if (sortid_txt.Text != "")
            {
                sortid = int.Parse(sortid_txt.Text);
            }
            int depth = 0;
            if (depth_txt.Value != "")
            {
                depth = int.Parse(depth_txt.Value);
            }
            // The next id is the current maximum plus one, read in a separate call before the
            // insert. For example, a maximum of 120 gives 121.
            int areaid = Mvc_area.Maxareaid() + 1;	 
            // Numbers are concatenated into the SQL, while name and pinyin are bound as
            // parameters.
            string insqla = "insert into mvc_area (areaid,cnname,pinyin,parentid,depth,sortid) values (" + areaid + ",@cnname,@pinyin," + parentid + "," + depth + "," + sortid + " )";
            SqlParameter[] paras = { new SqlParameter("@cnname", cnname), new SqlParameter("@pinyin", pinyin) };
            DB.ExecuteNonQuery(insqla, paras);

            Mvc_area citybll = new Mvc_area();
            // Runs after the insert because the path is computed for a row that must already exist
            // with its parentid.
            citybll.UpdateParentpath(areaid);
            insqla = null;
            Response.Write("<script>alert('地区添加成功！');this.location.href='Citymanage.aspx';</script>");
        }

        /// <summary>
        /// Changes only name, pinyin and sortid. The parent and depth set when the row was added
        /// stay as they are.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit", "Citymanage.aspx");
            int id = int.Parse(id_txt.Value);
            string cnname = Fun.userrep(cnname_txt.Text);
            string pinyin = Fun.haorep(pinyin_txt.Text);
            string action = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                sortid = int.Parse(sortid_txt.Text);
            }
            if (action == "edit")
            {
                string insql = "update  mvc_area set cnname=@cnname,pinyin=@pinyin,sortid=" + sortid + " where areaid= " + id + "";
                SqlParameter[] paras = { new SqlParameter("@cnname", cnname), new SqlParameter("@pinyin", pinyin) };
                DB.ExecuteNonQuery(insql, paras);

                Mvc_area citybll = new Mvc_area();
                // The parent path is rebuilt for the edited id, as after an insert.
                citybll.UpdateParentpath(id);
                insql = null;
                Response.Write("<script>alert('地区修改成功！');this.location.href='Citymanage.aspx';</script>");
            }

        }
    }
}
