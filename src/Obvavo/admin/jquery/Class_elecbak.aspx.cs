/*
 * Returns, as hand-built JSON, the id and name of each e_class row whose parent is the posted p,
 * ordered by sortid, and only for a logged-in admin. With no p, the parent id is 0.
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
using Mvcmode;
using System.Data.SqlClient;
using System.Text;
using Mvcbll;

namespace Obvavo.admin.jquery
{
    public class Class_elecbak : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetOmitVaryStar(true);
            Mvcbll.Checklogin check = new Checklogin();
            check.Admincheck();
            // Output uses the site's configured encoding.
            Response.ContentEncoding = Encoding.GetEncoding(Fun.Webcode);
            StringBuilder strSP = new StringBuilder();
            strSP.Append("{\"classtable\": [ ");
            int myid = 0;
            if (Request.Form["p"] != null)
            {
                myid = int.Parse(Request.Form["p"].ToString());
            }

            string sql = "select id,classname from e_class where parentid=@pid order by sortid  ";
            string sql2 = "select count(id) from e_class where parentid=@pid   ";
            int num = 0;

            // Two separate parameter arrays are used because an SqlParameter can belong to only
            // one command's collection at a time.
            SqlParameter[] parameters = new SqlParameter[]
               {					
					   new SqlParameter("@pid",SqlDbType.Int,0)
			   };
            parameters[0].Value = myid;

            SqlParameter[] parameters_sel = new SqlParameter[]
               {					
					   new SqlParameter("@pid",SqlDbType.Int,0)
			   };
            parameters_sel[0].Value = myid;
            // The child count is read first so the loop knows which row is the last.
            int allnum = DB.ExecuteScalar(sql2, parameters);
            SqlDataReader dr = DB.DataReader(sql, parameters_sel);
            while (dr.Read())
            {
                num++;
                // Only the last row omits the trailing comma: with 3 children, rows 1 and 2 end in
                // "}," and row 3 ends in "}".
                if (num == allnum)
                {
                    strSP.Append("{ \"id\": \"");
                    strSP.Append(dr[0].ToString());
                    strSP.Append("\", \"classname\": \"");
                    strSP.Append(dr[1].ToString());
                    strSP.Append("\" }");
                }
                else
                {
                    strSP.Append("{ \"id\": \"");
                    strSP.Append(dr[0].ToString());
                    strSP.Append("\", \"classname\": \"");
                    strSP.Append(dr[1].ToString());
                    strSP.Append("\" },");
                }
            }
            dr.Close();
            dr.Dispose();
            // The closing brackets are appended even when no rows were read, giving an empty
            // classtable array.
            strSP.Append(" ] }");
            Response.Write(strSP.ToString());
            strSP = null;
            Response.End();
        }
    }
}
