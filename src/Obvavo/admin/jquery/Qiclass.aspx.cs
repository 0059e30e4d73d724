/*
 * Returns, for an admin caller, the top-level (parentid 0) classes of one issue as hand-built JSON
 * of the form {"classtable": [ {"id": "...", "classname": "..."} ]}, ordered by sortid. A count
 * query runs first so that the row loop knows which row is last and can leave off its trailing
 * comma.
 */
namespace Obvavo.admin.jquery
{
    public class Qiclass : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Mvcbll.Checklogin Mvcbll_Checklogin = new Mvcbll.Checklogin();
            Mvcbll_Checklogin.Admincheck();
            // Keeps Vary: * out of the response headers when output caching applies.
            Response.Cache.SetOmitVaryStar(true);
            System.Text.StringBuilder jsons = new System.Text.StringBuilder();
            jsons.Append("{\"classtable\": [ ");
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            int qiid = 0;
            if (Request.Form["qi"] != null)//编辑的,
            {
                // A missing qi leaves 0, and int.Parse throws on non-numeric input.
                qiid = int.Parse(Request.Form["qi"].ToString());
            }
            string query = "select id,classname from e_qiclass where parentid=0 and qiid=@qiid order by sortid  ";
            string countstr = "select count(id) from e_qiclass where parentid=0 and qiid=@qiid   ";
            int ino = 0;
            System.Data.SqlClient.SqlParameter[] parame_count = { new System.Data.SqlClient.SqlParameter("@qiid", System.Data.SqlDbType.Int, 0) };
            parame_count[0].Value = qiid;
            System.Data.SqlClient.SqlParameter[] parame_query = { new System.Data.SqlClient.SqlParameter("@qiid", System.Data.SqlDbType.Int, 0) };
            parame_query[0].Value = qiid;
            int nocount = FeiShareLibrary.DB.ExecuteScalar(countstr, parame_count);
            System.Data.SqlClient.SqlDataReader reader = FeiShareLibrary.DB.DataReader(query, parame_query);
            while (reader.Read())
            {
                ino += 1;
                // With nocount 3, rows 1 and 2 end in "}," and row 3 ends in "}", which gives
                // valid JSON. With no rows the array stays empty as [  ].
                if (ino == nocount)
                {
                    jsons.Append("{ \"id\": \"");
                    jsons.Append(reader[0].ToString());
                    jsons.Append("\", \"classname\": \"");
                    // The class name is escaped for a JavaScript string so that quotes or
                    // backslashes in it do not end the JSON value early.
                    jsons.Append(System.Web.HttpUtility.JavaScriptStringEncode(reader[1].ToString()));
                    jsons.Append("\" }");
                }
                else
                {
                    jsons.Append("{ \"id\": \"");
                    jsons.Append(reader[0].ToString());
                    jsons.Append("\", \"classname\": \"");
                    jsons.Append(System.Web.HttpUtility.JavaScriptStringEncode(reader[1].ToString()));
                    jsons.Append("\" },");
                }
            }
            reader.Close();
            reader.Dispose();
            jsons.Append(" ] }");
            //转换为字符串。
            Response.Write(jsons.ToString());
            jsons = null;
            Response.End();
        }
    }
}
