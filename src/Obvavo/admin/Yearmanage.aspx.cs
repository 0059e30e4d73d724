/*
 * Admin page that lists e_year rows in a paged GridView and uses one text box both to add a year
 * and to change an existing one. The year value is also the row's key: it is the grid's data key,
 * it is held in Edit.CommandArgument, and it is the update's where value. Every request rebinds
 * the table and resets the form to add mode, so haoedit switches to edit mode after that rebind.
 * Successful changes reply with an alert script that reloads the page.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using System.Data;
using Mvcbll;

namespace Obvavo.admin
{
    public class Yearmanage : System.Web.UI.Page
    {
        protected GridView GridView1;
        protected Label Message;
        protected TextBox gopage;
        protected Button Submithao;
        protected HtmlGenericControl Label1;
        protected HtmlGenericControl Label2;
        protected TextBox years_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator7;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        public Obvavo.admin.Admin Master
        {
            get { return ((Obvavo.admin.Admin)base.Master); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The client onclick returns val_num's result, so a false return stops the page-jump
            // button from submitting.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // Runs on every request before the event handlers, so each handler starts with a
            // freshly bound grid in add mode.
            GridView1ToSource();
        }
        // ******************绑定数据
        private void GridView1ToSource()
        {
            string str_where = "";
            string order_by = " ";

            // With no order by, SQL Server does not guarantee the row order, so rows can appear in
            // any order across pages. str_where and order_by add only blank text.
            string sql = "select years from e_year   ";
            sql = sql + str_where + order_by;

            DataSet ds = DB.ExecuteDataset(sql);


            GridView1.DataSource = ds;
            GridView1.DataBind();

            // Counts all years in the table, not only the rows on the current page.
            int nRecords = ds.Tables[0].Rows.Count;
            ShowPageStatus(nRecords);
            Add.Visible = true;
            Edit.Visible = false;
            Label1.Visible = true;
            Label2.Visible = false;
        }
        //*****************页码
        private void ShowPageStatus(int nRecords)
        {
            Message.Text = "共有<b><FONT color= #ff0000> " + nRecords + " </FONT></b>笔数据记录。"
                + "总共有<b><FONT color= #ff0000> " + GridView1.PageCount + " </FONT></b>页，"
                + "目前是第<b><FONT color= #ff0000> " + (GridView1.PageIndex + 1).ToString() + " </FONT></b>页。";
        }

        protected void haopage(Object sender, GridViewPageEventArgs e)
        {
            // Sets the new page and rebinds, because the grid holds no data of its own between
            // requests.
            GridView1.PageIndex = e.NewPageIndex;

            GridView1ToSource();
        }

        protected void haoedit(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;

            // The data key is the year itself. It is cast to int, which throws if the key holds
            // any other type.
            int haoeditid = ((int)GridView1.DataKeys[e.NewEditIndex].Value);

            string sql = "select years from e_year where years=@years ";
            SqlParameter[] parameters ={
											 new SqlParameter("@years", SqlDbType.Int,0)
										 };
            parameters[0].Value = haoeditid;

            // Looks up the year by a parameterized equality. If the year has been removed since
            // the grid was bound, no rows return and the text box stays empty.
            using (DataTable haoread3 = DB.ExecuteReader(sql, parameters))
            {
                foreach (DataRow hao3 in haoread3.Rows)
                {
                    // The stored value is converted to int and back to text before being shown in
                    // the box.
                    int years = Fun.Toint(hao3.ItemArray[0].ToString());
                    years_txt.Text = years.ToString();
                    // Keeps the original year, so Edit_Click can find the row even after the user
                    // has changed the text box.
                    Edit.CommandArgument = haoeditid.ToString();
                }
            }
        }

        protected void Haodel(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Calls Verifi with "admindel" before the delete runs.
            Mvc_adminjbbll.Verifi("admindel", null);

            // The clicked row's data key is the year to delete.
            int haodelid = ((int)GridView1.DataKeys[e.RowIndex].Value);

            SqlParameter[] parameters = {
									  new SqlParameter("@years", SqlDbType.Int)
                                      };
            // The delete matches by year value, so every row holding that year is removed.
            parameters[0].Value = haodelid;

            string sql5 = "delete from e_year where years=@years ";
            DB.ExecuteNonQuery(sql5, parameters);

            Response.Write("<script>alert('年份删除成功！');this.location.href='Yearmanage.aspx';</script>");
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            // Calls Verifi with "adminadd" before the insert runs.
            Mvc_adminjbbll.Verifi("adminadd", null);

            // The text box is converted with Fun.Toint, and the result is inserted as an int
            // parameter.
            int years = Fun.Toint(years_txt.Text);


            string sql = "insert into  e_year (years) values (@years) ";
            SqlParameter[] parameters = {
									 new SqlParameter("@years", SqlDbType.Int)
									};
            parameters[0].Value = years;

            DB.ExecuteNonQuery(sql, parameters);
            sql = null;

            Response.Write("<script>alert('年份添加成功！');this.location.href='Yearmanage.aspx';</script>");
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            // Calls Verifi with "adminedit" before the update runs.
            Mvc_adminjbbll.Verifi("adminedit", null);

            int years = Fun.Toint(years_txt.Text);
            // Reads the year saved by haoedit. If the user changes the box from an old year to a
            // new one, the statement sets years to the new value wherever it equals the old value.
            int oldyears = Fun.Toint(Edit.CommandArgument.ToString());


            // Every row holding the old year is changed, since the where clause matches by value.
            string sql = "update e_year set years=@years  where years=@oldyears ";
            SqlParameter[] parameters = {
									  new SqlParameter("@years", SqlDbType.Int),
									  new SqlParameter("@oldyears", SqlDbType.Int)
									  
                                  };
            parameters[0].Value = years;
            parameters[1].Value = oldyears;
         
            DB.ExecuteNonQuery(sql, parameters);
            sql = null;

            Response.Write("<script>alert('年份修改成功！');this.location.href='Yearmanage.aspx';</script>");
        }


        // ********************跳转
        protected void Submithao_Click(object sender, EventArgs e)
        {
            // Adds the client check again, so the next render of the button still carries it.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            string gopages = "";
            gopages = gopage.Text.ToString();
            if (gopages.Length > 0)
            {
                // A value that comes back as 0 just rebinds the current page. Any other value n
                // selects page n, so "3" sets PageIndex to 2.
                int gopage = Fun.Toint(gopages);
                if (gopage == 0)
                {
                    GridView1ToSource();
                }
                else
                {
                    GridView1.PageIndex = gopage - 1;
                    GridView1ToSource();
                }
            }
            else
            {
                // An empty box gives an alert and sends the browser back one step in its history.
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }

    }
}
