/*
 * Admin maintenance page that recomputes stored neighbour links, for all issues or for one issue
 * given by qiid. It first walks news rows joined to their edition placement. For each row
 * E_newsbll.EnewsNext fills four link strings by ref, and Mvc_info.Update_News_Href saves them. It
 * then walks editions with their issue dates and saves links from E_eacheditionbll.EditionNext.
 * Progress text is flushed to the browser between the passes.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Update_Href : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //loginchick

            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            // Runs before any query or output.
            logincheck.Admincheck();

            int qiid = 0;
            if (Request.QueryString["qiid"] != null)
            {
                // int.Parse throws on non-numeric input; a missing value or 0 processes every
                // issue.
                qiid = int.Parse(Request.QueryString["qiid"].ToString());
            }
            Response.Write("正在更新……");
            // Flushing sends the progress text to the browser before the long loops start.
            Response.Flush();

            string sqlstr = "select a.issuedate,a.infoid,b.newsid,b.editionid from e_news as a left join  e_newsban as  b on a.id=b.newsid ";
            if (qiid > 0)
            {
                sqlstr = "select a.issuedate,a.infoid,b.newsid,b.editionid from e_news as a left join  e_newsban as  b on a.id=b.newsid where a.qiid= " + qiid ;
            }
            SqlDataReader myReader = DB.DataReader(sqlstr);

            int newsid = 0;
            int editionid = 0;
            int infoid = 0;
            string pubdate = "";
            // Only href and webhref are cleared per row; s_href and w_href keep the previous row's
            // values going into each EnewsNext call.
            string href="",webhref="",s_href="",w_href="";
            while (myReader.Read())
            {
                href = "";
                webhref = "" ;
               
                // Columns by position: 0 issuedate, 1 infoid, 2 newsid, 3 editionid.
                infoid = Fun.Toint(myReader[1].ToString());
                newsid = Fun.Toint(myReader[2].ToString());
                editionid = Fun.Toint(myReader[3].ToString());
                pubdate = myReader[0].ToString();
                E_newsbll.EnewsNext(editionid, newsid, pubdate,ref href , ref webhref,ref  s_href, ref w_href);

                // An empty link is stored as the marker "no".
                if (href == "") { href = "no"; }
                if (webhref == "") { webhref = "no"; }
       
  
                Mvc_info.Update_News_Href(infoid, href, webhref,s_href,w_href);
            }
            myReader.Close();
            myReader.Dispose();
            Response.Write("更新文章链接完成<br>");

            //update edition

            sqlstr = "select a.id,a.qiid,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id ";
            if (qiid > 0)
            {
                sqlstr = "select a.id,a.qiid,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=" + qiid;
            }
            // Reuses the variable after the first reader has been closed.
            myReader = DB.DataReader(sqlstr);

            editionid = 0;
            pubdate = "";
            while (myReader.Read())
            {
                string shref = "";
                string whref = "";
                editionid = Fun.Toint(myReader[0].ToString());
                // Overwrites qiid with each row's own issue; the filter has already been applied
                // to the query.
                qiid = Fun.Toint(myReader[1].ToString());
                pubdate = myReader[2].ToString();
  
            // An edition with no matching issue reads a null date, which ToString turns into "",
            // so it is skipped.
            if(pubdate!=""){
                E_eacheditionbll.EditionNext(qiid, editionid, pubdate, ref shref, ref whref);

                // Same "no" marker as the article links.
                if (shref == "") { shref = "no"; }
                if (whref == "") { whref = "no"; }

                E_eacheditionbll.Update_Edition_Href(editionid, shref, whref);
            
            }

            }
            myReader.Close();
            myReader.Dispose();
            Response.Write("更新版面链接完成<br>");

        }

      
    }
}
