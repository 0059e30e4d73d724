/*
 * Admin-only endpoint that returns the child areas of one mvc_city node as JSON, e.g.
 * {"classtable": [ { "id": "1", "classname": "A" },{ "id": "2", "classname": "B" } ] }. The parent
 * id comes from form value "p" and is 0 when absent. A count query tells the loop which row is
 * last so it can omit the trailing comma, and the response ends right after writing.
 */
using FeiShareLibrary;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text;
using Mvcbll;
using Mvcmode;

namespace Obvavo.admin.jquery
{
    public partial class Cityidclass : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetOmitVaryStar(true);//用“*” 代表不区分url大小写
            Checklogin adminlogin = new Checklogin();
            adminlogin.Admincheck();
            StringBuilder sb = new StringBuilder();
            sb.Append("{\"classtable\": [ ");
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            int pid = 0;
            if (Request.Form["p"] != null)
            {
                // int.Parse throws on a non-numeric value rather than falling back to 0.
                pid = int.Parse(Request.Form["p"].ToString());
            }
            string sql = "select areaid,cnname from mvc_city where parentid=@pid order by sortid  ";
            string countsql = "select count(areaid) from mvc_city where parentid=@pid   ";
            int countnum = 0;
            // Each query gets its own parameter array because an SqlParameter already held by one
            // command's collection cannot be added to another's.
            SqlParameter[] parameters1 = {
					new SqlParameter("@pid", SqlDbType.Int,0)
			};
            parameters1[0].Value = pid;
            SqlParameter[] parameters2 = {
					new SqlParameter("@pid", SqlDbType.Int,0)
			};
            parameters2[0].Value = pid;
            int count = DB.ExecuteScalar(countsql, parameters1);
            SqlDataReader dr;
            dr = DB.DataReader(sql, parameters2);

            while (dr.Read())
            {
                countnum++;
                // The row whose position equals count is written without a trailing comma; with no
                // children the output is just {"classtable": [  ] }.
                if (countnum == count)
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(dr[0].ToString());
                    sb.Append("\", \"classname\": \"");
                    sb.Append(dr[1].ToString());
                    sb.Append("\" }");
                }
                else
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(dr[0].ToString());
                    sb.Append("\", \"classname\": \"");
                    sb.Append(dr[1].ToString());
                    sb.Append("\" },");
                }
            }
            dr.Close();
            dr.Dispose();

            sb.Append(" ] }");

            Response.Write(sb.ToString());

            sb = null;
            Response.End();
        }
    }
}
