/*
 * Answers an admin AJAX post with a JSON object whose classtable array lists issues as id and
 * label pairs. The form values year, month, nowqi, isadd and isnews pick the filter, the sort
 * direction and whether only issues with editions count. A count query runs first so the writer
 * knows which row is last. With no year and more than 120 matching issues, the list is emptied or
 * cut down to the current issue.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;

namespace Obvavo.admin.jquery
{
    public partial class Monthqi : System.Web.UI.Page
    {
        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
           
            Checklogin checklogin = new Checklogin();            
            checklogin.Admincheck();

            // Leaves the Vary: * header out of cached responses.
            Response.Cache.SetOmitVaryStar(true);

            typeid = E_settingbll.Sitesetting.E_type;

            // The JSON is encoded in the site's configured Fun.Webcode encoding.
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);


            System.Text.StringBuilder strOut = new System.Text.StringBuilder();

            strOut.Append("{\"classtable\": [ ");

            int year = 0;
            // Each form value is optional and defaults to 0; a non-numeric value makes int.Parse
            // throw.
            if (Request.Form["year"] != null && Request.Form["year"].ToString() != "")
            {
                year = int.Parse(Request.Form["year"].ToString());
            }

            int month = 0;
            if (Request.Form["month"] != null && Request.Form["month"].ToString() != "")
            {
                month = int.Parse(Request.Form["month"].ToString());
            }

            int nowqi = 0;
            if (Request.Form["nowqi"] != null && Request.Form["nowqi"].ToString() != "")
            {
                nowqi = int.Parse(Request.Form["nowqi"].ToString());
            }


            int isadd = 0;
            if (Request.Form["isadd"] != null && Request.Form["isadd"].ToString() != "")
            {
                isadd = int.Parse(Request.Form["isadd"].ToString());
            }
            //isadd=1增加模式下可以变换年月
            int isnews = 0;
            if (Request.Form["isnews"] != null && Request.Form["isnews"].ToString() != "")
            {
                isnews = int.Parse(Request.Form["isnews"].ToString());
            }
            
                  
                string Strwhere = "";
                // Sort direction is descending by default and with only a year. A year plus a
                // month lists ascending, and isadd=1 always restores descending.
                string sortorder = "  desc";
                if (year > 0)
                {
                    sortorder = " desc";
                    Strwhere = " and nowyear=" + year + " ";
                    if (month > 0)
                    {
                        sortorder = "";
                        Strwhere += " and nowmonth=" + month + " ";
                    }
                }
                if (isadd == 1)
                {
                    //增加时看增加年
                    sortorder = " desc";
                }
                string cmdText = "";
                string cmdText2 = "";

                // Sorts by issue number, or by issue date when Isdatesort is 1.
                string sorttype = "totalqi";
                if (E_settingbll.Sitesetting.Isdatesort == 1)
                {
                    sorttype = "issuedate";
                }


                // The where 1=1 lets each filter start with " and"; cmdText2 counts the same rows.
                cmdText = "select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi from e_eachqi where 1=1 " + Strwhere + "  order by " + sorttype + sortorder;
                cmdText2 = "select count(id) from e_eachqi where 1=1" + Strwhere + "   ";

                //根据情况更改数据

                if (isnews == 1)
                {
                    // isnews=1 switches to issues joined with their editions. The filter is
                    // rebuilt with the a. table prefix, and the count uses distinct ids.
                    if (year > 0)
                    {
                        Strwhere = " and a.nowyear=" + year + " ";
                        if (month > 0)
                        {
                            Strwhere += " and a.nowmonth=" + month + " ";
                        }
                    }
                    cmdText = "select distinct a.id,(N'第'+cast(a.totalqi as varchar) +N'期(' + CONVERT(varchar, a.issuedate, 111)+N')') as qi,a.totalqi,a.issuedate from e_eachqi as a right join e_eachedition as b on a.id=b.qiid  where 1=1 " + Strwhere + "  order by a." + sorttype + sortorder;
                    cmdText2 = "select count(distinct a.id) from e_eachqi as a right join e_eachedition as b on a.id=b.qiid where  1=1 " + Strwhere + "";                
                }


                

                int qishu = DB.ExecuteScalar(cmdText2, null);

                // With no year and over 120 matches, both queries are replaced by ones that match
                // nothing (1=0), unless isadd=1 returns only the nowqi issue. The count is rerun
                // so it matches the new query.
                if (year == 0 && qishu > 120)//避免默认情况下刷新过多的期次
                {
                    cmdText = "select top 1 id from e_eachqi where 1=0  ";
                    cmdText2 = "select count(id) from e_eachqi where 1=0 ";

                    if (isadd == 1)
                    {
                        cmdText = "select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi from e_eachqi where id= " + nowqi + "";
                        cmdText2 = "select count(id) from e_eachqi where id=" + nowqi;
                    }
              
                    qishu = DB.ExecuteScalar(cmdText2, null);
                }
                
                int kk = 0;

                using (SqlDataReader dr = DB.DataReader(cmdText, null))
                {
                    string ids = "";
                    string qi = "";
                    while (dr.Read())
                    {
                        kk = kk + 1;
                        ids = dr[0].ToString();
                        qi = dr[1].ToString();
                        // No comma follows the row whose position equals the counted total. With
                        // qishu 3, rows one and two end in "}," and row three ends in "}", so the
                        // output relies on the count equalling the rows read.
                        if (kk == qishu)//最后一个不加逗号
                        {

                            strOut.Append("{ \"id\": \"");
                            strOut.Append(ids);
                            strOut.Append("\", \"classname\": \"");
                            strOut.Append(qi);
                            strOut.Append("\" }");

                        }
                        else
                        {

                            strOut.Append("{ \"id\": \"");
                            strOut.Append(ids);
                            strOut.Append("\", \"classname\": \"");
                            strOut.Append(qi);
                            strOut.Append("\" },");

                        }


                    }

                    dr.Close();
                    dr.Dispose();
                }
            
            
            
            strOut.Append(" ] }");

            Response.Write(strOut.ToString());

            strOut = null;
            // Ends the response so nothing else is rendered after the JSON.
            Response.End();
        }
    }
}
