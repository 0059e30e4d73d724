/*
 * Admin page for e_moban rows, driven by the query string. With action=del and a nonzero id it
 * deletes the row and redirects. With action=edit it loads the row and swaps the Add button for
 * Edit. Otherwise it shows an empty add form. The hidden fields action_txt and id_txt carry the
 * edit state into the postback, where Edit_Click updates by id. Add_Click inserts a new row tagged
 * with typeid. Each handler calls Mvc_adminjbbll.Verifi with an operation name and
 * Mobanmanage.aspx before it touches the database.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using System.Data;
using Mvcbll;

namespace Obvavo.admin
{
    public class Mobanadd : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox classname_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox classen_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox classdes_txt;
        protected TextBox sortid_txt;
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// Refreshed from site settings on every request, postbacks included. Page_Load runs before
        /// click handlers, so Add_Click always sees the current value.
        /// </summary>
        public int typeid;
        public Obvavo.admin.Admin Master
        {
            get { return ((Obvavo.admin.Admin)base.Master); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
   
            // Set outside the IsPostBack check on purpose, because the field does not survive
            // between requests and Add_Click needs it on the postback.
            typeid = E_settingbll.Sitesetting.E_type;  
            
            if (!IsPostBack)
            {

                string action = ""; if (Request.QueryString["action"] != null) { action = Request.QueryString["action"].ToString(); }

                // A missing id leaves 0, and both the delete and the edit branches require a
                // nonzero id.
                int id = 0; if (Request.QueryString["id"] != null) { id = Fun.Toint(Request.QueryString["id"].ToString()); }

                if (action == "del" && id != 0)
                {
                    // Verifi is called before the delete statement runs, with Mobanmanage.aspx as
                    // its second argument.
                    Mvc_adminjbbll.Verifi("admindel", "Mobanmanage.aspx");

                    string sql = "delete from e_moban where id=" + id;
                    DB.ExecuteNonQuery(sql);

                    Response.Write("<script>alert('模板删除成功！');this.location.href='Mobanmanage.aspx';</script>");
                    // Ends the response so the add/edit form setup below does not run after a
                    // delete.
                    Response.End();
                }


                Literal1.Text = "模板添加";
                // The default state is add mode: Edit is hidden here and shown again only in the
                // edit branch.
                Edit.Visible = false;
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "模板修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    string sql = "select classname,classen,classdes,sortid from e_moban  where id= " + id + " ";

                    // The null check and the row count guard against a missing row. If several
                    // rows came back, the loop would leave the last row's values in the boxes.
                    using (DataTable dt = DB.ExecuteReader(sql))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow rows in dt.Rows)
                            {
                                classname_txt.Text = rows.ItemArray[0].ToString();
                                classen_txt.Text = rows.ItemArray[1].ToString();
                                classdes_txt.Text = rows.ItemArray[2].ToString();
                                sortid_txt.Text = rows.ItemArray[3].ToString();
                            }
                        }
                    }
                    // These hidden values survive the postback, so Edit_Click knows to update and
                    // knows which id to use.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }


            }

        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminadd", "Mobanmanage.aspx");
            
            // The name and English name go through userrep, and the description through haorep.
            // Edit_Click applies the same functions, so added and edited rows are stored the same
            // way.
            string classname=FeiShareLibrary.Fun.userrep(classname_txt.Text);
            string classen=FeiShareLibrary.Fun.userrep(classen_txt.Text);
            string classdes = FeiShareLibrary.Fun.haorep(classdes_txt.Text);

            // An empty box gives 0 and "12" gives 12. int.Parse throws FormatException on
            // non-numeric text and OverflowException on values outside the int range.
            int sortid = 0; if (sortid_txt.Text != "") { sortid = int.Parse(sortid_txt.Text); }
            string sql = "insert into e_moban (typeid,classname,classen,classdes,sortid)";
            sql = sql + " values (@typeid,@classname,@classen,@classdes,@sortid )";
            SqlParameter[] parameters = {
                                      new SqlParameter("@typeid", SqlDbType.Int),
                                      new SqlParameter("@classname", SqlDbType.NVarChar),
                                      new SqlParameter("@classen", SqlDbType.VarChar),
                                      new SqlParameter("@classdes", SqlDbType.NVarChar),
                                      new SqlParameter("@sortid", SqlDbType.Int)
                                  };
            // typeid is stored with each new row, so the inserted row takes whatever type the site
            // setting held on this request.
            parameters[0].Value = typeid;
            parameters[1].Value = classname;
            parameters[2].Value = classen;
            parameters[3].Value = classdes;
            parameters[4].Value = sortid;
            DB.ExecuteNonQuery(sql, parameters);
            sql = null;


            Response.Write("<script>alert('模板添加成功！');this.location.href='Mobanmanage.aspx';</script>");
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit", "Mobanmanage.aspx");
            // The Edit button is shown only in edit mode, which sets id_txt. int.Parse throws if
            // the hidden field is empty or not a number.
            int id = int.Parse(id_txt.Value);
            string classname = FeiShareLibrary.Fun.userrep(classname_txt.Text);
            string classen = FeiShareLibrary.Fun.userrep(classen_txt.Text);
            string classdes = FeiShareLibrary.Fun.haorep(classdes_txt.Text);
            string action = action_txt.Value;
            int sortid = 0; if (sortid_txt.Text != "") { sortid = int.Parse(sortid_txt.Text); }
            // Updates only when the hidden action is "edit". Any other value does nothing and
            // shows no alert.
            if (action == "edit")
            {
                // typeid is not in the update, so an edited row keeps the type it was created
                // with.
                string sql = "update  e_moban set classname=@classname,classen=@classen,classdes=@classdes,sortid=@sortid where id=@id";
                SqlParameter[] parameters = {
                                          new SqlParameter("@classname", SqlDbType.NVarChar),
                                          new SqlParameter("@classen", SqlDbType.VarChar),
                                          new SqlParameter("@classdes", SqlDbType.NVarChar),
                                          new SqlParameter("@sortid", SqlDbType.Int),
                                          new SqlParameter("@id", SqlDbType.Int)
                                      };
                parameters[0].Value = classname;
                parameters[1].Value = classen;
                parameters[2].Value = classdes;
                parameters[3].Value = sortid;
                parameters[4].Value = id;
                DB.ExecuteNonQuery(sql, parameters);
                sql = null;
                Response.Write("<script>alert('模板修改成功！');this.location.href='Mobanmanage.aspx';</script>");
            }
        }
    }
}
