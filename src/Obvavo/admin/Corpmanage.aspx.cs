/*
 * Renders the category tree stored in mvc_corp as indented list items with edit, delete and
 * add-child links. Menushow reads the children of one parent ordered by sortid and, after writing
 * each row, recurses into that row's children, so every item is followed by its whole subtree. All
 * calls append to the shared htmlBuilder and advance the shared counter i. Page_Load copies the
 * result into the menuli literal, but only on the first request.
 */
using Mvccom;
using Mvcbll;
using FeiShareLibrary;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Obvavo.admin
{
    public partial class Corpmanage : System.Web.UI.Page
    {
        /// <summary>
        /// Counts rows across all recursion levels, so the stripes alternate over the whole tree
        /// rather than restarting at each level.
        /// </summary>
        public int i;
        public System.Text.StringBuilder htmlBuilder = new System.Text.StringBuilder();
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Menushow(0, 1);
                menuli.Text = htmlBuilder.ToString();
                // Menushow appends to this builder, so it must run before the builder is released
                // here.
                htmlBuilder = null; //先清空
            }
        }
        protected void Menushow(int parent, int level)
        {
            string sql = "select id,classname,classdes,parentid,depth,parentpath,sortid from mvc_corp where parentid= " + parent + "  order by sortid ";
            using (DataTable dt = DB.ExecuteReader(sql))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Indentation grows by 60px per level: level 1 is 60px and level 3 is 180px.
                    int _leftw = level * 60;
                    string _back = "";
                    string _nextjb = "";
                    // _nextjb is the Chinese numeral for the next level and appears in the
                    // add-child label. Level 1 gives 二 (two) and level 5 gives 六 (six); deeper
                    // levels fall back to 二.
                    switch (level)
                    {
                        case 1:
                            _nextjb = "二";
                            break;
                        case 2:
                            _nextjb = "三";
                            break;
                        case 3:
                            _nextjb = "四";
                            break;
                        case 4:
                            _nextjb = "五";
                            break;
                        case 5:
                            _nextjb = "六";
                            break;
                        default:
                            _nextjb = "二";
                            break;
                    }
                    int _rowid = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        i++;
                        _rowid = int.Parse(dr.ItemArray[0].ToString());
                        // i is incremented before this test, so the 1st, 3rd and 5th rows get the
                        // menubg class and even rows get none.
                        if (i % 2 == 0 && i >= 2)
                        {
                            _back = "";
                        }
                        else
                        {
                            _back = " class=\"menubg\" ";
                        }
                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(_leftw);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(_back);
                        htmlBuilder.Append(" > __|");
                        htmlBuilder.Append(level);
                        htmlBuilder.Append("| <a href=\"Corpadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(_rowid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(dr.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(_rowid);
                        htmlBuilder.Append("]</a> （<a href=\"Corpadd.aspx?action=del&id=");

                        htmlBuilder.Append(_rowid);
                        // The delete confirmation sits on the inner span, and the add link passes
                        // this row's id as the parentid of the new item.
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此栏目吗?');\">删除</span></a>）  >>  <a class=\"addc\" href=\"Corpadd.aspx?parentid=");
                        htmlBuilder.Append(_rowid);
                        htmlBuilder.Append("\">添加");
                        htmlBuilder.Append(_nextjb);
                        htmlBuilder.Append("级栏目</a></li>");
                        // Recursing here, inside the loop, places a row's children directly after
                        // it and before its next sibling.
                        Menushow(_rowid, level + 1);

                    }

                }

            }

        }
    }
}
