/*
 * Builds the HTML tree of every area below the posted parent p for an admin request and writes it
 * as the whole response. Menushow lists the children of one parent, starting at level 2, and after
 * each row calls itself for that row's children, so the output is depth-first with each subtree
 * directly under its parent. All calls share htmlBuilder and the row counter i, so alternating row
 * classes run across the whole tree. Each row costs an ischild query on top of the Sel_all query
 * each recursive call makes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin.jquery
{
    public partial class City : System.Web.UI.Page
    {
        /// <summary>
        /// Counts rows across all recursive calls; odd counts get the menubg class.
        /// </summary>
        public int i;
        public StringBuilder htmlBuilder = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();
            if (!IsPostBack)
            {
                // Sets the response encoding to Fun.Webcode's before anything is written.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);

                int parentid = 0;
                if (Request.Form["p"] != null)
                {
                    parentid = int.Parse(Request.Form["p"].ToString());
                }

                // Level 2 is the starting depth, so children of p are indented 30px and their add
                // links are labelled 三.
                Menushow(parentid, 2, 0);
                Response.Write(htmlBuilder.ToString());
                htmlBuilder = null;
                // Ending the response keeps the page's own markup from following the fragment.
                Response.End();
            }
        }

        /// <summary>
        /// A null table or one with no rows adds nothing, which also ends the recursion on that
        /// branch.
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
                        string tempbr = "";
                        // Indentation grows 30px per level: level 2 gives 30, level 3 gives 60.
                        int p = (level - 1) * 30;
                        foreach (DataRow dr in dt.Rows)
                        {
                            i++;
                            i2++;
                            areaid = int.Parse(dr.ItemArray[0].ToString());
                            pp = " class=\"treeli";
                            // Because i is shared, the first row written anywhere gets menubg, the
                            // second does not, and so on through nested levels.
                            if (i % 2 == 0 && i >= 2)
                            {
                                pp += areaid + "\"";
                            }
                            else
                            {
                                pp += areaid + " menubg\" ";
                            }
                            string tempimg = "";
                            if (level == 1)
                            {
                                tempimg = " ";
                            }
                            tempbr = "";
                            // Every branch writes the same jian.gif icon; isem comes out 0 for the
                            // parent's last row and 1 otherwise and is passed to the recursive
                            // call.
                            if (ischild(areaid))//存在子菜单
                            {
                                if (i2 == rowcount)
                                {
                                    isem = 0;
                                    tempbr = "<img id=\"img" + areaid + "\" " + tempimg + " src=\"images/tree/jian.gif\" />";
                                }
                                else
                                {
                                    isem = 1;
                                    tempbr = "<img id=\"img" + areaid + "\" " + tempimg + "  src=\"images/tree/jian.gif\" />";
                                }
                            }
                            else
                            {
                                if (i2 == rowcount)
                                {
                                    isem = 0;
                                    tempbr = "<img id=\"img" + areaid + "\" " + tempimg + "  src=\"images/tree/jian.gif\" />";
                                }
                                else
                                {
                                    isem = 1;
                                    tempbr = "<img id=\"img" + areaid + "\" " + tempimg + "  src=\"images/tree/jian.gif\" />";
                                }
                            }
                            htmlBuilder.Append("<p style=\"padding-left:");
                            htmlBuilder.Append(p);
                            htmlBuilder.Append("px\" ");
                            htmlBuilder.Append(pp);
                            htmlBuilder.Append(" >");
                            htmlBuilder.Append(tempbr);
                            htmlBuilder.Append("|");
                            htmlBuilder.Append(level);
                            htmlBuilder.Append("| <a href=\"Cityadd.aspx?action=edit&parentid=");
                            htmlBuilder.Append(parent);
                            htmlBuilder.Append("&id=");
                            htmlBuilder.Append(areaid);
                            htmlBuilder.Append("\" >");
                            htmlBuilder.Append(dr.ItemArray[1].ToString());
                            htmlBuilder.Append(" [");
                            htmlBuilder.Append(areaid);
                            htmlBuilder.Append("]</a> （<a href=\"Cityadd.aspx?action=del&id=");
                            htmlBuilder.Append(areaid);
                            // The add-sublevel link is written at every depth; from level 6 on,
                            // templevels falls back to 二.
                            htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此城市信息吗?');\">删除</span></a>）  >>  <a class=\"addc\" href=\"Cityadd.aspx?parentid=");
                            htmlBuilder.Append(areaid);
                            htmlBuilder.Append("\">添加");
                            htmlBuilder.Append(templevels);
                            htmlBuilder.Append("级</a></p>");

                            htmlBuilder.AppendLine();
                            // Page_Load starts at level 2 and recursion only goes deeper, so this
                            // province div is written only when Menushow is called directly with
                            // level 1.
                            if (level == 1)
                            {
                                htmlBuilder.Append("<div id=\"province" + areaid + "\" class=\"twocity twocityadd\">" + areaid + "</div>");
                            }

                            // Recursing here, before the next sibling, places each area's whole
                            // subtree directly after its own row.
                            Menushow(areaid, level + 1, isem);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// True when Sel_areaid returns at least one row; a null or empty table means false.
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
    }
}
