/*
 * Admin page for adding, editing and deleting rows of mvc_corp, which form a tree of columns.
 * Page_Load runs on every request and first passes the web directory and editor settings to the
 * upload and editor controls. On the first GET it handles action=del by deleting the row and
 * ending the response. Otherwise it fills the parent dropdown from parentid, and for action=edit
 * it loads the row into the form. The hidden fields depth_txt, action_txt and id_txt carry the
 * depth, mode and id into the postback that Add_Click or Edit_Click handles.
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
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Corpadd : Page
    {
        /// <summary>
        /// Casts the page's master to Admin; the cast throws InvalidCastException if the page is
        /// hosted by a different master type.
        /// </summary>
        public Admin Master
        {
            get { return (Admin)base.Master; }

        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, postbacks included, because the page's Load runs before its
            // child controls' Load and the controls need Webd by then.
            Up1.Webd = Fun.Webdirectory;
            Uponepic1.Webd = Fun.Webdirectory;
            Upmappic1.Webd = Fun.Webdirectory;
            content_txt.Width = Unit.Percentage(99);
            content_txt.Heightpx = "320";
            content_txt.Upfile = Fun.Webdirectory + "editors/uploadinc/CorpUp.aspx";


            // Query-string handling runs only on the first GET; on a postback the controls keep
            // their values from view state and form data.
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
                    // Int32.Parse throws FormatException when id is not numeric, so only an
                    // integer id reaches the del and edit branches.
                    id = Int32.Parse(Request.QueryString["id"].ToString());
                }
                //删除
                if (action == "del" && id!=0)
                {
                    // Called with the delete permission key before the row is removed.
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Corpmanage.aspx");
                    string sql = "delete from mvc_corp where id=@id ";
                    SqlParameter[] parameters ={
                        new SqlParameter("@id",SqlDbType.Int),
                    };
                    parameters[0].Value = id; 
                    DB.ExecuteNonQuery(sql, parameters);

                    Response.Write("<script>alert('栏目删除成功！');this.location.href='Corpmanage.aspx';</script>");
                    // Ending the response stops Page_Load here, so a deleted id never reaches the
                    // form-filling code below.
                    Response.End();
                }

                string classnames = "";
                //如果是下级栏目，显示上级栏目名.
                if (Request.QueryString["parentid"] != null)
                {
                    // The child's depth is the parent's depth plus one: a parent at depth 2 shows
                    // "(3级栏目）" and puts 3 into depth_txt for Add_Click to store.
                    int parentid = Int32.Parse(Request.QueryString["parentid"].ToString());
                    int parentdepth = 0;
                    string sql1 = "select classname,depth,parentpath from mvc_corp  where id=@id ";
                    SqlParameter[] parameters1 ={
                        new SqlParameter("@id",SqlDbType.Int),
                    };
                    parameters1[0].Value = parentid;
                    DataTable dtspec1 = DB.ExecuteReader(sql1, parameters1);
                    try
                    {
                        if (dtspec1 != null && dtspec1.Rows.Count > 0)
                        {
                            foreach (DataRow dr1 in dtspec1.Rows)
                            {
                                classnames = dr1.ItemArray[0].ToString();
                                parentdepth = Int32.Parse(dr1.ItemArray[1].ToString());
                                parentdepth++;
                                show_txt.Text = "(" + parentdepth.ToString() + "级栏目）";
                                depth_txt.Value = parentdepth.ToString();
                                // The dropdown gets a single item, the parent's name with its id
                                // as value, inserted at index 0.
                                parentid_txt.Items.Insert(0, new ListItem(classnames, parentid.ToString()));
                            }
                        }
                        else
                        {
                            // An unknown parentid falls back to the root item, value 0, and
                            // depth_txt keeps its markup value.
                            parentid_txt.Items.Insert(0, new ListItem("根级栏目", "0"));
                        }
                    }
                    finally
                    {
                        if (dtspec1 != null)
                        {
                            dtspec1.Dispose();
                        }
                    }
                }
                else
                {
                    // The root item's value "0" is what Add_Click parses as parentid when no
                    // parent was given.
                    parentid_txt.Items.Insert(0, new ListItem("根级栏目", "0"));
                }

                // Add mode is the default; the edit branch below swaps the title and the visible
                // button.
                Literal1.Text = "栏目添加";
                Edit.Visible = false;
                
                //加载信息
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "栏目修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    // The column order of this select fixes the ItemArray indexes used below: 0
                    // classname through 7 referurl, 8 map1 and 9 map2.
                    string sql = "select classname,classen,classkey,classdes,[content],sortid,isrefer,referurl,map1,map2 from mvc_corp  where id= @id ";
                    SqlParameter[] parameters ={
                        new SqlParameter("@id",SqlDbType.Int),
                    };
                    parameters[0].Value = id;
                    DataTable dtspec = DB.ExecuteReader(sql, parameters);
                    try
                    {
                        if (dtspec != null && dtspec.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtspec.Rows)
                            {
                                classname_txt.Text = dr.ItemArray[0].ToString();
                                classen_txt.Text = dr.ItemArray[1].ToString();
                                classkey_txt.Text = dr.ItemArray[2].ToString();
                                classdes_txt.Text = dr.ItemArray[3].ToString();
                                content_txt.Text = dr.ItemArray[4].ToString();
                                sortid_txt.Text = dr.ItemArray[5].ToString();

                                Mvc_corppic mpic = new Mvc_corppic();
                                // The picture ids already linked to this id go to Up1 so that the
                                // uploader shows them.
                                string picids = mpic.Picids(id);
                                Up1.Picids = picids;

                                // map1 goes to the map control and map2 to the single-picture
                                // control, matching the map1 and picurl arguments passed to Update
                                // in Edit_Click.
                                Upmappic1.Map = dr.ItemArray[8].ToString();
                                Uponepic1.Picurl = dr.ItemArray[9].ToString();
                                bool isrefer = false;
                                if (dr.ItemArray[4] == null || dr.ItemArray[6].ToString() == "")
                                {
                                    isrefer = false;
                                }
                                else
                                {
                                    isrefer = Convert.ToBoolean(dr.ItemArray[6]);
                                }
                                isrefer_txt.Checked = isrefer;
                                referurl_txt.Value = dr.ItemArray[7].ToString();
                            }
                        }
                    }
                    finally
                    {
                        if (dtspec != null)
                        {
                            dtspec.Dispose();
                        }
                    }
                    // These hidden fields are the only way Edit_Click learns the mode and the id
                    // on postback.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
            }
        }

        /// <summary>
        /// Inserts a new row from the form, fetches the new id, updates its parent path and links
        /// any uploaded pictures to it, in that order, because the later steps need the new id.
        /// </summary>
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd", "Corpmanage.aspx");
            // The value is "0" for the root item, or the parent id inserted in Page_Load.
            int parentid = Int32.Parse(parentid_txt.SelectedValue);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            string classkey = Fun.haorep(classkey_txt.Text);
            string content = content_txt.Text;
            // Only the editor content goes through ClearHTML; the text fields use userrep or
            // haorep instead.
            content = Fun.ClearHTML(content);
            int isshow = 0;
            // The checkbox becomes 0 or 1 and is passed in the isshow slot of Insert.
            isshow = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;

            int sortid = 0;
            // An empty sort order becomes 0, while non-numeric text makes Int32.Parse throw.
            if (sortid_txt.Text != "")
            {
                sortid = Int32.Parse(sortid_txt.Text);
            }
            int depth=0;
            // depth_txt was filled from the parent in Page_Load; empty means 0.
            if (depth_txt.Value != "")
            {
                depth = Int32.Parse(depth_txt.Value);
            }
            string map1 = Upmappic1.Map;
            string picurl = Uponepic1.Picurl;
            Mvc_corp cor = new Mvc_corp();
            cor.Insert(classname,classen,classkey,classdes,content,map1,picurl,parentid,depth,sortid,isshow,referurl);
            // The id from Topid is taken as the new row's id for both UpdateParentpath and the
            // picture linking.
            int newid = cor.Topid();
            cor.UpdateParentpath(newid);

            Mvc_corppic picall = new Mvc_corppic();
            string ids = "";
            ids = Up1.Picids;
            // Pictures are relinked only when the uploader reports some ids.
            if (ids != "")
            {
                picall.UpdateCorpid(newid, ids);
            }
            
            // No Response.End follows, so the page still renders after the alert script.
            Response.Write("<script>alert('栏目添加成功！');this.location.href='Corpmanage.aspx';</script>");

        }

        /// <summary>
        /// Updates the row whose id was stored in id_txt, using the same field cleaning as
        /// Add_Click; parent and depth are not passed to Update.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {

            Mvc_adminjbbll.Verifi("haoedit", "Corpmanage.aspx");
            // id_txt is set only in edit mode; when it is empty Int32.Parse throws.
            int id = Int32.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            string classkey = Fun.haorep(classkey_txt.Text);
            string content = content_txt.Text;
            content = Fun.ClearHTML(content);
            int isshow = 0;
            isshow = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;
            string actionall = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                sortid = Int32.Parse(sortid_txt.Text);
            }
            // Nothing is written unless Page_Load stored "edit" in action_txt.
            if (actionall == "edit")
            {
                string map1 = Upmappic1.Map;
                string picurl = Uponepic1.Picurl;
                Mvc_corp cor = new Mvc_corp();
                cor.Update(classname, classen,  classkey,classdes,  content, map1, picurl, sortid,isshow,referurl, id);
                // The parent path is recomputed after every update.
                cor.UpdateParentpath(id);

                Mvc_corppic picall = new Mvc_corppic();
                string ids = "";
                ids = Up1.Picids;
                if (ids != "")
                {
                    picall.UpdateCorpid(id, ids);
                }
                Response.Write("<script>alert('栏目修改成功！');window.location.href='Corpmanage.aspx';</script>");
            }

        }
    }
}
