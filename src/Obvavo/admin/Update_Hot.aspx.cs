/*
 * Rewrites every stored page map after an admin login check. Each e_eachedition row's pagemap gets
 * name="usemap" added to a bare <map id="usemap"> tag, the same change Hotedit makes on save, and
 * is written back with Update_pagemap. The progress message is flushed before the loop so it shows
 * while the update runs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using Mvccom;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;


namespace Obvavo.admin {
    public class Update_Hot : System.Web.UI.Page {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e) {
            Checklogin ml = new Checklogin();
            ml.Admincheck();
            Response.Write("正在更新……");
            Response.Flush();
            string sql = "select id,[pagemap] from e_eachedition ";
            SqlDataReader dr = DB.DataReader(sql);
            string pagemap = "";
            ArticlePage articleclass = new ArticlePage();
            int id = 0;
            while (dr.Read()) {
                id = Fun.Toint(dr["id"].ToString());
                pagemap = dr["pagemap"].ToString();
                //更新map
                Regex rr = new Regex("<map id=\"usemap\">", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                // Only the exact bare tag matches, so maps that already have the name attribute
                // stay as they are; each row is still written back.
                pagemap = rr.Replace(pagemap, "<map id=\"usemap\" name=\"usemap\">");
                E_eacheditionbll.Update_pagemap(pagemap, id);
            }
            dr.Close();
            dr.Dispose();

            Response.Write("热点bug修复完成!<br>更新完成后请至后台清除缓存！");
        }
    }
}
