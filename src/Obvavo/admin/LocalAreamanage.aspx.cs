/*
 * Shows the admin tree of regions stored in `mvc_city`. `Menushow` walks the tree depth-first,
 * running one query per node for its children by `parentid`. It appends each region to the shared
 * `htmlBuilder` as an indented `<li>` with edit, delete and add-child links. On the first load the
 * finished markup is copied into the `menuli` literal. The field `i` counts rows across the whole
 * walk so row shading alternates over the printed list.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class LocalAreamanage : System.Web.UI.Page
    {
        /// <summary>
        /// Accumulator shared by every recursive `Menushow` call; it is set to null after use, so a
        /// later `Menushow` call in the same request would throw.
        /// </summary>
        public StringBuilder htmlBuilder = new StringBuilder();
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The tree is built only on the initial request; postbacks do not rebuild it.
            if (!IsPostBack)
            {
                // Regions with `parentid` 0 are the top level, printed as level 1.
                this.Menushow(0, 1);
                menuli.Text = htmlBuilder.ToString();
                htmlBuilder = null;
            }
        }
        /// <summary>
        /// Counts rows across all levels, not per level, so shading follows print order: rows 1 and
        /// 3 get `menubg`, row 2 gets none.
        /// </summary>
        public int i;
        protected void Menushow(int parent, int level)
        {
           
            // Children are listed in `sortid` order, which fixes sibling order in the output.
            string sql = "select areaid,cnname,pinyin,parentid,depth,parentpath,sortid from mvc_city where parentid= " + parent + "  order by sortid ";
            using (DataTable dt = DB.ExecuteReader(sql))
            {
                   
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Indent grows 60px per level: level 1 is 60px and level 3 is 180px.
                    int leftnum = level * 60;
                    string bgstr = "";
                    string areaStr = "";
                    int currentid = 0;
                    // `areaStr` labels the level that the add-child link creates, one above the
                    // current level: level 1 offers level 二. Level 5 gets a label but never shows
                    // the link.
                    switch (level)
                    {
                        case 1:
                            areaStr = "二";
                            break;
                        case 2:
                            areaStr = "三";
                            break;
                        case 3:
                            areaStr = "四";
                            break;
                        case 4:
                            areaStr = "五";
                            break;
                        case 5:
                            areaStr = "六";
                            break;
                        default:
                            areaStr = "二";
                            break;

                    }

                    foreach (DataRow row in dt.Rows)
                    {
                        // Column 0 is `areaid`, following the select list order; `int.Parse`
                        // throws on a non-numeric value.
                        i++; currentid = int.Parse(row.ItemArray[0].ToString());
                        // Even-numbered rows are plain and odd-numbered rows get the `menubg`
                        // class.
                        if (i % 2 == 0 && i >= 2)
                        {
                            bgstr = "";
                        }
                        else
                        {
                            bgstr = " class=\"menubg\" ";
                        }
                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(leftnum);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(bgstr);
                        htmlBuilder.Append(" > __|");
                        htmlBuilder.Append(level);
                        // The edit link carries both the parent id and the region id; the delete
                        // link carries only the id, and its confirm prompt cancels navigation when
                        // declined.
                        htmlBuilder.Append("| <a href=\"LocalAreaadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(currentid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(row.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(currentid);
                        htmlBuilder.Append("]</a> （<a href=\"LocalAreaadd.aspx?action=del&id=");
                        htmlBuilder.Append(currentid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此地区吗?');\">删除</span></a>）");
                        // The add-child link is offered only below level 5, but the recursion
                        // below still prints any deeper rows found in the data.
                        if (level < 5)
                        {
                            htmlBuilder.Append("&gt;&gt;  <a class=\"addc\" href=\"LocalAreaadd.aspx?parentid=");
                            htmlBuilder.Append(currentid);
                            htmlBuilder.Append("\">添加");
                            htmlBuilder.Append(areaStr);
                            htmlBuilder.Append("级区域</a>");
                        }
                        htmlBuilder.Append("</li>");
                        // Recursing right after the row is appended prints each region directly
                        // followed by its whole subtree. The `parentid` links must form a tree,
                        // because a cycle would recurse without end.
                        Menushow(currentid, level + 1);
                       
                    }                           

                }
            }
            ;
           
        }
       
    }
}
