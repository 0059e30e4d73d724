/*
 * Renders the top level of the area tree as HTML for the city admin page and lets the admin
 * recompute every area's depth. On the first request only, Page_Load calls Menushow for parent 0
 * at level 1. Menushow appends one paragraph per child area, with edit, delete and add-sublevel
 * links, into the shared htmlBuilder, and Page_Load then copies that text into the menuli literal.
 * ischild runs one query per row to see whether an area has children. update_bu_Click reads a
 * comma-separated column for each area, stores the derived depth and reloads the page with an
 * alert.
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
using FeiShareLibrary;
using Mvcbll;
using System.Text;

namespace Obvavo.admin
{
    public partial class Citymanage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return (Obvavo.admin.Admin)this.Page.Master; }
        }
        
        /// <summary>
        /// Row counter shared by every Menushow call in the request; odd values give a row the
        /// menubg class, so rows alternate background.
        /// </summary>
        public int i;
        /// <summary>
        /// Menushow appends here; Page_Load reads it once and then drops it.
        /// </summary>
        public StringBuilder htmlBuilder = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {
            
            if (!IsPostBack)
            {

                // Parent 0 and level 1 select the top level; isem 0 with level 1 means no indent
                // images.
                Menushow(0, 1, 0);
                menuli.Text = htmlBuilder.ToString();
                // After this the builder is null, so Menushow must not run again in the same
                // request.
                htmlBuilder = null;
                // Adds a browser confirm so the depth rebuild only posts back when the admin
                // accepts.
                update_bu.Attributes.Add("onclick", "return confirm('确定要更改所有设置吗?');");
            }
        }

        /// <summary>
        /// parent picks whose children are listed, level sets the labels and indentation, and isem
        /// picks the indent image for levels 2 and up. Nothing is written when Sel_all returns null
        /// or no rows, not even the wrapping div.
        /// </summary>
        protected void Menushow(int parent, int level, int isem)
        {
            using (DataTable dt = Mvc_area.Sel_all(parent))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        int rowcount = dt.Rows.Count;
                        string templevels = "";
                        string pp = "";
                        int areaid;
                        int i2;
                        string tempbr = "";
                        string tempimg = "";
                        string tempindent = "";

                        // templevels names the level below this one for the add link: level 1
                        // gives 二, level 5 gives 六, and any other level falls back to 二.
                        switch (level)
                        {
                            case 1:
                                templevels = "二"; break;
                            case 2:
                                templevels = "三"; break;
                            case 3:
                                templevels = "四"; break;
                            case 4:
                                templevels = "五"; break;
                            case 5:
                                templevels = "六"; break;
                            default:
                                templevels = "二"; break;
                        }
                        areaid = 0; i2 = 0;
                      
                        // Wraps this parent's rows in a div whose id is treeul plus the parent id,
                        // for example treeul0 for the top level.
                        htmlBuilder.Append("<div id=\"treeul" + parent.ToString() + "\">");
                        
                        tempbr = "";
                        tempimg = "";
                        // Indentation is built once per call with one image per level from 2 up,
                        // so level 3 gets two images: w19.gif when isem is 0 and 2.gif otherwise.
                        if (level >= 2)
                        {
                            if (isem == 0)
                            {
                                for (int j = 2; j <= level; j++)
                                {
                                    tempindent += "<img  src=\"images/tree/w19.gif\" />";
                                }
                            }
                            else
                            {
                                for (int j = 2; j <= level; j++)
                                {
                                    tempindent += "<img  src=\"images/tree/2.gif\" />";
                                }
                            }
                        }

                        foreach (DataRow drtree in dt.Rows)
                        {
                            // i counts across the whole request while i2 restarts with each call,
                            // so i drives the alternating class and i2 spots the last row.
                            i++;
                            i2++;
                            areaid = int.Parse(drtree.ItemArray[0].ToString());
                            pp = " class=\"treeli";
                            // For the first row (i = 1) with areaid 12 this yields the class
                            // treeli12 menubg; the second row gets only treeli plus its id.
                            if (i % 2 == 0 && i >= 2)
                            {
                                pp += areaid + "\"";
                            }
                            else
                            {
                                pp += areaid + " menubg\" ";
                            }
                            if (level == 1)
                            {
                                // Top-level rows add the treeone class to their icon image.
                                tempimg = "class=\"treeone\"";
                            }
                            tempbr = "";
                            // Every branch writes the same jia.gif image, differing only in
                            // spacing; isem comes out 0 for the last row and 1 for the others.
                            if (ischild(areaid))//存在子菜单
                            {
                                if (i2 == rowcount)
                                {
                                    isem = 0;
                                    tempbr = "<img id=\"img" + areaid + "\" " + tempimg + " src=\"images/tree/jia.gif\" />";
                                }
                                else
                                {
                                    isem = 1;
                                    tempbr = "<img id=\"img" + areaid + "\" " + tempimg + "  src=\"images/tree/jia.gif\" />";
                                }
                            }
                            else
                            {
                                if (i2 == rowcount)
                                {
                                    isem = 0;
                                    tempbr = "<img id=\"img" + areaid + "\" " + tempimg + "  src=\"images/tree/jia.gif\" />";
                                }
                                else
                                {
                                    isem = 1;
                                    tempbr = "<img id=\"img" + areaid + "\" " + tempimg + "  src=\"images/tree/jia.gif\" />";
                                }
                            }
                            htmlBuilder.Append("<p");
                             htmlBuilder.Append(pp);
                            htmlBuilder.Append(" >");
                             htmlBuilder.Append(tempindent);
                             htmlBuilder.Append( tempbr);
                            htmlBuilder.Append("|");
                             htmlBuilder.Append(level);
                            htmlBuilder.Append("| <a href=\"Cityadd.aspx?action=edit&parentid=");
                             htmlBuilder.Append(parent);
                            htmlBuilder.Append("&id=");
                             htmlBuilder.Append(areaid);
                             htmlBuilder.Append("\" >");
                             htmlBuilder.Append( drtree.ItemArray[1].ToString() );
                            htmlBuilder.Append( " [" );
                             htmlBuilder.Append(areaid );
                             htmlBuilder.Append( "]</a> （<a href=\"Cityadd.aspx?action=del&id=");
                             htmlBuilder.Append( areaid);
                             htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此城市信息吗?');\">删除</span></a>）");
                             // The add-sublevel link stops at level 5, so level 5 areas get no
                             // child link.
                             if (level < 5)
                             {
                                 htmlBuilder.Append("&gt;&gt;   <a class=\"addc\" href=\"Cityadd.aspx?parentid=");
                                 htmlBuilder.Append(areaid);
                                 htmlBuilder.Append("\">添加");
                                 htmlBuilder.Append(templevels);
                                 htmlBuilder.Append("级</a>"); 
                            }
                             htmlBuilder.Append("</p>");
                            htmlBuilder.AppendLine();
                            if (level == 1)
                            {
                                // Each top-level area is followed by a div with id province plus
                                // the area id, holding that id as its text.
                                htmlBuilder.Append("<div id=\"province" + areaid + "\" class=\"twocity twocityadd\">" + areaid + "</div>");
                            }
                        }
                        htmlBuilder.Append("</div>");
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when Mvc_area.Sel_areaid gives at least one row for the id; a null table or
        /// zero rows both mean false.
        /// </summary>
        protected bool ischild(int tempid)
        {
            bool b = false;
            using (DataTable dt = Mvc_area.Sel_areaid(tempid))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        b = true;
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Walks every row from Sel_area2: the first column is the area id and the second is split
        /// on commas, its piece count minus one becoming the stored depth, so 1,5,23 gives 3 pieces
        /// and depth 2.
        /// </summary>
        protected void update_bu_Click(object sender, EventArgs e)
        {
           
            string areaid = "";
            int depth = 0;
            using (DataTable dt = Mvc_area.Sel_area2())
            {
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            areaid = dr.ItemArray[0].ToString();
                            try
                            {
                                // A database null is not a C# null, so it passes this check; its
                                // string form is empty, which splits into one piece and gives
                                // depth 0.
                                if (dr.ItemArray[1] != null)
                                {
                                    depth = deptharr(dr.ItemArray[1].ToString()) - 1;
                                }
                                else
                                {
                                    depth = 0;
                                }

                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }

                            Mvc_area.Update(depth, areaid);
                        }
                    }
                }
            }
            // The alert script reloads Citymanage.aspx, which redraws the tree from the updated
            // data; the response is not ended, so the page still renders after the script.
            Response.Write("<script>alert('更新完成！');this.location.href='Citymanage.aspx';</script>");
           
        }
        /// <summary>
        /// Returns the number of comma-separated pieces, empty ones included: an empty string gives
        /// 1 and a,,b gives 3.
        /// </summary>
        protected int deptharr(string cid)
        {
            string[] temps;
            int tempdepth = 0;
            temps = cid.Split(new char[1] { ',' });
            tempdepth = temps.Length;
            return tempdepth;
        }
    }
}
