/*
 * AJAX endpoint that returns the width and height of the ad type whose id is posted as type, as
 * plain text in the form "width,height".
 */
using System;
using FeiShareLibrary;

using System.Data;
using System.Data.SqlClient;
using System.Text;
using Mvcbll;

namespace Obvavo.admin.jquery
{
    public partial class Getadtypewidth : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测登录
            Checklogin model = new Checklogin();
            model.Admincheck();
            int adtypeid = 0;
            if (Request.Form["type"] != null)
            {
                adtypeid =Fun.Toint( Request.Form["type"].ToString());
            }
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            int adwidth = 0;
            int adheight = 0;
            // A type id of 0 or less skips the query, so the reply is "0,0"; an unknown id also
            // leaves both values at 0.
            if (adtypeid > 0)
            {
                string sql = "select id,adwidth,adheight from mvc_adtype where id= @id ";
                SqlParameter[] parameters ={
								new SqlParameter("@id",SqlDbType.Int),
						};
                parameters[0].Value = adtypeid;
                SqlDataReader dr = DB.DataReader(sql, parameters);
                // Only the first row is read; the id is the key of the query, so at most one row
                // is expected.
                if (dr.Read())
                {
                    adwidth = Fun.Toint(dr["adwidth"].ToString());
                    adheight = Fun.Toint(dr["adheight"].ToString());

                }
                dr.Close();
                dr.Dispose(); 
            }

            // Response.End ends the request, so only this text is sent.
            Response.Write(adwidth + "," + adheight);
            Response.End();
             
        }
    }
}
