/*
 * Returns, as JSON of the form {"classtable": [ ... ]}, the id and classname of each class whose
 * parentid equals the posted p, ordered by sortid. After Checklogin.Admincheck, the Isintime site
 * setting chooses the source: mvc_class through DBIP when it is 1, otherwise e_class through DB.
 * Both branches build the same item format. The response uses the site encoding and is ended after
 * the JSON so no page markup follows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using FeiShareLibrary;
using Mvcbll;
using System.Data.SqlClient;
using System.Text;

namespace Obvavo.admin.jquery
{
    public class Class : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetOmitVaryStar(true);
            Checklogin cks = new Checklogin();
            cks.Admincheck();
            int p = 0;
            // A missing p leaves 0, so the top-level classes are returned.
            if (Request.Form["p"] != null)
            {
                p = Fun.Toint(Request.Form["p"].ToString());
            }
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            StringBuilder jsons = new StringBuilder();

            jsons.Append("{\"classtable\": [ ");

            if (Mvcbll.E_settingbll.Sitesetting.Isintime == 1)
            {
                //如果实时库是开的话
                string sqlstra = "select id,classname from mvc_class where parentid=@pid order by sortid  ";
                int nua = 0;
                SqlParameter[] paraa ={ new SqlParameter("@pid", SqlDbType.Int, 0) };
                paraa[0].Value = p;
                SqlDataReader dra = FeiShareLibrary.DBIP.DataReader(sqlstra, paraa);

                while (dra.Read())
                {
                    nua = nua + 1;

                    // The first row has no leading comma and later rows are prefixed with ",".
                    // With no rows the output is {"classtable": [  ] }.
                    if (nua == 1)
                    {
                        jsons.Append("{ \"id\": \"");
                        jsons.Append(dra[0].ToString());
                        jsons.Append("\", \"classname\": \"");
                        jsons.Append(dra[1].ToString());
                        jsons.Append("\" }");
                    }
                    else
                    {
                        jsons.Append(",{ \"id\": \"");
                        jsons.Append(dra[0].ToString());
                        jsons.Append("\", \"classname\": \"");
                        jsons.Append(dra[1].ToString());
                        jsons.Append("\" }");
                    }
                }
                dra.Close(); dra.Dispose();
            }
            else
            {
                //如果实时库是关的话用这个
                string sqlstr = "select id,classname from e_class where parentid=@pid order by sortid  ";
                int nu = 0;
                SqlParameter[] para ={ new SqlParameter("@pid", SqlDbType.Int, 0) };
                para[0].Value = p;
                SqlDataReader dr = FeiShareLibrary.DB.DataReader(sqlstr, para);

                while (dr.Read())
                {
                    // Same comma handling as the other branch: only the first item omits the
                    // leading ",".
                    nu = nu + 1;

                    if (nu == 1)
                    {
                        jsons.Append("{ \"id\": \"");
                        jsons.Append(dr[0].ToString());
                        jsons.Append("\", \"classname\": \"");
                        jsons.Append(dr[1].ToString());
                        jsons.Append("\" }");
                    }
                    else
                    {
                        jsons.Append(",{ \"id\": \"");
                        jsons.Append(dr[0].ToString());
                        jsons.Append("\", \"classname\": \"");
                        jsons.Append(dr[1].ToString());
                        jsons.Append("\" }");
                    }
                }
                dr.Close(); dr.Dispose();
            }



            jsons.Append(" ] }");
            Response.Write(jsons.ToString());
            jsons = null;
            // Ends the response so only the JSON reaches the client.
            Response.End();
        }
    }
}
