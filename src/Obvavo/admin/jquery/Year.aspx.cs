/*
 * Returns every cyear in e_allyear, ascending, as JSON of the form {"classtable": [ {"year": ...}
 * ]}, after the admin login check. The response uses the site encoding and ends after the JSON.
 */
using System;
using System.Web;
using System.Web.UI;
using FeiShareLibrary;
using Mvcbll;
using System.Data.SqlClient;
using System.Text;


namespace Obvavo.admin.jquery
{
    public class Year : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cks = new Checklogin();
            cks.Admincheck();
            Response.Cache.SetOmitVaryStar(true);
            StringBuilder jsons = new StringBuilder();
            jsons.Append("{\"classtable\": [ ");

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            string sqlstr = "select cyear from e_allyear  order by cyear ";

            string sqlstra = "select count(cyear) from e_allyear  ";
            int nu = 0;
            // The row count is read first so the loop can tell which row is last and leave the
            // trailing comma off it.
            int count = DB.ExecuteScalar(sqlstra, null);

            SqlDataReader dr = DB.DataReader(sqlstr, null);
            while (dr.Read())
            {
                nu = nu + 1;
                // With 3 years, rows 1 and 2 end in "}," and row 3 ends in "}".
                if (nu == count)
                {
                    jsons.Append("{ \"year\": \"");
                    jsons.Append(dr[0].ToString());
                    jsons.Append("\"}");
                }
                else
                {
                    jsons.Append("{ \"year\": \"");
                    jsons.Append(dr[0].ToString());
                    jsons.Append("\" },");
                }
            }
            dr.Close(); dr.Dispose();
            jsons.Append(" ] }");

            Response.Write(jsons.ToString());
            jsons = null;
            Response.End();


        }

    }
}
