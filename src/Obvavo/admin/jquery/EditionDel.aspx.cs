/*
 * Deletes newspaper pages (editions) for an admin AJAX call and repairs the next-page links of the
 * pages left in the same issue. After the login and delete-permission checks, it reads a
 * comma-separated list of id:qiid pairs from the posted ids field and deletes each page through
 * Deledition. For each successful delete, it recomputes the next links of every remaining page in
 * that issue. It writes ok when the list was non-empty; otherwise the body stays empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text; 
using Mvcbll; 
using Mvcmode; 
using FeiShareLibrary;

namespace Obvavo.admin.jquery
{
    public partial class EditionDel : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin checklogin = new Checklogin();
            checklogin.Admincheck();
            Mvc_adminjbbll.Verifijquery("haodel",null);    //权限判断
            string ids; ids = "";
            if ((Request.Form["ids"] != null)) { ids = Fun.rep(Request.Form["ids"].ToString()); }
           
            // The reply uses the site's configured encoding, Fun.Webcode.
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);

            int qiid = 0;
            if (ids != "")
            {
                // Example: "12:3,15:3" deletes page 12 and refreshes issue 3, then deletes 15 and
                // refreshes issue 3 again.
                string[] strArr = ids.Split(',');
                int id=0; int isdel;
                foreach (string OneID in strArr)
                {
                    id = 0; id = Fun.Toint(OneID.Split(':')[0]);
                    qiid = 0; qiid = Fun.Toint(OneID.Split(':')[1]);
                    isdel = E_eacheditionbll.Deledition(id);
                    // Links are recomputed only when Deledition returns 1.
                    if (isdel == 1)
                    {
                        string nextpageids, nexttitles; 
                        nextpageids = "";nexttitles = ""; 

                        string sql; 
                        // Lists every page still in the issue along with the issue date; each row
                        // is passed to EditionNext.
                        sql = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";
                        SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@qiid", SqlDbType.Int, 0) };
                        sp[0].Value = qiid;
                        SqlDataReader reader;
                        reader = DB.DataReader(sql, sp);
                        int nowhave;
                        nowhave = 0; 
                        string issuedatenow="";
                        nextpageids = ""; nexttitles = "";
                        while (reader.Read())
                        {
                            nextpageids = "";nexttitles = ""; 
                            nowhave = Fun.Toint(reader[0].ToString());
                            issuedatenow = reader[1].ToString();
                            
                            E_eacheditionbll.EditionNext(qiid, nowhave, issuedatenow, ref nextpageids, ref nexttitles);
                            // A page with no next page or title is marked "no" rather than left
                            // empty.
                            if (nextpageids == "") { nextpageids = "no"; }
                            if (nexttitles == "") { nexttitles = "no"; }
                            
                            E_eacheditionbll.Update_Edition_Href(nowhave, nextpageids, nexttitles);
                        }
                        reader.Close();
                        reader.Dispose();
                    }
                }
                // ok is written even if some deletes returned something other than 1.
                Response.Write("ok");
            }
            Response.End();
        }
    }
}
