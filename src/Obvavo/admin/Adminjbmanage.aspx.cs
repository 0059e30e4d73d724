/*
 * Lists, adds, edits and deletes the rows of mvc_adminjb, where each row holds a name, ten on/off
 * flags and a comma-separated list of menu ids. Page_Load rebinds the paged grid on every request
 * and builds the menu checkbox tree from mvc_adminmenu only on the first request, through the
 * recursive Menu method. haoedit copies one row into the checkboxes and ticks the matching tree
 * nodes through MenuSelect. It also stores the row id in Edit.CommandArgument, which Edit_Click
 * later reads back. Add_Click and Edit_Click turn the checkboxes into 0 or 1 and join the checked
 * node values with commas before writing. Each write ends with a script alert that reloads the
 * page.
 */
using System;
using System.Data;

using System.Data.SqlClient;
using FeiShareLibrary;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Mvcbll;

namespace Obvavo.admin
{
    /// <summary>
    /// Adminjbmanage 的摘要说明。
    /// </summary>
    public partial class Adminjbmanage : System.Web.UI.Page
    {
        /// <summary>
        /// Returns the page's master cast to Admin; an explicit cast like this throws if the page
        /// runs under a master of another type.
        /// </summary>
        public new Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }
        #region 窗体加载时
        /// <summary>
        /// 窗体加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Runs the "adminsee" check first, before the grid binds or the tree is built.
            Mvc_adminjbbll.Verifi("adminsee");

            //添加跳页的提交验证
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // Binds on every request, postbacks included, which resets the form to add mode; event
            // handlers such as haoedit run after Page_Load and can then switch it to edit mode.
            GridView1ToSource();
            // The tree is built once; on postbacks it comes back from view state, so the nodes the
            // user ticked are still checked when Add_Click or Edit_Click reads CheckedNodes.
            if (!IsPostBack)
            {
                TreeView1.ShowCheckBoxes = TreeNodeTypes.All;
                // Parent id 0 with a null node builds the top-level entries, and Menu recurses
                // from there.
                Menu(0, null);//添加第一级
            }


        }
        #endregion


        #region 绑定数据
        //需要绑定的数据
        private void GridView1ToSource()
        {
            //需要绑定的数据


            string sqladd = "";


            string stringoption = " ";

            string strsql = "select id,jbname,haosee,haoadd,haoedit,haomove,haodel,adminsee,adminadd,adminedit,admindel,ismanage from mvc_adminjb where 1=1  order by id  ";
            ;

            strsql = strsql + sqladd + stringoption;

            // Loads the whole table; the GridView then shows only the slice for its current
            // PageIndex.
            DataSet da = DB.ExecuteDataset(strsql, null);
            GridView1.DataSource = da;
            GridView1.DataBind();
            // This is the total number of rows in the table, not the number shown on the current
            // page.
            int recordsnum = da.Tables[0].Rows.Count;
            ShowPageStatus(recordsnum);

            // Puts the form in add mode by default; haoedit reverses these four settings.
            Add.Visible = true;
            Edit.Visible = false;
            Label1.Visible = true;
            Label2.Visible = false;


        }

        #endregion

        
        #region 显示页面状态
        /// <summary>
        /// The 1-based page number is PageIndex + 1; for example, 25 records with a page size of 10
        /// give a PageCount of 3, and PageIndex 2 is shown as page 3.
        /// </summary>
        private void ShowPageStatus(int nRecords)//显示页面状态
        {
            Message.Text = "共有<b><FONT color= #ff0000> " + nRecords + " </FONT></b>笔数据记录。"
                + "总共有<b><FONT color= #ff0000> " + GridView1.PageCount + " </FONT></b>页，目前是第<b><FONT color= #ff0000> "
                + (GridView1.PageIndex + 1) + " </FONT></b>页。";
        }
        #endregion

        #region GridView1页码改变
        /// <summary>
        /// GridView1页码改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void haopage(object sender, GridViewPageEventArgs e)
        {
            // Page_Load already bound with the old index, so the grid is rebound here to show the
            // new page and refresh the status text.
            GridView1.PageIndex = e.NewPageIndex;
            GridView1ToSource();
        }
        #endregion
        #region 修改管理级别
        /// <summary>
        /// Fills the form from the chosen row so that Edit_Click can save it, without letting the
        /// grid go into inline edit mode.
        /// </summary>
        protected void haoedit(object sender, GridViewEditEventArgs e)
        {
            //添加按钮显示或隐藏设定
            //赋值给相应表单

            Mvc_adminjbbll.Verifi("haosee");


            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;

            #region gridview赋值给表单

            // Reads the row key from the grid's DataKeys and casts it to int, so the key field
            // must be an int column.
            int idthis = (int)GridView1.DataKeys[e.NewEditIndex].Value;
            string jbname;
            
            // The flags start as false and stay false if the query returns no row, in which case
            // the form is left unchanged.
            bool haosee = false;
            bool haoadd = false;
            bool haoedit = false;
            bool haomove = false;
            bool haodel = false;
            bool adminsee = false;
            bool adminadd = false;
            bool adminedit = false;
            bool admindel = false;
            bool ismanage = false;

            string stringsql = "select jbname,haosee,haoadd,haoedit,haomove,haodel,adminsee,adminadd,adminedit,admindel,ismanage,menus  from mvc_adminjb where id=@id ";
                   
            SqlParameter[] pm = new SqlParameter[1] {
                    new SqlParameter("@id", SqlDbType.Int)};
            pm[0].Value = idthis;
                DataTable myds2 = DB.ExecuteReader(stringsql, pm);
                try
                {

                    // Matches on id, so at most one row is expected.
                    foreach (DataRow ss in myds2.Rows)
                    {
                        jbname = ss.ItemArray[0].ToString();
                        jbname_txt.Text = jbname;
                        // A database NULL arrives as DBNull, whose ToString() is "", so NULL and
                        // empty values both count as false; only filled values go through
                        // Convert.ToBoolean.
                        if (ss.ItemArray[1] != null && ss.ItemArray[1].ToString() != "")
                        {
                            haosee = Convert.ToBoolean(ss.ItemArray[1]);
                        }
                        else
                        {
                            haosee = false;
                        }
                        if (ss.ItemArray[2] != null && ss.ItemArray[2].ToString() != "")
                        {
                            haoadd = Convert.ToBoolean(ss.ItemArray[2]);
                        }
                        else
                        {
                            haoadd = false;
                        }
                        if (ss.ItemArray[3] != null && ss.ItemArray[3].ToString() != "")
                        {
                            haoedit = Convert.ToBoolean(ss.ItemArray[3]);
                        }
                        else
                        {
                            haoedit = false;
                        }

                        if (ss.ItemArray[4] != null && ss.ItemArray[4].ToString() != "")
                        {
                            haomove = Convert.ToBoolean(ss.ItemArray[4]);
                        }
                        else
                        {
                            haomove = false;
                        }

                        if (ss.ItemArray[5] != null && ss.ItemArray[5].ToString() != "")
                        {
                            haodel = Convert.ToBoolean(ss.ItemArray[5]);
                        }
                        else
                        {
                            haodel = false;
                        }

                        if (ss.ItemArray[6] != null && ss.ItemArray[6].ToString() != "")
                        {
                            adminsee = Convert.ToBoolean(ss.ItemArray[6]);
                        }
                        else
                        {
                            adminsee = false;
                        }

                        if (ss.ItemArray[7] != null && ss.ItemArray[7].ToString() != "")
                        {
                            adminadd = Convert.ToBoolean(ss.ItemArray[7]);
                        }
                        else
                        {
                            adminadd = false;
                        }

                        if (ss.ItemArray[8] != null && ss.ItemArray[8].ToString() != "")
                        {
                            adminedit = Convert.ToBoolean(ss.ItemArray[8]);
                        }
                        else
                        {
                            adminedit = false;
                        }

                        if (ss.ItemArray[9] != null && ss.ItemArray[9].ToString() != "")
                        {
                            admindel = Convert.ToBoolean(ss.ItemArray[9]);
                        }
                        else
                        {
                            admindel = false;
                        }

                        if (ss.ItemArray[10] != null && ss.ItemArray[10].ToString() != "")
                        {
                            ismanage = Convert.ToBoolean(ss.ItemArray[10]);
                        }
                        else
                        {
                            ismanage = false;
                        }


                        haosee_txt.Checked = haosee;
                        haoadd_txt.Checked = haoadd;
                        haoedit_txt.Checked = haoedit;
                        haomove_txt.Checked = haomove;
                        haodel_txt.Checked = haodel;
                        adminsee_txt.Checked = adminsee;
                        adminadd_txt.Checked = adminadd;
                        adminedit_txt.Checked = adminedit;
                        admindel_txt.Checked = admindel;
                        ismanage_txt.Checked = ismanage;
                        
                        // The menus column holds the allowed menu ids, separated by commas.
                        string somenus = ss.ItemArray[11].ToString();
                        string somenus2 = "";


                        // Wrapping the list and each id in commas makes the Contains test match
                        // whole ids only; for example, "3,15" becomes ",3,15,", which contains
                        // ",15," but not ",5,".
                        string somenus3 = "," + somenus + ",";//强制转换为字符串
                        TreeNodeCollection aa = TreeView1.Nodes;//获得第一级
                        // Checks or clears each top-level node, then MenuSelect applies the same
                        // test to all of its descendants.
                        foreach (TreeNode ee in aa)
                        {
                            somenus2 = "," + ee.Value + ",";//转换为相同格式

                            if (somenus3.Contains(somenus2))
                            {
                                ee.Checked = true;
                            }
                            else
                            {
                                ee.Checked = false;
                            }
                            MenuSelect(somenus3, ee);
                        }

                        // Keeps the id on the Edit button so that Edit_Click knows which row to
                        // update after the postback.
                        Edit.CommandArgument = idthis.ToString();
                    }
                }
                finally
                {
                    // Disposes the table even if a conversion above throws.
                    myds2.Dispose();
                }
            
           

            #endregion



        }
        #endregion
        #region 删除
        //删除
        protected void Haodel(object sender, GridViewDeleteEventArgs e)
        {
            // Both the FreeLimit check and the "ismanage" check run before the row is deleted.
            VersionLimit.FreeLimit("Adminjbmanage.aspx", "当前版本不支持级别权限管理!", "4");
            Mvc_adminjbbll.Verifi("ismanage");

            // Takes the key of the row whose delete command fired.
            int id = (int)GridView1.DataKeys[e.RowIndex].Value;
            //删除的语句


            string haodelstring = "delete from mvc_adminjb where id=@id ";
            
            SqlParameter[] param = new SqlParameter[1] {
                    new SqlParameter("@id", SqlDbType.Int)};
            param[0].Value = id;
            DB.ExecuteNonQuery(haodelstring, param);

            // The script reloads the page so the grid is rebound without the deleted row.
            Response.Write("<script>alert('管理级别删除成功！');this.location.href='Adminjbmanage.aspx';</script>");
        }
        #endregion
        #region 添加新的管理级别
        #region 添加button
        /// <summary>
        /// Inserts a new row built from the form's current state.
        /// </summary>
        protected void Add_Click(object sender, System.EventArgs e)
        {
            VersionLimit.FreeLimit("Adminjbmanage.aspx", "当前版本不支持级别权限管理!", "4");
            Mvc_adminjbbll.Verifi("ismanage");

            string jbname = Fun.userrep(jbname_txt.Text);

            int haosee = 0;
            int haoadd = 0;
            int haoedit = 0;
            int haomove = 0;
            int haodel = 0;

            int adminsee = 0;
            int adminadd = 0;
            int adminedit = 0;
            int admindel = 0;
            int ismanage = 0;

            // Convert.ToUInt16 turns true into 1 and false into 0, so only these two digits are
            // placed in the SQL text below.
            haosee = Convert.ToUInt16(haosee_txt.Checked);
            haoadd = Convert.ToUInt16(haoadd_txt.Checked);
            haoedit = Convert.ToUInt16(haoedit_txt.Checked);
            haomove = Convert.ToUInt16(haomove_txt.Checked);
            haodel = Convert.ToUInt16(haodel_txt.Checked);

            adminsee = Convert.ToUInt16(adminsee_txt.Checked);
            adminadd = Convert.ToUInt16(adminadd_txt.Checked);
            adminedit = Convert.ToUInt16(adminedit_txt.Checked);
            admindel = Convert.ToUInt16(admindel_txt.Checked);
            ismanage = Convert.ToUInt16(ismanage_txt.Checked);
            //取"允许管理的栏目"

            string somenus = string.Empty;
            // Because ShowCheckBoxes is All, CheckedNodes includes checked nodes at every depth,
            // not just leaves.
            TreeNodeCollection allchecked = TreeView1.CheckedNodes;
            foreach (TreeNode rr in allchecked)
            {
                // Joins the values with a trailing comma; for example, nodes 3 and 15 give
                // "3,15,", and the next step cuts this to "3,15".
                somenus = somenus + rr.Value + ",";
            }
            // With nothing checked the string stays empty, and an empty menus value is stored.
            if (somenus.Length > 0)
            {
                somenus = somenus.Substring(0, somenus.Length - 1);
            }




            // The flags are written in as literal 0 or 1, while the name and the menu list go in
            // as parameters.
            string addsql = "insert into mvc_adminjb (jbname,haosee,haoadd,haoedit,haomove,haodel,adminsee,adminadd,adminedit,admindel,ismanage,menus) values (@jbname," + haosee + "," + haoadd + "," + haoedit
                    + "," + haomove + "," + haodel + "," + adminsee + "," + adminadd + "," + adminedit +
                        "," + admindel + "," + ismanage + ",@menus)";

            SqlParameter[] addparam = new SqlParameter[2] {
                    new SqlParameter("@jbname", SqlDbType.NVarChar),
                    new SqlParameter("@menus", SqlDbType.VarChar)};
            addparam[0].Value = jbname;
            addparam[1].Value = somenus;

            DB.ExecuteNonQuery(addsql, addparam);

            addsql = null;
            Response.Write("<script>alert('管理级别添加成功！');this.location.href='Adminjbmanage.aspx';</script>");
        }
        #endregion
        #endregion
        #region 修改button
        /// <summary>
        /// Updates the row whose id haoedit stored in Edit.CommandArgument, using the same
        /// form-to-value rules as Add_Click.
        /// </summary>
        protected void Edit_Click(object sender, System.EventArgs e)
        {
            VersionLimit.FreeLimit("Adminjbmanage.aspx", "当前版本不支持级别权限管理!", "4");
            Mvc_adminjbbll.Verifi("ismanage");

            string jbname = Fun.userrep(jbname_txt.Text);

            int haosee = 0;
            int haoadd = 0;
            int haoedit = 0;
            int haomove = 0;
            int haodel = 0;

            int adminsee = 0;
            int adminadd = 0;
            int adminedit = 0;
            int admindel = 0;
            int ismanage = 0;

            haosee = Convert.ToUInt16(haosee_txt.Checked);
            haoadd = Convert.ToUInt16(haoadd_txt.Checked);
            haoedit = Convert.ToUInt16(haoedit_txt.Checked);
            haomove = Convert.ToUInt16(haomove_txt.Checked);
            haodel = Convert.ToUInt16(haodel_txt.Checked);

            adminsee = Convert.ToUInt16(adminsee_txt.Checked);
            adminadd = Convert.ToUInt16(adminadd_txt.Checked);
            adminedit = Convert.ToUInt16(adminedit_txt.Checked);
            admindel = Convert.ToUInt16(admindel_txt.Checked);
            ismanage = Convert.ToUInt16(ismanage_txt.Checked);
            //取"允许管理的栏目"

            string somenus = string.Empty;
            TreeNodeCollection allchecked = TreeView1.CheckedNodes;
            foreach (TreeNode rr in allchecked)
            {
                somenus = somenus + rr.Value + ",";
            }
            if (somenus.Length > 0)
            {
                somenus = somenus.Substring(0, somenus.Length - 1);
            }


            // As in Add_Click, the flags are literal 0 or 1, and the name, menus and id are bound
            // as parameters.
            string editsql = "update mvc_adminjb set jbname=@jbname" +
               ",haosee=" + haosee + ",haoadd=" + haoadd + ",haoedit=" + haoedit
                   + ",haomove=" + haomove + ",haodel=" + haodel + ",adminsee=" + adminsee + ",adminadd=" + adminadd + ",adminedit=" + adminedit +
                       ",admindel=" + admindel + ",ismanage=" + ismanage + ",menus=@menus"
                   + " where id=@id";

            SqlParameter[] editparam = new SqlParameter[3] {
                    new SqlParameter("@jbname", SqlDbType.NVarChar),
                    new SqlParameter("@menus", SqlDbType.VarChar),
                    new SqlParameter("@id", SqlDbType.Int)};
            editparam[0].Value = jbname;
            editparam[1].Value = somenus;
            // The id comes back from the button's CommandArgument, which haoedit set.
            editparam[2].Value = Fun.Toint(Edit.CommandArgument);

            DB.ExecuteNonQuery(editsql, editparam);
            editsql = null;
            Response.Write("<script>alert('管理级别修改成功！');this.location.href='Adminjbmanage.aspx';</script>");

        }

        #endregion



        #region 跳页
        //跳页
        protected void Submithao_Click(object sender, System.EventArgs e)
        {
            //添加跳页的提交验证
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            //跳页代码
            string strpage = "";
            // Page numbers typed by the user are 1-based.
            strpage = gopage.Text.ToString();
            if (strpage.Length > 0)
            {
                int pagenum = FeiShareLibrary.Fun.Toint(strpage);
                // A value of 0 from Fun.Toint rebinds without changing the page.
                if (pagenum == 0)
                {
                    GridView1ToSource();
                    return;
                }
                // Converts to the grid's 0-based index; for example, an entry of 3 becomes
                // PageIndex 2.
                GridView1.PageIndex = pagenum - 1;
                GridView1ToSource();
            }
            else
            {
                // An empty box shows an alert and sends the browser back one step.
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }
        #endregion



        
        #region 绑定菜单

        #region 更改选中的管理栏目
        /// <summary>
        /// 更改选中的管理栏目
        /// </summary>
        /// <param name="somenus"></param>
        /// <param name="rr"></param>
        protected void MenuSelect(string somenus, TreeNode rr)
        {
            // Walks the tree depth-first, checking each child whose ",id," occurs in the
            // comma-wrapped list and clearing the others.
            string somenus2 = "";
            TreeNodeCollection aa = rr.ChildNodes;//获得子节点
            foreach (TreeNode ee in aa)
            {
                somenus2 = "," + ee.Value + ",";//转换为相同格式

                if (somenus.Contains(somenus2))
                {
                    ee.Checked = true;
                }
                else
                {
                    ee.Checked = false;
                }
                MenuSelect(somenus, ee);
            }
        }
        #endregion
        #region 绑定树形菜单
        /// <summary>
        /// 绑定树形菜单,初始参数的值
        /// </summary>
        /// <param name="parentid">0</param>
        /// <param name="rr">null</param>
        protected void Menu(int parentid, TreeNode rr)
        {


            // Reads the direct children of parentid in sortid order; each child then triggers its
            // own query for its children.
            string strsql = "select id,classname,classdes,parentid,depth,parentpath,sortid from mvc_adminmenu where parentid=" + parentid + " order by sortid ";
            using (DataTable mydr = DB.ExecuteReader(strsql, null))
            {
                if (mydr != null && mydr.Rows.Count > 0)
                {


                    int num = 0;
                    int new_id = 0;
                    TreeNode nn;
                    foreach (DataRow ss in mydr.Rows)
                    {

                        num++;
                        new_id = int.Parse(ss.ItemArray[0].ToString());

                        nn = new TreeNode();
                        nn.Text = ss.ItemArray[1].ToString();
                        nn.Value = new_id.ToString();
                        // Clicking a node expands it instead of posting back a selection, and
                        // every node starts out expanded.
                        nn.SelectAction = TreeNodeSelectAction.Expand;
                        nn.Expanded = true;

                        //往树中添加节点
                        if (rr == null)
                        {
                            TreeView1.Nodes.Add(nn);
                        }
                        else
                        {
                            rr.ChildNodes.Add(nn);
                        }

                        // Nodes of the first level get the open-folder icon, and deeper nodes get
                        // the leaf icon.
                        if (parentid == 0)
                        {
                            nn.ImageUrl = Fun.Webdirectory + Fun.ManageDirectory + "/images/tree/folderopen.gif";
                        }
                        else
                        {
                            nn.ImageUrl = Fun.Webdirectory + Fun.ManageDirectory + "/images/tree/leaf.gif";
                        }
                        // Recursion depth follows the depth of the menu tree; the parentid links
                        // must form a tree, because a cycle would recurse without end.
                        Menu(new_id, nn);
                    }
                }
            }

        }
        #endregion

        #endregion
    }
}
