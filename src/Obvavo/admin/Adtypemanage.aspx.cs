/*
 * Lists every ad position row from mvc_adtype, in sortid order, as HTML list items, each with an
 * edit link and a confirm-guarded delete link to Adtypeadd.aspx. Page_Load calls
 * Mvc_adminjbbll.Verifi first. On the first request only, it sets the add link, has Menushow fill
 * the shared htmlBuilder, copies the result into the menuli literal and drops the builder.
 * Postbacks build no list.
 */
using System;
using System.Text;
using System.Data;
using Mvcbll;
using FeiShareLibrary;
using Mvcmode;

namespace Obvavo.admin
{
    public partial class Adtypemanage : System.Web.UI.Page
    {
        /// <summary>
        /// Row counter for Menushow. It starts at 0 for each page instance and decides the
        /// alternating row style.
        /// </summary>
        public int i;
        public StringBuilder htmlBuilder = new StringBuilder();
        public int typeid;

        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haosee", null);
            typeid = E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {
                add_txt.Text = " <a  href=\"Adtypeadd.aspx\">添加广告位置</a>";
                Menushow();
                menuli.Text = htmlBuilder.ToString();
                // The builder is null from here on, so Menushow can run only once per request, and
                // only before this line.
                htmlBuilder = null;
            }
        }

        protected void Menushow()
        {
            string strSql = "select id,classname,classen,classdes,adwidth,adheight,sortid from mvc_adtype order by sortid ";
            using (DataTable dt = FeiShareLibrary.DB.ExecuteReader(strSql, null))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    int padding = 80;
                    string cssname = "";
                    int id = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        i++;
                        // int.Parse throws if the id column is empty or not numeric.
                        id = int.Parse(dr.ItemArray[0].ToString());
                        // Odd rows get the menubg class and even rows get none: rows 1, 2, 3 give
                        // i = 1, 2, 3, so menubg, none, menubg.
                        if (i % 2 == 0 && i >= 2)
                        {
                            cssname = "";
                        }
                        else
                        {
                            cssname = " class=\"menubg\" ";
                        }

                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(padding);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(cssname);
                        htmlBuilder.Append(" >&gt;  <a href=\"Adtypeadd.aspx?action=edit&amp;id=");
                        htmlBuilder.Append(id);
                        htmlBuilder.Append("\" >");
                        // Link text reads classname (classen) (adwidth-adheight) [id], for example
                        // "Banner (top) (960-90) [7]".
                        htmlBuilder.Append(dr.ItemArray[1].ToString());
                        htmlBuilder.Append(" (");
                        htmlBuilder.Append(dr.ItemArray[2].ToString());
                        htmlBuilder.Append(")");

                        htmlBuilder.Append(" (");
                        htmlBuilder.Append(dr.ItemArray[4].ToString());
                        htmlBuilder.Append("-");
                        htmlBuilder.Append(dr.ItemArray[5].ToString());
                        htmlBuilder.Append(")");
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(id);
                        htmlBuilder.Append("]</a> （<a href=\"Adtypeadd.aspx?action=del&amp;id=");
                        htmlBuilder.Append(id);
                        htmlBuilder.Append(
                            "\"><span onclick=\"return confirm('确实要删除此广告位置吗?');\">删除</span></a>） </li>");

                    }
                }
            }
        }
    }
}
