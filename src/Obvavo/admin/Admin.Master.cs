/*
 * Guards every admin page that uses this master and builds its shared header and side menu.
 * Page_Init runs the admin login check before any page content loads. Page_Load shows the admin
 * name and level from the session, HTML-encoded. It then renders the side menu from mvc_adminmenu,
 * keeping only the ids listed in Session["menus"].
 */
using System;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    /// <summary>
    /// 后台母版页 (Admin.Master): 检查登录, 显示当前管理员和本级别可用的左侧菜单
    /// </summary>
    public class Admin : MasterPage
    {
        protected Literal adminname;
        protected Literal menuli;

        protected void Page_Init(object sender, EventArgs e)
        {
            new Checklogin().Admincheck();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            adminname.Text = Server.HtmlEncode(Session["Adminname"] + " (" + Session["Jbname"] + ")");
            // The list is wrapped in commas so a lookup of ",5," matches only the whole id 5. For
            // example, "3,15" becomes ",3,15,", where ",5," is not found.
            menuli.Text = Menu("," + Session["menus"] + ",");
        }

        /// <summary>
        /// 左侧菜单: 只列出 menus 中的栏目及其页面
        /// </summary>
        protected string Menu(string menus)
        {
            // All menu rows are loaded once, and both Select calls below filter this in-memory
            // table.
            DataTable dt = DB.ExecuteReader("select id,classname,parentid,isrefer,referurl from mvc_adminmenu order by parentid,sortid", null);
            StringBuilder sb = new StringBuilder();
            foreach (DataRow group in dt.Select("parentid=0", "parentid"))
            {
                if (!menus.Contains("," + group["id"] + ","))
                {
                    continue;
                }
                // A permitted group still gets its heading when none of its children pass the
                // filter.
                sb.Append("<dl><dt>" + group["classname"] + "</dt>");
                foreach (DataRow item in dt.Select("parentid=" + group["id"]))
                {
                    if (menus.Contains("," + item["id"] + ","))
                    {
                        string url = item["referurl"].ToString();
                        // Relative targets are prefixed with the site and manage directories, so
                        // "Usermanage.aspx" becomes Webdirectory + ManageDirectory +
                        // "/Usermanage.aspx". Targets starting with "/" or "http" are kept as they
                        // are.
                        if (!url.StartsWith("/") && !url.StartsWith("http"))
                        {
                            url = Fun.Webdirectory + Fun.ManageDirectory + "/" + url;
                        }
                        sb.Append("<dd><a href=\"" + url + "\">" + item["classname"] + "</a></dd>");
                    }
                }
                sb.Append("</dl>");
            }
            return sb.ToString();
        }
    }
}
