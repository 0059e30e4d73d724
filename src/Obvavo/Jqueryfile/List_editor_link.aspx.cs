/*
 * Returns an HTML fragment rather than a page: a `<ul>` listing the news items placed on one
 * edition, for an admin-only client script. It reads `editionid` from the query string, queries
 * `e_news` for items whose ids appear in `e_newsban` for that edition, and writes one link per
 * item. Each link's `id` carries the item's detail URL and its click calls `addnews(this)`.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.Jqueryfile
{
    public partial class List_editor_link : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The admin check is made before the query string is read or anything is written.
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();
            int editionid = 0;           
            // A missing `editionid` leaves 0, and the `Fun.Toint` result goes straight into the
            // SQL text.
            if (Request.QueryString["editionid"] != null)
            {
                editionid = Fun.Toint(Request.QueryString["editionid"].ToString());
            }
            StringBuilder liststr = new StringBuilder();
            //存放地址
            string url = "";
            
            // The left join keeps news rows that have no matching `mvc_info` row; their title
            // column is null and prints as an empty string.
            string sql = "select a.id,a.infoid,a.classid,a.qiid,b.title,a.issuedate from  e_news as a left join mvc_info as b  on a.infoid=b.id  where  a.id  in (select newsid from e_newsban where editionid=" + editionid + ") ";
            using (DataTable reader = FeiShareLibrary.DB.ExecuteReader(sql))
            {
                // A null or empty result still yields an empty `<ul></ul>`, so the caller always
                // receives a list element.
                if (reader != null && reader.Rows.Count > 0)
                {
                    liststr.Append("<ul>");
                    int newsid = 0;
                    string issuedate = "";
                    string title = "";
                    for (int index = 0; index < reader.Rows.Count; index++)
                    {
                        newsid = Fun.Toint(reader.Rows[index]["id"].ToString());                       
                        issuedate = reader.Rows[index]["issuedate"].ToString();
                        url = Linknews.detail(newsid, issuedate, 1, 0);
                        title = reader.Rows[index]["title"].ToString();                        

                        // The detail URL goes into the anchor's `id`, not its `href`; `href` is
                        // `javascript:void(0)`, so a click only runs `addnews(this)`, which can
                        // read the URL from the element.
                        liststr.Append("<li><a id=\"");
                        liststr.Append(url);
                        liststr.Append("\" onclick=\"addnews(this);\" href=\"javascript:void(0);\">");
                        liststr.Append(Fun.W3c(title));
                        liststr.Append("</a></li>");
                    }
                    liststr.Append("</ul>");
                }
                else
                {
                    liststr.Append("<ul>");                   
                    liststr.Append("</ul>");
                }
            }
           Response.Write(liststr.ToString());
           // `Response.End` stops the page here, so only the fragment is sent and none of the
           // page's own markup follows it.
           Response.End();
        }
    }
}
