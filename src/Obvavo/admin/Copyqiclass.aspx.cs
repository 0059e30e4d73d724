using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using Mvcbll;

using FeiShareLibrary;

namespace Obvavo.admin
{
    /// <summary>
    /// Copies the category rows of the issue given by "qi" into the issue picked in the list.
    /// </summary>
    public class Copyqiclass : System.Web.UI.Page
    {
        #region 变量层

        public string qiname = "";
        #endregion

        #region 控件
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList forqiid_txt;
        protected System.Web.UI.WebControls.Button Startcopy;
        protected System.Web.UI.WebControls.HiddenField qiid_txt;
        #endregion

        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            int qiid = 0;
            if (Request.QueryString["qi"] != null)
            {
                qiid = int.Parse(Request.QueryString["qi"].ToString());
            }

            qiname = E_eachqibll.Eachissuedate(qiid);

            // Set on every request, so the postback copies from the issue named in the query
            // string.
            this.qiid_txt.Value = qiid.ToString();

            if (!IsPostBack)
            {

                //绑定种类
                string tablename = "e_eachqi";
                string classsql = "";
                // Each item shows as "第" + totalqi + "期(" + yyyy/mm/dd + ")". CONVERT style 111
                // produces that date form.
                classsql = "select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi from " + tablename + " order by totalqi ";

                SqlDataReader myreader = FeiShareLibrary.DB.DataReader(classsql);
                forqiid_txt.DataSource = myreader;
                forqiid_txt.DataValueField = "id";
                forqiid_txt.DataTextField = "qi";
                forqiid_txt.DataBind();
                myreader.Close();
                myreader.Dispose();

                ListItem ListItemthis = new ListItem("请选择", "");
                forqiid_txt.Items.Insert(0, ListItemthis);

            }
        }


        protected void Startcopy_Click(object sender, EventArgs e)
        {
            int ch_qiid = FeiShareLibrary.Fun.Toint(this.qiid_txt.Value);
            int ele_qiid = 0;
            // The "请选择" item has the value "", so the parse is skipped and ele_qiid stays 0.
            if (this.forqiid_txt.SelectedValue != "")
            {
                try
                {
                    ele_qiid = FeiShareLibrary.Fun.Toint(this.forqiid_txt.SelectedValue);
                }
                catch
                {

                }

            }

            // Both ids must be positive; otherwise nothing is written and no message appears.
            if (ele_qiid > 0 && ch_qiid > 0)
            {
                int anum = 0;
                string sqlhao = "select count(id) from e_qiclass  where  qiid= " + ele_qiid + " ";

                anum = FeiShareLibrary.DB.ExecuteScalar(sqlhao);
                // Copying happens only into an issue that has no categories yet, so rows are never
                // duplicated.
                if (anum == 0)
                {
                    // parentid, depth and sortid are copied unchanged; only qiid is replaced by
                    // the target issue id.
                    string thesql = @"insert into e_qiclass
            (qiid,classname,classen,classdes,parentid,depth,sortid,isrefer,referurl) 
            select " + ele_qiid + @" as hao,classname,classen,classdes,parentid,depth,sortid,isrefer,referurl from e_qiclass where qiid=" + ch_qiid + "";



                    FeiShareLibrary.DB.ExecuteNonQuery(thesql);

                    //更新父目录 
                    E_qiclassbll qiclassbll = new E_qiclassbll();
                    // Must run after the insert so the new rows exist when paths are rebuilt for
                    // the target issue.
                    qiclassbll.Update_Parentpath(ele_qiid);



                    Response.Write("<script type=\"text/javascript\">alert('复制成功，请刷新查看!');window.close();</script>");
                    Response.End();
                    return;
                }
                else
                {
                    Response.Write("<script type=\"text/javascript\">alert('该刊期已有分类，不能复制!');window.close();</script>");
                    Response.End();
                    return;
                }

            }
        }


        #endregion
    }
}
