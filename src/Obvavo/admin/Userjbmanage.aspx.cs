/*
 * Manages the rows of mvc_userjb, each holding a level name and seven bit flags, through one
 * GridView and one form. Page_Load rebinds the whole table on every request, postbacks included,
 * which also resets the form to add mode before any event handler runs. haoedit then loads one row
 * into the form and switches it to edit mode, storing the row id in Edit.CommandArgument for
 * Edit_Click. Add_Click inserts a row and Haodel deletes one. Each of these four handlers first
 * calls Mvc_adminjbbll.Verifi with its own right name, and the three write handlers end with a
 * script that reloads the page.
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

using Mvccom;

namespace Obvavo.admin
{
    public class Userjbmanage : System.Web.UI.Page
    {
        protected GridView GridView1;
        protected Label Message;
        protected TextBox gopage;
        protected Button Submithao;
        protected HtmlGenericControl Label1;
        protected HtmlGenericControl Label2;
        protected TextBox jbname_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected CheckBox haoadd_txt;
        protected CheckBox haoedit_txt;
        protected CheckBox haodel_txt;
        protected CheckBox haomove_txt;
        protected CheckBox haofp_txt;
        protected CheckBox ismanage_txt;
        protected CheckBox delmanage_txt;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        public Admin Master {
            get { return ((Admin)base.Master); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The onclick check on the go-to-page button is reattached on every request.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // Binding on every request keeps the grid filled for paging, edit and delete events,
            // and the handlers then adjust the state.
            GridView1ToSource();
        }

        //绑定GridView
        private void GridView1ToSource()
        {
            string strWhere = "";

            string strOrder = " ";
 

            //'---- 以下代码是执行数据绑定 ----
            string strsql = "select id,jbname,haoadd,haoedit,haodel,haomove,haofp,ismanage,delmanage from mvc_userjb where 1=1 order by id  ";
            // strWhere is empty and strOrder is a single space, so the text after "order by id" is
            // unchanged.
            strsql = strsql + strWhere + strOrder;

            DataSet ds = DB.ExecuteDataset(strsql, null);

            GridView1.DataSource = ds;
            GridView1.DataBind();

            // The full table is loaded, so the grid pages the rows in memory and this is the total
            // across all pages.
            int itotal = ds.Tables[0].Rows.Count;

            ShowPageStatus(itotal);

            // Every bind switches the form back to add mode; only haoedit turns edit mode on.
            Add.Visible = true;
            Edit.Visible = false;
            Label1.Visible = true;
            Label2.Visible = false;

        }
        //显示记录信息
        private void ShowPageStatus(int nRecords)
        {
            // PageIndex is zero-based, so 1 is added to show the current page number.
            Message.Text = "共有<b><FONT color= #ff0000> " + nRecords + " </FONT></b>笔数据记录。" + "总共有<b><FONT color= #ff0000> " + GridView1.PageCount + " </FONT></b>页，" + "目前是第<b><FONT color= #ff0000> " + (GridView1.PageIndex + 1) + " </FONT></b>页。";

        }

        //换页
        protected void haopage(object sender, GridViewPageEventArgs e)
        {
            // The new index must be set before rebinding so the grid renders that page.
            GridView1.PageIndex = e.NewPageIndex;
            GridView1ToSource();
        }


        #region 编辑
        protected void haoedit(object sender, GridViewEditEventArgs e)
        {
            Mvc_adminjbbll.Verifi("haosee");
           
            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;
    
            // The data key must hold an int; any other type makes this cast throw
            // InvalidCastException.
            int id = (int)GridView1.DataKeys[e.NewEditIndex].Value;
            string jbname;
            bool haoadd = false;
            bool haoedit = false;
            bool haodel = false;
            bool haomove = false;
            bool haofp = false;
            bool ismanage = false;
            bool delmanage = false;

            string sqlr = "select jbname,haoadd,haoedit,haodel,haomove,haofp,ismanage,delmanage from mvc_userjb where id=" + id + " ";
            // The DataTable is disposed when the using block ends.
            using (DataTable rsdt = DB.ExecuteReader(sqlr, null))
            {
            foreach (DataRow row in rsdt.Rows)
            {
                jbname = row.ItemArray[0].ToString();
                jbname_txt.Text = jbname;
                // A null or DBNull column (DBNull.ToString() gives "") counts as false; anything
                // else goes through Convert.ToBoolean. The same rule applies to all seven flags.
                if (row.ItemArray[1] == null || row.ItemArray[1].ToString() == "")
                {
                    haoadd = false;
                }
                else
                {
                    haoadd = System.Convert.ToBoolean(row.ItemArray[1]);
                }

                if (row.ItemArray[2] == null || row.ItemArray[2].ToString() == "")
                {
                    haoedit = false;
                }
                else
                {
                    haoedit = System.Convert.ToBoolean(row.ItemArray[2]);
                }

                if (row.ItemArray[3] == null || row.ItemArray[3].ToString() == "")
                {
                    haodel = false;
                }
                else
                {
                    haodel = System.Convert.ToBoolean(row.ItemArray[3]);
                }

                if (row.ItemArray[4] == null || row.ItemArray[4].ToString() == "")
                {
                    haomove = false;
                }
                else
                {
                    haomove = System.Convert.ToBoolean(row.ItemArray[4]);
                }

                if (row.ItemArray[5] == null || row.ItemArray[5].ToString() == "")
                {
                    haofp = false;
                }
                else
                {
                    haofp = System.Convert.ToBoolean(row.ItemArray[5]);
                }

                if (row.ItemArray[6] == null || row.ItemArray[6].ToString() == "")
                {
                    ismanage = false;
                }
                else
                {
                    ismanage = System.Convert.ToBoolean(row.ItemArray[6]);
                }

                if (row.ItemArray[7] == null || row.ItemArray[7].ToString() == "")
                {
                    delmanage = false;
                }
                else
                {
                    delmanage = System.Convert.ToBoolean(row.ItemArray[7]);
                }

                haoadd_txt.Checked = haoadd;
                haoedit_txt.Checked = haoedit;
                haodel_txt.Checked = haodel;
                haomove_txt.Checked = haomove;
                haofp_txt.Checked = haofp;
                ismanage_txt.Checked = ismanage;
                delmanage_txt.Checked = delmanage;

                // The Button keeps CommandArgument in view state, so Edit_Click receives this id
                // on the next postback.
                Edit.CommandArgument = id.ToString();

            }
            }


        }
        #endregion

        #region 删除
        //数据绑定事件
        protected void Haodel(object sender, GridViewDeleteEventArgs e)
        {
            // Deleting needs the admindel right, which is separate from the adminadd and adminedit
            // rights used below.
            Mvc_adminjbbll.Verifi("admindel");
            string sql = "delete from mvc_userjb where id=" + (int)GridView1.DataKeys[e.RowIndex].Value + "";
            DB.ExecuteNonQuery(sql,null);

            Response.Write("<script>alert('用户级别删除成功！');this.location.href='Userjbmanage.aspx';</script>");
        }
        #endregion

        
        #region 添加
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminadd");
            // The name passes through Fun.userrep before it is quoted into the SQL.
            string jbname = Fun.userrep(jbname_txt.Text);
            int haoadd = 0;
            int haoedit = 0;
            int haodel = 0;
            int haomove = 0;
            int haofp = 0;
            int ismanage = 0;
            int delmanage = 0;
            // Convert.ToUInt16(bool) gives 1 for a ticked box and 0 otherwise, which matches the
            // bit columns.
            haoadd = System.Convert.ToUInt16(haoadd_txt.Checked);
            haoedit = System.Convert.ToUInt16(haoedit_txt.Checked);
            haodel = System.Convert.ToUInt16(haodel_txt.Checked);
            haomove = System.Convert.ToUInt16(haomove_txt.Checked);
            haofp = System.Convert.ToUInt16(haofp_txt.Checked);
            ismanage = System.Convert.ToUInt16(ismanage_txt.Checked);
            delmanage = System.Convert.ToUInt16(delmanage_txt.Checked);

            // The flags are joined in as bare numbers, and only the name is quoted.
            string sql = "insert into mvc_userjb (jbname,haoadd,haoedit,haodel,haomove,haofp,ismanage,delmanage) values ('" + jbname + "'," + haoadd + "," + haoedit + "," + haodel + "," + haomove + "," + haofp + "," + ismanage + "," + delmanage + " )";

            DB.ExecuteNonQuery(sql,null);

            sql = null;

            Response.Write("<script>alert('用户级别添加成功！');this.location.href='Userjbmanage.aspx';</script>");
        }
        #endregion

        #region 修改
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit");
            string jbname = Fun.userrep(jbname_txt.Text);
            int haoadd = 0;
            int haoedit = 0;
            int haodel = 0;
            int haomove = 0;
            int haofp = 0;
            int ismanage = 0;
            int delmanage = 0;
            haoadd = System.Convert.ToUInt16(haoadd_txt.Checked);
            haoedit = System.Convert.ToUInt16(haoedit_txt.Checked);
            haodel = System.Convert.ToUInt16(haodel_txt.Checked);
            haomove = System.Convert.ToUInt16(haomove_txt.Checked);
            haofp = System.Convert.ToUInt16(haofp_txt.Checked);
            ismanage = System.Convert.ToUInt16(ismanage_txt.Checked);
            delmanage = System.Convert.ToUInt16(delmanage_txt.Checked);

            // The target row is the id that haoedit stored in Edit.CommandArgument.
            string sql = "update mvc_userjb set jbname='" + jbname + "',haoadd=" + haoadd + ",haoedit=" + haoedit + ",haodel=" + haodel + ",haomove=" + haomove + ",haofp=" + haofp + ",ismanage=" + ismanage + ",delmanage=" + delmanage + " where id=" + Edit.CommandArgument;
            DB.ExecuteNonQuery(sql,null);

            sql = null;

            // The reload lands on a plain request, so the form returns to add mode.
            Response.Write("<script>alert('用户级别修改成功！');this.location.href='Userjbmanage.aspx';</script>");
        }

        #endregion

        //确认转到指定页
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string sometxt = "";
            sometxt = gopage.Text.ToString();
            if (sometxt.Length > 0)
            {
                int thepage = Fun.Toint(sometxt);
                // A value that Fun.Toint turns into 0 just rebinds the current page.
                if (thepage == 0)
                {
                    GridView1ToSource();
                    return;
                }
                // The grid index is zero-based, so typing 3 sets PageIndex to 2.
                GridView1.PageIndex = thepage - 1;
                GridView1ToSource();
                return;
            }
            else
            {
                // An empty box shows an alert and steps the browser back one page.
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }

    }
}
