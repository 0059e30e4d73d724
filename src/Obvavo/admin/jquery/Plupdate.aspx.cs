/*
 * Handles a post from the admin area. After the login and "haoedit" permission checks, it sets
 * isshen on one e_ping row to the posted value and answers with the plain text ok.
 */
namespace Obvavo.admin.jquery
{
    public class Plupdate : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Mvcbll.Checklogin Mvcbll_Checklogin = new Mvcbll.Checklogin();
            Mvcbll_Checklogin.Admincheck();
            Mvcbll.Mvc_adminjbbll.Verifijquery("haoedit");
            int pid = 0;
            if (Request.Form["id"] != null)
            {
                // int.Parse throws on a non-numeric id. A missing id leaves 0, so the update
                // targets id 0.
                pid = int.Parse(Request.Form["id"].ToString());
            }
            int shenpi1 = 0;
            if (Request.Form["isshen"] != null)
            {
                shenpi1 = FeiShareLibrary.Fun.Toint(Request.Form["isshen"].ToString().Trim());
            }
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            string sqlstr = "";
            sqlstr = "update e_ping set isshen=@isshen where id= @id ";
            System.Data.SqlClient.SqlParameter[] parame_ping ={    
                             new System.Data.SqlClient.SqlParameter("@isshen", System.Data.SqlDbType.Int,1), 
                             new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int, 0)  
                              };
            parame_ping[0].Value = shenpi1;
            parame_ping[1].Value = pid;
            FeiShareLibrary.DB.ExecuteNonQuery(sqlstr, parame_ping);
            // The reply is ok whenever the statement runs, even if no row matched.
            Response.Write("ok");
            Response.End();
        }
    }
}
