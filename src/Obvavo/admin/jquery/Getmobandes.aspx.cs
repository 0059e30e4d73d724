/*
 * After an admin login check, writes the classdes value of the e_moban row whose classen matches
 * the posted field p as the response text. The response is empty when p is absent or no row
 * matches.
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
using Newtonsoft.Json;

namespace Obvavo.admin.jquery
{
    public class Getmobandes : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin C = new Checklogin();
            C.Admincheck();

            string mydes = "";
            string classen = "";
            if (Request.Form["p"] != null)
            {
                classen = Fun.rep(Request.Form["p"].ToString());
            }

            Response.ContentEncoding = Encoding.GetEncoding(Fun.Webcode);//页面编码  

            //sql。
            string sqls = @"select classdes from e_moban where classen= @classen ";
            // The parameter is declared as VarChar of size 30, so a longer posted value is
            // truncated to that size before matching.
            SqlParameter[] parameters = {
					new SqlParameter("@classen", SqlDbType.VarChar,30)};//foldername
            parameters[0].Value = classen;

            SqlDataReader Sdr = DB.DataReader(sqls, parameters);
            // Only the first matching row is read, and any further matches are ignored.
            if (Sdr.Read())
            {
                mydes = Sdr[0].ToString();
            }
            Sdr.Close(); Sdr.Dispose();
           
            Response.Write(mydes);
            mydes = null;
            Response.End();
        }

    }
}
