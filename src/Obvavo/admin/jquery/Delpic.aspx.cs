/*
 * Handles a POST that removes one picture and returns the updated list as HTML. It reads the
 * picture id from form field p and the comma-separated list of shown ids from ps. It deletes the
 * file named by that row's mvc_infopic.picurl under Fun.Webdirectory, then deletes the row. It
 * then writes one list item with a delfun delete link for each remaining id and ends the response.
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
using System.Text;
using Mvcbll;
using System.IO;
using FeiShareLibrary;
namespace Obvavo.admin.jquery
{
    public partial class Delpic : System.Web.UI.Page
    {
        public int i;

        public StringBuilder htmlBuilder = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cks = new Checklogin();
            cks.Admincheck();
            Mvc_adminjbbll.Verifijquery("haodel", null);
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
           
            int id = 0;
            string piclist = "";
            if (Request.Form["p"] != null)
            {
                id =int.Parse(Request.Form["p"].ToString());
            }
            if (Request.Form["ps"] != null)
            {
                piclist = Request.Form["ps"].ToString().Trim();
            }
           
            string picurl = "";
            string sql = "select picurl from mvc_infopic where id= @id ";
             SqlParameter[] sParameters = new SqlParameter[] {
                        new SqlParameter("@id",SqlDbType.Int,0)
							 
						};
            sParameters[0].Value = id;
            SqlDataReader reader = DB.DataReader(sql, sParameters);
            // With no matching row picurl stays empty, so the mapped path is Fun.Webdirectory
            // itself; File.Exists is false for a directory, so no file is deleted.
            if (reader.Read())
            {

                picurl =reader[0].ToString();
               
            }
            reader.Close();
            reader.Dispose();
            picurl = Fun.Webdirectory + picurl;
            picurl = Server.MapPath(picurl);
            if (File.Exists(picurl))
            {
                File.Delete(picurl);
            }
            sql = "delete from mvc_infopic where id= @id ";
            SqlParameter[] sParameters1 = new SqlParameter[] {
                        new SqlParameter("@id",SqlDbType.Int,0)
							 
						};
            sParameters1[0].Value = id;
           DB.ExecuteNonQuery(sql, sParameters1);

            // Every entry of ps must be an integer: a non-numeric entry, including the single
            // empty entry that an empty ps splits into, throws FormatException at the comparison
            // below.
            string[] picids = piclist.Split(',');
            foreach (string code in picids)
            {
                // The deleted id is dropped from the rebuilt list: with p=5 and ps="3,5,8", list
                // items are written for 3 and 8 only.
                if (id != int.Parse(code))
                {
                    htmlBuilder.Append("<li>图片编号: <span style='color:red'>" + code + "</span> <a href='javascript:void(0);' onclick='delfun(" + code + ");'>删除</a></li>");

                }
            }
            Response.Write(htmlBuilder.ToString());
            htmlBuilder = null;
            Response.End();
        }
    }
}
