/*
 * Returns the direct children of one e_pageclass category as JSON for a script caller, in the form
 * {"classtable": [{ "id", "classname", "sortid" }, ...]}. With maxdepth=1 it first reads the
 * deepest depth and, if that is 0, replies with just "0". Otherwise it counts the children of the
 * parent id p and then reads them in sortid order, using the count to leave the comma off the last
 * object. A missing p lists the top-level categories, with parent id 0.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin.jquery
{
    /// <summary>
    /// pageclass 的摘要说明。
    /// </summary>
    public partial class Pageclass : System.Web.UI.Page
    {
        public int typeid = 0;
        #region 绑定栏目json格式
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Checklogin ckl = new Checklogin();
            ckl.Admincheck();

            // SetOmitVaryStar stops the output cache from adding "*" to the Vary header.
            Response.Cache.SetOmitVaryStar(true);

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            int maxclass = 0;
            if (Request.Form["maxdepth"] != null)
            {
                maxclass = int.Parse(Request.Form["maxdepth"].ToString());
            }
            if (maxclass == 1)
            {
                string strmax = "select max(depth) from e_pageclass  ";

                int maxdepth = DB.ExecuteScalar(strmax, null);

                // Only a maximum depth of 0 stops here; any other depth falls through to the
                // normal listing.
                if (maxdepth == 0)
                {
                    Response.Write(maxdepth);
                    Response.End();
                }
            }
            StringBuilder strjson = new StringBuilder();
            strjson.Append("{\"classtable\": [ ");
            int parentid = 0;
            if (Request.Form["p"] != null)
            {
                parentid = int.Parse(Request.Form["p"].ToString());
            }
            string sqlstr = "select id,classname,sortid from e_pageclass where parentid=@pid  order by sortid  ";
            string sqlstr2 = "select count(id) from e_pageclass where parentid=@pid  ";
            int i = 0;//计算个个数，好添加 ", " 分隔符
            // Two separate parameter arrays are built because a SqlParameter can belong to only
            // one command's parameter collection at a time.
            SqlParameter[] pm = new SqlParameter[1] {
                    new SqlParameter("@pid", System.Data.SqlDbType.Int)};
            pm[0].Value = parentid;
            SqlParameter[] pm2 = new SqlParameter[1] {
                    new SqlParameter("@pid", System.Data.SqlDbType.Int)};
            pm2[0].Value = parentid;
            // The count is taken first so the loop knows which row is last; for example, with 3
            // rows the first two end with "}," and the third with "}".
            int recordcount = DB.ExecuteScalar(sqlstr2, pm);

            SqlDataReader SQLdr = DB.DataReader(sqlstr, pm2);
            while (SQLdr.Read())
            {
                i++;
                if (i == recordcount)
                {
                    strjson.Append("{ \"id\": \"");
                    strjson.Append(SQLdr[0].ToString());
                    strjson.Append("\", \"classname\": \"");


                    strjson.Append(SQLdr[1].ToString());
                    strjson.Append("\", \"sortid\": \"");


                    strjson.Append(SQLdr[2].ToString());

                    strjson.Append("\" }");
                }
                else
                {
                    strjson.Append("{ \"id\": \"");
                    strjson.Append(SQLdr[0].ToString());
                    strjson.Append("\", \"classname\": \"");
                    strjson.Append(SQLdr[1].ToString());
                    strjson.Append("\", \"sortid\": \"");
                    strjson.Append(SQLdr[2].ToString());

                    strjson.Append("\" },");
                }
            }

            // The reader is closed before the response is ended, so its connection is released
            // first.
            SQLdr.Close();
            SQLdr.Dispose();
            strjson.Append(" ] }");
            Response.Write(strjson.ToString());
            strjson = null;
            Response.End();
        }
        #endregion

    }
}
