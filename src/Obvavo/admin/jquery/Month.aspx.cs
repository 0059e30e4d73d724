/*
 * After Admincheck, returns the months stored in e_allmonth for a posted year, sorted ascending,
 * as JSON of the form {"classtable":[{"month":".."},...]}. It counts the rows first, then reads
 * them, and uses the count to leave the comma off the final element. Response.End stops any
 * further page output.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Data.SqlClient;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin.jquery
{
    public partial class Month : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin checkbll = new Checklogin();
            checkbll.Admincheck();
            Response.Cache.SetOmitVaryStar(true);
            Response.ContentEncoding = Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            StringBuilder sb = new StringBuilder();
            sb.Append("{\"classtable\": [ ");
            int year = 0;
            // A missing or blank year leaves 0, which is the value queried.
            if (Request.Form["year"] != null && Request.Form["year"].ToString() != "")
            {
                year = int.Parse(Request.Form["year"].ToString());
            }
            string sql =
                "select cmonth from e_allmonth where cyear=@cyear  order by cmonth ";
            string sqlsum =
           "select count(cmonth) from e_allmonth where cyear=@cyear ";
            int i = 0;
            // The count and the select each get their own parameter array, since one SqlParameter
            // cannot sit in two commands' collections.
            SqlParameter[] sumparameters = {
					new SqlParameter("@cyear", SqlDbType.Int,0)};
            sumparameters[0].Value = year;


            SqlParameter[] parameters = {
					new SqlParameter("@cyear", SqlDbType.Int,0)};
            parameters[0].Value = year;
            int count = DB.ExecuteScalar(sqlsum, sumparameters);
            SqlDataReader dr = DB.DataReader(sql, parameters);
            while (dr.Read())
            {
                i++;
                // For months 1, 5 and 9 with count=3, the output is {"month":"1" },{"month":"5"
                // },{"month":"9"}.
                if (i == count)
                {
                    sb.Append("{ \"month\": \"");
                    sb.Append(dr[0].ToString());
                    sb.Append("\"}");
                }
                else
                {
                    sb.Append("{ \"month\": \"");
                    sb.Append(dr[0].ToString());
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
