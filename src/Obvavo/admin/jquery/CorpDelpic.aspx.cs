/*
 * AJAX endpoint that removes one company picture and returns the updated list markup. After the
 * admin login check and the "haodel" right check, it reads the picture id p and the comma list ps
 * from the form. It looks up picurl, deletes that file under the web directory if it exists, and
 * then deletes the database row. Finally it writes li items for every id in ps except the deleted
 * one, so the caller can replace its list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace Obvavo.admin.jquery {
    public partial class CorpDelpic : System.Web.UI.Page {
        public StringBuilder htmlBuilder = new StringBuilder();
        public int i;
        protected void Page_Load(object sender, EventArgs e) {

            Mvcbll.Checklogin adminlg = new Mvcbll.Checklogin();
            adminlg.Admincheck();
            // The response uses the site's encoding so the returned fragment matches the page that
            // requested it.
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            Mvcbll.Mvc_adminjbbll.Verifijquery("haodel");
            //获取id参数
            int pid = 0;
            string pids = "";
            if (Request.Form["p"] != null) {
                // Without p, pid stays 0 and the lookup and delete run for id 0.
                pid = int.Parse(Request.Form["p"].ToString());
            }
            if (Request.Form["ps"] != null) {
                pids = Request.Form["ps"].ToString().Trim();
            }
            
            string realpath = "";
            //SQL语句
            string sqlselect = "select picurl from mvc_corppic where  id= @id ";
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@id", SqlDbType.Int)
            };
            parms[0].Value = pid;
            SqlDataReader rs = DB.DataReader(sqlselect, parms);
            // With no matching row, realpath stays empty and maps to the web directory itself.
            // File.Exists returns false for a directory, so no file is deleted.
            if (rs.Read()) {
                realpath = rs[0].ToString();
            }
            rs.Close();
            rs.Dispose();

            realpath = Fun.Webdirectory + realpath;
            realpath = Server.MapPath(realpath);
            if (System.IO.File.Exists(realpath)) {
                System.IO.File.Delete(realpath);
            }

            //SQL语句
            sqlselect = "delete from mvc_corppic where id= @id ";
            SqlParameter[] parms2 = new SqlParameter[]
            {
                new SqlParameter("@id", SqlDbType.Int)
            };
            parms2[0].Value = pid;
            DB.ExecuteNonQuery(sqlselect, parms2);

            // Example: ps "3,7,9" with p=7 writes items for 3 and 9. Empty entries are dropped,
            // and int.Parse throws on non-numeric ones.
            string[] strArr3 = pids.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in strArr3) {
                if (pid != int.Parse(str)) {
                    htmlBuilder.Append("<li>图片编号: <span style='color:red'>" + str + "</span> <a href='#' onclick='delfun(" + str + ");'>删除</a></li>");
                }
            }
            
            Response.Write(htmlBuilder.ToString());
            htmlBuilder = null;
            // Response.End keeps the page from rendering anything after the fragment.
            Response.End();
        }

    }
}
