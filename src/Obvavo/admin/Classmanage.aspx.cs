/*
 * Renders the whole e_class category tree as one flat list of li items, indented by depth, with
 * edit, delete and add-child links. On the first request, Page_Load calls Menushow(0, 1). Menushow
 * queries the children of a parent, appends each row and then recurses into that row's children
 * straight away. This depth-first order places every subtree directly under its parent. All levels
 * of the recursion share the htmlBuilder field and the counter i. The builder is copied into
 * menuli once rendering is finished.
 */
namespace Obvavo.admin
{
    using FeiShareLibrary;
    using Mvcbll;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class Classmanage : Page
    {
        /// <summary>
        /// Counts rows across the whole tree, not per level, so shading alternates down the
        /// rendered list at any depth.
        /// </summary>
        public int i;
        protected Literal menuli;
        public StringBuilder htmlBuilder = new StringBuilder();

        public Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                this.Menushow(0, 1);
                this.menuli.Text = this.htmlBuilder.ToString();
                this.htmlBuilder = null;
            }
        }

        protected void Menushow(int parent, int level)
        {
            // One query is issued for each node visited, including leaves, whose query returns no
            // rows and ends the recursion.
            string sql = "select id,classname,classdes,parentid,depth,parentpath,sortid from e_class where parentid= " + parent + "  order by sortid ";
            using (DataTable table = DB.ExecuteReader(sql, null))
            {
                if ((table != null) && (table.Rows.Count > 0))
                {
                    // Indent is 60px per level: level 1 gives 60px, and level 3 gives 180px.
                    int padding = level * 60;
                    string rowClass = "";
                    string nextLevelName = "";
                    // Picks the Chinese ordinal of the child level for the add link: level 1
                    // offers 二, level 3 offers 四. Levels outside 1 to 5 fall back to 二.
                    switch (level)
                    {
                        case 1:
                            nextLevelName = "二";
                            break;

                        case 2:
                            nextLevelName = "三";
                            break;

                        case 3:
                            nextLevelName = "四";
                            break;

                        case 4:
                            nextLevelName = "五";
                            break;

                        case 5:
                            nextLevelName = "六";
                            break;

                        default:
                            nextLevelName = "二";
                            break;
                    }
                    foreach (DataRow row in table.Rows)
                    {
                        this.i++;
                        int classId = int.Parse(row.ItemArray[0].ToString());
                        // Odd counts get the menubg class, so the first row (i = 1) is shaded and
                        // the second is not.
                        if ((this.i % 2) == 0)
                        {
                            rowClass = "";
                        }
                        else
                        {
                            rowClass = " class=\"menubg\" ";
                        }
                        this.htmlBuilder.Append("<li style=\"padding-left:");
                        this.htmlBuilder.Append(padding);
                        this.htmlBuilder.Append("px\" ");
                        this.htmlBuilder.Append(rowClass);
                        this.htmlBuilder.Append(" > __|");
                        this.htmlBuilder.Append(level);
                        this.htmlBuilder.Append("| <a href=\"Classadd.aspx?action=edit&parentid=");
                        this.htmlBuilder.Append(parent);
                        this.htmlBuilder.Append("&id=");
                        this.htmlBuilder.Append(classId);
                        this.htmlBuilder.Append("\" >");
                        this.htmlBuilder.Append(row.ItemArray[1].ToString());
                        this.htmlBuilder.Append(" [");
                        this.htmlBuilder.Append(classId);
                        this.htmlBuilder.Append("]</a> （<a href=\"Classadd.aspx?action=del&id=");
                        this.htmlBuilder.Append(classId);
                        this.htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此分类吗?');\">删除</span></a>）");
                        // The add-child link appears only on levels 1 to 3. Rows at deeper levels
                        // that already exist are still rendered, because the recursion has no
                        // depth limit.
                        if (level < 4)
                        {
                            this.htmlBuilder.Append("&gt;&gt;  <a class=\"addc\" href=\"Classadd.aspx?parentid=");
                            this.htmlBuilder.Append(classId);
                            this.htmlBuilder.Append("\">添加");
                            this.htmlBuilder.Append(nextLevelName);
                            this.htmlBuilder.Append("级分类</a>");
                        }
                        this.htmlBuilder.Append("</li>");
                        // Recursing right after the row is appended keeps each row's children
                        // directly beneath it.
                        this.Menushow(classId, level + 1);
                    }
                }
            }
        }
    }
}
