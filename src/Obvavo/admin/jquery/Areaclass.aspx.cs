/*
 * Answers an admin-only request with a JSON object listing the child areas of the parent id posted
 * as p, or of 0 when p is absent, ordered by sortid. A count query runs first so the loop knows
 * which row is last and can leave off its trailing comma; two rows come out as {...},{...}, and a
 * parent with no children yields an empty classtable array. The response uses Fun.Webcode's
 * encoding and is ended after writing, so no page markup follows the JSON.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Mvcbll;
using FeiShareLibrary;


namespace Obvavo.admin.jquery
{
    public partial class Areaclass : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Leaves the Vary: * header out of cached copies of this response.
            Response.Cache.SetOmitVaryStar(true);

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            Checklogin cl = new Checklogin();
            cl.Admincheck();

            StringBuilder jsonsb = new StringBuilder();
            jsonsb.Append("{\"classtable\": [ ");
            int sortpid = 0;
            if (Request.Form["p"] != null)
            {
                // int.Parse throws on a non-numeric p.
                sortpid = int.Parse(Request.Form["p"].ToString());
            }

            string sel_sql = "select areaid,cnname from mvc_area where parentid=@pid order by sortid  ";
            string count_sql = "select count(areaid) from mvc_area where parentid=@pid   ";
            int m = 0;
            SqlParameter[] parameters = { new SqlParameter("@pid", SqlDbType.Int, 0) };
            parameters[0].Value = sortpid;
            SqlParameter[] parameters_sel = { new SqlParameter("@pid", SqlDbType.Int, 0) };
            parameters_sel[0].Value = sortpid;
            int n = DB.ExecuteScalar(count_sql, parameters);
            SqlDataReader reader = DB.DataReader(sel_sql, parameters_sel);

            while (reader.Read())
            {
                m++;
                if (m == n)
                {
                    jsonsb.Append("{ \"id\": \"");
                    jsonsb.Append(reader[0].ToString());
                    jsonsb.Append("\", \"classname\": \"");
                    // Area names are escaped for a JavaScript string; ids are written as read from
                    // the table.
                    jsonsb.Append(HttpUtility.JavaScriptStringEncode(reader[1].ToString()));
                    jsonsb.Append("\" }");
                }
                else
                {
                    jsonsb.Append("{ \"id\": \"");
                    jsonsb.Append(reader[0].ToString());
                    jsonsb.Append("\", \"classname\": \"");
                    jsonsb.Append(HttpUtility.JavaScriptStringEncode(reader[1].ToString()));
                    jsonsb.Append("\" },");
                }
            }
            reader.Close();
            reader.Dispose();

            jsonsb.Append(" ] }");
            Response.Write(jsonsb.ToString());
            jsonsb = null;
            Response.End();
        }


    }
}
