/*
 * Admin page that lists mvc_seo rows in a paged GridView and uses one form both to add a row and
 * to edit a row's title, keywords and description. Every request rebinds the full table and resets
 * the form to add mode. The grid's edit event then switches to edit mode and puts the row id in
 * Edit.CommandArgument for Edit_Click. Adding and editing both require the title to contain
 * Data.Bkname, and adding is refused once the table holds two rows. Successful actions reply with
 * an alert script that reloads the page.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public class Seomanage : System.Web.UI.Page
    {
        protected Literal msg1;
        protected GridView GridView1;
        protected Label Message;
        protected TextBox gopage;
        protected Button Submithao;
        protected HtmlGenericControl Label1;
        protected HtmlGenericControl Label2;
        protected DropDownList classid_txt;
        protected TextBox title_txt;
        protected TextBox keywords_txt;
        protected TextBox description_txt;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        public Obvavo.admin.Admin Master
        {
            get { return ((Obvavo.admin.Admin)base.Master); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Attaches a client onclick that returns val_num's result, so a false return stops the
            // page-jump button from submitting.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // Rebinds on every request, postbacks included. Because this runs before the event
            // handlers, haoedit and Edit_Click's failure branch must switch the form back to edit
            // mode afterwards.
            GridView1ToSource();
        }
        // ******************绑定数据
        private void GridView1ToSource()
        {
            string str_where = "";
            string order_by = " ";


            // str_where is empty and order_by is a single space, so the appended text leaves this
            // query unchanged. Any non-blank text added would come after the existing order by.
            string sql = "select id,classid,title,keywords,description from mvc_seo where 1=1  order by id  ";

            sql = sql + str_where + order_by;

            // The whole table is loaded each time, and the GridView's own paging shows the slice
            // for PageIndex.
            DataSet ds = DB.ExecuteDataset(sql);


            GridView1.DataSource = ds;
            GridView1.DataBind();

            // Counts every row in the table, not only the rows on the current page.
            int nRecords = ds.Tables[0].Rows.Count;
            ShowPageStatus(nRecords);
            // Every rebind puts the form back into add mode: the Add button and Label1 are shown,
            // and Edit and Label2 are hidden.
            Add.Visible = true;
            Edit.Visible = false;
            Label1.Visible = true;
            Label2.Visible = false;
        }
        //*****************页码
        private void ShowPageStatus(int nRecords)
        {
            // PageCount is read after DataBind, so it reflects the rows just bound. With a page
            // size of 10, 25 records would give 3 pages. PageIndex is zero-based, so 1 is added to
            // it for display.
            Message.Text = "共有<b><FONT color= #ff0000> " + nRecords + " </FONT></b>笔数据记录。"
                + "总共有<b><FONT color= #ff0000> " + GridView1.PageCount + " </FONT></b>页，"
                + "目前是第<b><FONT color= #ff0000> " + (GridView1.PageIndex + 1).ToString() + " </FONT></b>页。";
        }

        protected void haopage(Object sender, GridViewPageEventArgs e)
        {
            // The GridView keeps no data of its own between requests, so after changing the index
            // the source must be bound again.
            GridView1.PageIndex = e.NewPageIndex;

            GridView1ToSource();
        }

        protected void haoedit(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // Calls Verifi with "haosee" before the form is switched into edit mode and the row is
            // read.
            Mvcbll.Mvc_adminjbbll.Verifi("haosee", null);

            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;

            // Takes the data key of the row being edited and casts it to int; this throws if the
            // key is not an int.
            int haoeditid = ((int)GridView1.DataKeys[e.NewEditIndex].Value);

            string sql = "select id,classid,title,keywords,description from mvc_seo where id=" + haoeditid + " ";

            using (DataTable haoread3 = DB.ExecuteReader(sql))
            {
                foreach (DataRow hao3 in haoread3.Rows)
                {
                    string classid = hao3.ItemArray[1].ToString();
                    try
                    {
                        // Setting SelectedValue throws ArgumentOutOfRangeException when the list
                        // has no item with that value. The catch then clears the selection instead
                        // of failing the request.
                        classid_txt.SelectedValue = classid;
                    }
                    catch
                    {
                        classid_txt.SelectedValue = null;
                    }

                    string title = hao3.ItemArray[2].ToString();
                    title_txt.Text = title;
                    string keywords = hao3.ItemArray[3].ToString();
                    keywords_txt.Text = keywords;
                    string description = hao3.ItemArray[4].ToString();
                    description_txt.Text = description;

                    // The id is kept on the Edit button, because Edit_Click has no other way to
                    // know which row is being edited.
                    Edit.CommandArgument = haoeditid.ToString();



                }
            }
        }

        protected void Haodel(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("admindel", null);

            // The clicked row's data key supplies the id that is deleted.
            int haodelid = ((int)GridView1.DataKeys[e.RowIndex].Value);

            string sql5 = "delete from mvc_seo where id=" + haodelid + "";
            DB.ExecuteNonQuery(sql5);

            Response.Write("<script>alert('标题信息删除成功！');this.location.href='Seomanage.aspx';</script>");
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd", null);
            
            string classid = classid_txt.SelectedValue;
            string title = Fun.haorep(title_txt.Text);
            string keywords = Fun.haorep(keywords_txt.Text);
            string description = Fun.haorep(description_txt.Text);
             
            // Contains is case-sensitive, so the title must include Data.Bkname exactly as
            // written.
            if (title.Contains(Data.Bkname))
            {
                // Counts all rows. With 0 or 1 rows the insert goes ahead, and with 2 or more it
                // is refused with the duplicate-entry alert.
                int snum = DB.ExecuteScalar("select count(id) from mvc_seo ");

                if (snum < 2)
                {
                    string sql = "insert into mvc_seo (classid,title,keywords,description) values (@classid,@title,@keywords,@description )";
                    SqlParameter[] parameters = {
                                              new SqlParameter("@classid", SqlDbType.Int),
                                              new SqlParameter("@title", SqlDbType.NVarChar),
                                              new SqlParameter("@keywords", SqlDbType.NVarChar),
                                              new SqlParameter("@description", SqlDbType.NVarChar)
                                          };
                    // The dropdown's selected value is stored as the row's classid, which Classn
                    // later turns into a display label.
                    parameters[0].Value = Fun.Toint(classid);
                    parameters[1].Value = title;
                    parameters[2].Value = keywords;
                    parameters[3].Value = description;
                    DB.ExecuteNonQuery(sql, parameters);
                    sql = null;

                    Response.Write("<script>alert('网站标题信息添加成功！');this.location.href='Seomanage.aspx';</script>");
                }
                else
                {
                    Response.Write("<script>alert('信息已经添加，请勿重复添加！');this.location.href='Seomanage.aspx';</script>");
                }
            }
            else
            {
                // On failure no redirect is sent, so the page renders again with this message and
                // the user's text still in the boxes.
                msg1.Text = "<div class=\"msg1\">没有添加成功！您的网站标题中应含有所授权的报刊名称！</div>";
            }
        }

        /// <summary>
        /// Calls Verifi with "haoedit", then updates only title, keywords and description. The
        /// classid dropdown is not written back.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", null);

            string title = Fun.haorep(title_txt.Text);
            string keywords = Fun.haorep(keywords_txt.Text);
            string description = Fun.haorep(description_txt.Text);

            if (title.Contains(Data.Bkname))
            {
                string sql = "update mvc_seo set title=@title,keywords=@keywords,description=@description where id=@id";
                SqlParameter[] parameters = {
                                          new SqlParameter("@title", SqlDbType.NVarChar),
                                          new SqlParameter("@keywords", SqlDbType.NVarChar),
                                          new SqlParameter("@description", SqlDbType.NVarChar),
                                          new SqlParameter("@id", SqlDbType.Int)
                                      };
                parameters[0].Value = title;
                parameters[1].Value = keywords;
                parameters[2].Value = description;
                // The row id comes from the CommandArgument that haoedit set on the Edit button.
                parameters[3].Value = Fun.Toint(Edit.CommandArgument);
                DB.ExecuteNonQuery(sql, parameters);
                sql = null;

                Response.Write("<script>alert('网站标题信息修改成功！');this.location.href='Seomanage.aspx';</script>");
            }
            else
            {
                msg1.Text = "<div class=\"msg1\">没有修改成功！您的网站标题中应含有所授权的报刊名称！</div>";
                // Page_Load's rebind has already reset the form to add mode on this postback, so
                // edit mode is restored here so the user can correct the title.
                Add.Visible = false;
                Edit.Visible = true;
                Label1.Visible = false;
                Label2.Visible = true;
            }


            
        }

        // ********************跳转
        protected void Submithao_Click(object sender, EventArgs e)
        {
            // Adds the same client check again, so the next render of the button still carries it.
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

        /// <summary>
        /// Forwards to Fun.leftmore with the same arguments and returns its result unchanged.
        /// </summary>
        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }

        /// <summary>
        /// Maps the classid text "1" and "2" to the two display labels. Any other value, null
        /// included, returns an empty string.
        /// </summary>
        protected string Classn(string classid)
        {
            string wz = "";
            if (classid == "1")
            {
                wz = "首页信息";
            }
            else if (classid == "2")
            {
                wz = "内页信息";
            }
            return wz;
        }
    }
}
