namespace Obvavo.admin.jquery
{
    public class Qiclass : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Mvcbll.Checklogin Mvcbll_Checklogin = new Mvcbll.Checklogin();
            Mvcbll_Checklogin.Admincheck();
            Response.Cache.SetOmitVaryStar(true);
            System.Text.StringBuilder texthaoreadedit_view = new System.Text.StringBuilder();
            texthaoreadedit_view.Append("{\"classtable\": [ ");
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            int qiid = 0;
            if (Request.Form["qi"] != null)//编辑的,
            {
                qiid = int.Parse(Request.Form["qi"].ToString());
            }
            string query = "select id,classname from e_qiclass where parentid=0 and qiid=@qiid order by sortid  ";
            string countstr = "select count(id) from e_qiclass where parentid=0 and qiid=@qiid   ";
            int ino = 0;
            System.Data.SqlClient.SqlParameter[] parame_couont = { new System.Data.SqlClient.SqlParameter("@qiid", System.Data.SqlDbType.Int, 0) };
            parame_couont[0].Value = qiid;
            System.Data.SqlClient.SqlParameter[] parame_query = { new System.Data.SqlClient.SqlParameter("@qiid", System.Data.SqlDbType.Int, 0) };
            parame_query[0].Value = qiid;
            int nocount = FeiShareLibrary.DB.ExecuteScalar(countstr, parame_couont);
            System.Data.SqlClient.SqlDataReader reader = FeiShareLibrary.DB.DataReader(query, parame_query);
            while (reader.Read())
            {
                ino += 1;
                if (ino == nocount)
                {
                    texthaoreadedit_view.Append("{ \"id\": \"");
                    texthaoreadedit_view.Append(reader[0].ToString());
                    texthaoreadedit_view.Append("\", \"classname\": \"");
                    texthaoreadedit_view.Append(System.Web.HttpUtility.JavaScriptStringEncode(reader[1].ToString()));
                    texthaoreadedit_view.Append("\" }");
                }
                else
                {
                    texthaoreadedit_view.Append("{ \"id\": \"");
                    texthaoreadedit_view.Append(reader[0].ToString());
                    texthaoreadedit_view.Append("\", \"classname\": \"");
                    texthaoreadedit_view.Append(System.Web.HttpUtility.JavaScriptStringEncode(reader[1].ToString()));
                    texthaoreadedit_view.Append("\" },");
                }
            }
            reader.Close();
            reader.Dispose();
            texthaoreadedit_view.Append(" ] }");
            //➋ 转换为字符串。
            Response.Write(texthaoreadedit_view.ToString());
            texthaoreadedit_view = null;
            Response.End();
        }
    }
}
