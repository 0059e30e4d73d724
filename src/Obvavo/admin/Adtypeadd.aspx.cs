/*
 * Admin page that adds, edits and deletes ad-position rows in mvc_adtype. On first load, the
 * action and id query values pick the mode: "del" with a non-zero id deletes and redirects, "edit"
 * fills the form from the row and swaps the visible button, and anything else shows the blank add
 * form. The hidden action_txt and id_txt fields carry the edit mode and record id across the
 * postback to Edit_Click. Both click handlers re-check a permission, write the row, and answer
 * with an alert script that returns to Adtypemanage.aspx.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using FeiShareLibrary;
namespace Obvavo.admin
{
    /// <summary>
    /// 广告位置添加
    /// </summary>
    public partial class Adtypeadd : System.Web.UI.Page
    {
        public int typeid = 0;
        #region//初始状态

        /// <summary>
        /// Typed access to the page's master page; the cast throws if the page runs under a master
        /// that is not Admin.
        /// </summary>
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }


        protected void Page_Load(object sender, EventArgs e)
        {

            // Every request, postbacks included, first checks the "haoedit" permission, passing
            // Adtypemanage.aspx as the second argument; the delete, add and edit paths each check
            // their own permission as well.
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", "Adtypemanage.aspx");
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
                    // int.Parse throws on a non-numeric id. A missing id stays 0, which skips both
                    // the delete and edit branches and leaves the add form showing.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }

                if (action == "del" && id != 0)
                {
                    // Deleting needs the extra "admindel" permission on top of the check at the
                    // start of the load.
                    Mvcbll.Mvc_adminjbbll.Verifi("admindel", "Adtypemanage.aspx");
                    string strSql = "delete from mvc_adtype where id=" + id;
                    DB.ExecuteNonQuery(strSql, null);
                    Response.Write("<script>alert('广告位置删除成功！');this.location.href='Adtypemanage.aspx';</script>");


                    // Response.End stops the page here, so the add-form setup below never runs
                    // after a delete.
                    Response.End();
                }
                Literal1.Text = "广告位置添加";
                // Add mode is the default, with the Edit button hidden; the edit branch below
                // reverses this.
                Edit.Visible = false;
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "广告位置修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    // 给位置名 位置英名 占空比 描述 id属性赋值
                    string strSql = "select classname,classen,classdes,adwidth,adheight,sortid from mvc_adtype  where id= " + id + " ";
                    using (DataTable dt = DB.ExecuteReader(strSql, null))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Columns are read by position in select-list order, so the query and
                            // these assignments must change together. If several rows match, the
                            // last one wins; if none match, the fields stay empty while the page
                            // is still switched to edit mode.
                            foreach (DataRow dr in dt.Rows)
                            {
                                classname_txt.Text = dr.ItemArray[0].ToString();
                                classen_txt.Text = dr.ItemArray[1].ToString();
                                classdes_txt.Text = dr.ItemArray[2].ToString();
                                adwidth_txt.Text = dr.ItemArray[3].ToString();
                                adheight_txt.Text = dr.ItemArray[4].ToString();
                                sortid_txt.Text = dr.ItemArray[5].ToString();
                            }
                        }
                    }
                    // These hidden values survive the postback, and Edit_Click uses them to decide
                    // whether to update and which row to update.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();

                }
            }
        }
        #endregion
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("adminadd", "Adtypemanage.aspx");

            string classname = "", classen = "", classdes = "";
            // The name and English name pass through userrep, while the description passes through
            // haorep; all three are then bound as SqlParameters.
            classname = FeiShareLibrary.Fun.userrep(classname_txt.Text);
            classen = FeiShareLibrary.Fun.userrep(classen_txt.Text);
            classdes = FeiShareLibrary.Fun.haorep(classdes_txt.Text);
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                // An empty sort order stays 0; any other text is converted by Fun.Toint.
                sortid = Fun.Toint(sortid_txt.Text);
            }

            int adwidth = 0;
            adwidth = Fun.Toint(adwidth_txt.Text);
            int adheight = 0;
            adheight = Fun.Toint(adheight_txt.Text);
            // Width, height and sort order are ints concatenated into the SQL text, while the
            // three text fields are bound parameters. For example, width 300, height 250 and sort
            // 0 end the statement with "300,250,0 )".
            string strSql = "insert into mvc_adtype (classname,classen,classdes,adwidth,adheight,sortid) values (@classname,@classen,@classdes," + adwidth + "," + adheight + "," + sortid + " )";
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter("@classname", classname),
                new SqlParameter("@classen", classen),
                new SqlParameter("@classdes", classdes)
            };
            DB.ExecuteNonQuery(strSql, parms);
            Response.Write("<script>alert('广告位置添加成功！');this.location.href='Adtypemanage.aspx';</script>");
            Response.End();


        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("adminedit", "Adtypemanage.aspx");
            // int.Parse throws if the hidden id is empty, so this handler expects the page to have
            // been opened in edit mode.
            int id = int.Parse(id_txt.Value);
            string classname = "", classen = "", classdes = "";
            classname = FeiShareLibrary.Fun.userrep(classname_txt.Text);
            classen = FeiShareLibrary.Fun.userrep(classen_txt.Text);
            classdes = FeiShareLibrary.Fun.haorep(classdes_txt.Text);

            int adwidth = 0;
            adwidth = Fun.Toint(adwidth_txt.Text);
            int adheight = 0;
            adheight = Fun.Toint(adheight_txt.Text);

            string action = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                sortid = Fun.Toint(sortid_txt.Text);
            }
            // Only the "edit" action value leads to an update; any other value writes nothing and
            // the page renders normally.
            if (action == "edit")
            {
                string strSql = "update  mvc_adtype set classname=@classname,classen=@classen,classdes=@classdes,adwidth=" + adwidth + ",adheight=" + adheight + ",sortid=" + sortid + " where id= " + id;
                SqlParameter[] parms = new SqlParameter[] {
                    new SqlParameter("@classname", classname),
                    new SqlParameter("@classen", classen),
                    new SqlParameter("@classdes", classdes)
                };
                DB.ExecuteNonQuery(strSql, parms);
                Response.Write("<script>alert('广告位置修改成功！');this.location.href='Adtypemanage.aspx';</script>");
                Response.End();

            }


        }

    }
}
