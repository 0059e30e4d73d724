/*
 * Serves one admin form for the e_qiclass directory categories, each scoped to a qi value from the
 * query string. Every request, postbacks included, reads qi, copies it into qiid_txt and loads
 * qiname from E_eachqibll.Eachissuedate for the page title. On first load, delete is refused when
 * the category has linked news or child categories within that qi. A parentid sets the parent and
 * its depth plus one, and action=edit fills the form. On postback, Add_Click inserts a row tagged
 * with qiid and Edit_Click updates one. Both then call E_qiclassbll.UpdateParentpath and return to
 * Qiclassmanage.aspx with the same qi.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvcbll;
///系统分类文件
namespace Obvavo.admin
{
    public partial class Qiclassadd : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the name from Eachissuedate for the current qi; it is put in front of both the add
        /// and the edit titles.
        /// </summary>
        public string qiname = "";
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Read outside the IsPostBack check, so qiid_txt and qiname are set again on postbacks
            // too; a missing qi gives 0, and a non-numeric one throws FormatException.
            int Qiid = 0;
            if (Request.QueryString["qi"] != null)
            {
                Qiid = int.Parse(Request.QueryString["qi"].ToString());
            }
            qiid_txt.Value = Qiid.ToString();
            qiname = E_eachqibll.Eachissuedate(Qiid);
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
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                int parentid = 0;
                if (action == "del" && id != 0)
                {
                    // Every redirect from this page appends qi, so the management page opens on
                    // the same qi.
                    Mvc_adminjbbll.Verifi("haodel", "Qiclassmanage.aspx?qi=" + Qiid);
                    // Linked news content is checked first; only a category with no news and no
                    // children within this qi is deleted.
                    bool isnews = E_newsbll.Isnews_qiclassid(id);
                    if (!isnews)
                    {
                      bool isschild=E_qiclassbll.Ischildclass(id,Qiid);
                      string sql = "delete from e_qiclass where id=" + id + "";
                      if (!isschild)
                      {
                        DB.ExecuteNonQuery(sql, null);
                        Response.Write("<script>alert('分类删除成功！');this.location.href='Qiclassmanage.aspx?qi=" + Qiid + "';</script>");
                        // Response.End stops each delete outcome here, so the form setup below
                        // never runs for action=del.
                        Response.End();
                      }
                      else {
                          Response.Write("<script>alert('请先删除子分类！');this.location.href='Qiclassmanage.aspx?qi=" + Qiid + "';</script>");
                          Response.End();
                      }
                      
                    }
                    else
                    {
                        Response.Write("<script>alert('此分类下有内容相关联，不能删除！');this.location.href='Qiclassmanage.aspx?qi=" + Qiid + "';</script>");
                        Response.End();
                    }
                }
                string cs_name = "";
                if (Request.QueryString["parentid"] != null)
                {
                    parentid = int.Parse(Request.QueryString["parentid"].ToString());
                    int c_depth = 0;
                    string sql = "select classname,depth,parentpath from e_qiclass  " +
                                      "where   id= " + parentid + " ";

                      using (DataTable dt = DB.ExecuteReader(sql, null))
                      {
                      if (dt != null && dt.Rows.Count > 0)
                      {
                          foreach (DataRow dr in dt.Rows)
                          {
                              cs_name = dr.ItemArray[0].ToString();
                              c_depth=int.Parse(dr.ItemArray[1].ToString());
                              // The child sits one level below its parent: a parent at depth 0
                              // gives "(1" in show_txt and 1 in depth_txt, which Add_Click reads
                              // back on postback.
                              c_depth++;
                              show_txt.Text = "(" + c_depth.ToString() + "级分类）";
                              depth_txt.Value = c_depth.ToString();
                              // Inserted at index 0, so it is the default selection whose value
                              // Add_Click reads as parentid.
                              parentid_txt.Items.Insert(0, new ListItem(cs_name, parentid.ToString()));
                          }
                      }
                      else
                      {
                          // An unknown parentid falls back to the root entry with value 0 and
                          // leaves depth_txt empty, so Add_Click uses depth 0.
                          parentid_txt.Items.Insert(0, new ListItem("根级目录", "0"));
                      }
                      }

                }
                else
                {
                    parentid_txt.Items.Insert(0, new ListItem("根级目录", "0"));
                }


                // Add mode is the default; the edit branch below replaces the title and the
                // buttons.
                Literal1.Text =qiname+ "目录分类添加";
                Edit.Visible = false;

                if (action == "edit" && id != 0)
                {
                    Literal1.Text = qiname+"目录分类修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    string sql = "select classname,classen,classdes,sortid,isrefer,referurl from e_qiclass  " +
                                      "where id= " + id + " ";

                      using (DataTable dt = DB.ExecuteReader(sql, null))
                      {
                      if (dt != null && dt.Rows.Count > 0)
                      {
                          foreach (DataRow dr in dt.Rows)
                          {
                              // Only the name, English name and sort order are loaded into the
                              // form; this page has no description or link controls.
                              classname_txt.Text = dr.ItemArray[0].ToString();
                              classen_txt.Text = dr.ItemArray[1].ToString();
                              sortid_txt.Text = dr.ItemArray[3].ToString();
                              if (dr.ItemArray[4] != null && dr.ItemArray[4].ToString() != "")
                              {
                                  Convert.ToBoolean(dr.ItemArray[4]);
                              }

                          }
                      }
                      }
                    // Edit_Click relies on these two hidden fields to know it is in edit mode and
                    // which row to update.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }

            }
        }
        /// <summary>
        /// The qi scope comes from qiid_txt, which Page_Load rewrites on every request. The
        /// 'haoadd' key is checked after the count query and the dropdown value have been read.
        /// classdes and referurl are fixed to empty strings and isrefer to 0 for every new row.
        /// </summary>
        protected void Add_Click(object sender, EventArgs e)
        {
            int qiid = Fun.Toint(qiid_txt.Value);
            string sql = "select count(id) from e_qiclass where parentid=0 and qiid="+qiid+" ";
            int c = DB.ExecuteScalar(sql, null);
            int parentid = int.Parse(parentid_txt.SelectedValue);
            Mvc_adminjbbll.Verifi("haoadd", "Qiclassmanage.aspx?qi=" + qiid);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = "";
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                sortid = int.Parse(sortid_txt.Text);
            }
            int depth = 0;
            if (depth_txt.Value != "")
            {
                // An empty depth_txt, as with a root or unknown parent, gives depth 0.
                depth = int.Parse(depth_txt.Value);
            }
            int isrefer = 0;
            string referurl = "";

            sql = "insert into e_qiclass (qiid,classname,classen,classdes,parentid,depth,sortid,isrefer,referurl) " +
                               "values (" + qiid + ",@classname,@classen,@classdes," + parentid + "," + depth + "," + sortid + "," + isrefer + ",@referurl  )";
            SqlParameter[] sParameters = new SqlParameter[] {
                        new SqlParameter("@classname", classname ?? ""),
                        new SqlParameter("@classen", classen ?? ""),
                        new SqlParameter("@classdes", classdes ?? ""),
                        new SqlParameter("@referurl", referurl ?? "")
                    };

            DB.ExecuteNonQuery(sql, sParameters);
            E_qiclassbll cs = new E_qiclassbll();
            // The parent path is rebuilt for the row that Maxid returns right after the insert,
            // which is taken to be the row just added.
            int maxid = cs.Maxid();
            cs.UpdateParentpath(maxid);

            sql = null;
            Response.Write("<script>alert('目录分类添加成功！');this.location.href='Qiclassmanage.aspx?qi=" + qiid + "';</script>");
            // Response.End stops the page after the alert script, so nothing else is rendered to
            // the browser.
            Response.End();
        }
        /// <summary>
        /// Rewrites the name, English name and sort order of the row in id_txt. Every edit also
        /// sets classdes and referurl to empty strings and isrefer to 0. parentid, depth and qiid
        /// are not updated, so the category stays in place in the tree.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {

            int qiid = Fun.Toint(qiid_txt.Value);
            Mvc_adminjbbll.Verifi("haoedit", "Qiclassmanage.aspx?qi=" + qiid);
            int id = int.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = "";
            int isrefer = 0;
            string referurl = "";
            string action_s = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                // The sort order is read with Fun.Toint here, while Add_Click reads it with
                // int.Parse.
                sortid =Fun.Toint(sortid_txt.Text);
            }
            if (action_s == "edit")
            {

                string sql = "update  e_qiclass set classname=@classname,classen=@classen,classdes=@classdes,sortid=" + sortid + ",isrefer=" + isrefer + ",referurl=@referurl where id= " + id + "";
                SqlParameter[] sParameters = new SqlParameter[] {
                        new SqlParameter("@classname", classname ?? ""),
                        new SqlParameter("@classen", classen ?? ""),
                        new SqlParameter("@classdes", classdes ?? ""),
                        new SqlParameter("@referurl", referurl ?? "")
                    };
                DB.ExecuteNonQuery(sql, sParameters);
                E_qiclassbll cs = new E_qiclassbll();
                cs.UpdateParentpath(id);
                sql = null;
                Response.Write("<script>alert('目录分类修改成功！');this.location.href='Qiclassmanage.aspx?qi=" + qiid + "';</script>");
                Response.End();
            }

        }
    }
}
