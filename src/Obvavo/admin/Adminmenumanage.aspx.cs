/*
 * Builds the admin menu tree from mvc_adminmenu as list items and places the HTML in the menuli
 * literal. Page_Load runs the "adminsee" permission check, then on first load starts Menushow at
 * parent 0, level 1. Menushow walks the tree depth first: it reads one parent's children in sortid
 * order, writes a line for each child, and then recurses into that child before it moves to the
 * next sibling, so each subtree follows its parent. All levels of recursion share the page's
 * htmlBuilder and the row counter i, and the finished text is copied into menuli only once.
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

using Mvcbll;

namespace Obvavo.admin
{
    public class Adminmenumanage : System.Web.UI.Page
    {
        protected Literal menuli;

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        /// <summary>
        /// Counts rows written across every level of recursion. It must outlive a single Menushow
        /// call because the alternating row style depends on each row's overall position.
        /// </summary>
        public int i;
        public StringBuilder htmlBuilder = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The permission check runs on postbacks as well as on first load, before any query.
            Mvc_adminjbbll.Verifi("adminsee", null);
            if (!IsPostBack)
            {
                Menushow(0, 1);
                menuli.Text = htmlBuilder.ToString();
                // The builder is dropped after use, so a second Menushow call on this page
                // instance would throw.
                htmlBuilder = null;
            }

        }
        /// <summary>
        /// Writes the children of parent at the given level and then their descendants. The
        /// recursion stops at a node whose query returns no rows, and the code sets no depth limit.
        /// </summary>
        protected void Menushow(int parent, int level)
        {
            string pq = null;
            pq = "select id,classname,classdes,parentid,depth,parentpath,sortid from mvc_adminmenu where parentid= " + parent + "  order by sortid ";

            using (DataTable dt = FeiShareLibrary.DB.ExecuteReader(pq, null))
            {
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    // Indent grows 60px per level: level 1 is 60px and level 3 is 180px. Nesting
                    // is shown only through this padding.
                    int paddingeach = level * 60;
                    string bgcolor = "";
                    string catname = "";
                    int Strid;
                    // Label for the child level used in the "add" link. Because that link is
                    // written only when level < 2, only case 1 takes effect here.
                    switch (level)
                    {
                        case 1:
                            catname = "二"; break;
                        case 2:
                            catname = "三"; break;
                        case 3:
                            catname = "四"; break;
                        case 4:
                            catname = "五"; break;
                        case 5:
                            catname = "六"; break;
                        default:
                            catname = "二"; break;
                    }
                    Strid = 0;

                    foreach (DataRow dr in dt.Rows)
                    {
                        i = i + 1;
                        // Column 0 is id. int.Parse throws if it is not numeric.
                        Strid = int.Parse(dr.ItemArray[0].ToString());

                        // Odd positions get the menubg class and even ones get none: i=1 gets
                        // menubg, i=2 is plain, i=3 gets menubg, continuing across levels.
                        if (i % 2 == 0 && i >= 2)
                        {
                            bgcolor = "";
                        }
                        else
                        {
                            bgcolor = " class=\"menubg\" ";
                        }
                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(paddingeach);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(bgcolor);
                        htmlBuilder.Append(" > __|");
                        htmlBuilder.Append(level);
                        // The edit link passes both the parent and the row id. The delete link
                        // passes only the id and asks for confirmation in the browser.
                        htmlBuilder.Append("| <a href=\"Adminmenuadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(Strid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(dr.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(Strid);
                        htmlBuilder.Append("]</a> （<a href=\"Adminmenuadd.aspx?action=del&id=");
                        htmlBuilder.Append(Strid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此分类吗?');\">删除</span></a>）");
                        // The add-child link appears only on top-level rows, so this page offers
                        // children for level-1 items only.
                        if (level < 2)
                        {
                            htmlBuilder.Append("&gt;&gt;  <a class=\"addc\" href=\"Adminmenuadd.aspx?parentid=");
                            htmlBuilder.Append(Strid);
                            htmlBuilder.Append("\">添加");
                            htmlBuilder.Append(catname);
                            htmlBuilder.Append("级分类</a>");
                        }
                        htmlBuilder.Append("</li>");
                        // Recurses after the li is closed, so children are written as following
                        // siblings in the same flat list.
                        Menushow(Strid, level + 1);
                    }
                }
            }

        }
    }
}
