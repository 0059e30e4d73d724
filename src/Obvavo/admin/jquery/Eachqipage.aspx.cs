/*
 * An AJAX endpoint that, after Admincheck, lists the e_eachedition rows for a posted qiid as
 * hand-built JSON of the form {"classtable":[{"id":..,"classname":..},...]}. It first counts the
 * matching rows and then reads them. The count tells the loop which element is last, so that
 * element gets no trailing comma. Each classname comes from E_pageclassbll.Classns, fed with the
 * row's pageid and ismany. Response.End stops the request once the text is written.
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
    public partial class Eachqipage : System.Web.UI.Page
    {
        public int typeid;
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin checkbll = new Checklogin();
            checkbll.Admincheck();
            typeid = E_settingbll.Sitesetting.E_type;
            Response.Cache.SetOmitVaryStar(true);
            Response.ContentEncoding = Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            StringBuilder sb = new StringBuilder();
            sb.Append("{\"classtable\": [ ");
            int qiid = 0;
            if (Request.Form["qiid"] != null)
            {
                // A missing qiid queries with 0.
                qiid = int.Parse(Request.Form["qiid"].ToString());
            }
            string sql =
                "select id,pageid,pagetitle,ismany from e_eachedition where  qiid=@qiid ";
            string sqlsum =
            "select count(id) from e_eachedition where   qiid=@qiid  ";
            int i = 0;
            // Each command gets its own parameter array, because a SqlParameter can belong to only
            // one SqlParameterCollection at a time.
            SqlParameter[] sumparameters = {
					new SqlParameter("@qiid", SqlDbType.Int,0)};
            sumparameters[0].Value = qiid;


            SqlParameter[] parameters = {
					new SqlParameter("@qiid", SqlDbType.Int,0)};
            parameters[0].Value = qiid;
            int count = DB.ExecuteScalar(sqlsum, sumparameters);
            SqlDataReader dr = DB.DataReader(sql, parameters);
            string id = "";
            string pagetitle = "";
            int ismany = 0;
            while (dr.Read())
            {
                i++;
                id = dr[0].ToString();
                ismany = Fun.Toint(dr[3].ToString());
                // Columns are read by position: 0 id, 1 pageid, 3 ismany, matching the select
                // list.
                pagetitle = E_pageclassbll.Classns(Fun.Toint(dr[1].ToString()), ismany, 3);
                // With count=3, rows 1 and 2 end in "}," and row 3 in "}", which keeps the array
                // valid JSON.
                if (i == count)
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(id);
                    sb.Append("\", \"classname\": \"");
                    sb.Append(pagetitle);
                    sb.Append("\" }");
                }
                else
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(id);
                    sb.Append("\", \"classname\": \"");
                    sb.Append(pagetitle);
                    sb.Append("\" },");
                }
            }
            dr.Close();
            dr.Dispose();
            sb.Append(" ] }");
            Response.Write(sb.ToString());
            sb = null;
            // Ends the request so no page markup follows the JSON.
            Response.End();
        }
    }
}
