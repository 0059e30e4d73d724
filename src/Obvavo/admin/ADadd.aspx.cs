/*
 * Admin page for adding an advertisement record. On first load it fills the type dropdown from
 * mvc_adtype in sortid order. It preselects the first type and shows that type's width and height.
 * A query string of action=edit with a nonzero id switches the page to edit mode and puts both
 * values in hidden fields. The Add button reads the form, converts the numeric fields with
 * Fun.Toint, inserts through Mvc_adbll.Insert and answers with a script that alerts and reloads
 * the page.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class ADadd : System.Web.UI.Page
    {

        /// <summary>
        /// Typed access to the master page; the cast throws if the page is ever given a master that
        /// is not an Admin.
        /// </summary>
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, before any control is set up.
            Mvcbll.Mvc_adminjbbll.Verifi("haosee");

            // Set outside the IsPostBack branch, so the upload control gets its directory and the
            // swf extension on postbacks too.
            string webdirectory = Webd();
            Upsmall1.Webd = webdirectory;
            Upsmall1.Extname = "swf";


            if (!IsPostBack)
            {
                // The click posts back only if the client-side checkform() returns true.
                Add.Attributes.Add("onclick", "return checkform();");
                string action = "";
                if (Request.QueryString["action"] != null) { action = Request.QueryString["action"].ToString(); }
                int id = 0;
                // int.Parse throws on a non-numeric id; a missing id leaves 0, which keeps add
                // mode.
                if (Request.QueryString["id"] != null) { id = int.Parse(Request.QueryString["id"].ToString()); }

                string sqlstr = "";
                Literal1.Text = "广告添加";
                Edit.Visible = false;
                // Both conditions are needed, so ?action=edit&id=0 stays in add mode; the hidden
                // fields carry the mode and id into the postback.
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "广告修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }

                sqlstr = "select id,classname from mvc_adtype order by sortid ";
                SqlDataReader reader = DB.DataReader(sqlstr, null);
                try
                {

                    typeid_txt.DataSource = reader;
                    typeid_txt.DataValueField = "id";
                    typeid_txt.DataTextField = "classname";
                    typeid_txt.DataBind();

                    // Inserted after DataBind so the empty-valued prompt stays at index 0 ahead of
                    // the bound types.
                    typeid_txt.Items.Insert(0, new ListItem("请选择", ""));

                }
                finally
                {
                    // The finally block closes the reader even if binding throws.
                    reader.Close();
                    reader.Dispose();

                }
                // Uses the same sortid order as the dropdown, so selid is the first real type;
                // with an empty table selid stays 1 and the size boxes stay blank.
                sqlstr = "select top 1 id,adwidth,adheight from mvc_adtype order by sortid ";
                reader = DB.DataReader(sqlstr, null);

                int selid=1;
                if (reader.Read())
                {
                    selid = Fun.Toint(reader[0].ToString());
                    typedes_txt.Text = "（宽：" + reader[1].ToString() + "px，高：" + reader[2].ToString() + "px）";

                    adwidth_txt.Text = reader[1].ToString();
                    adheight_txt.Text = reader[2].ToString();
                }

                reader.Close();
                reader.Dispose();

                try
                {
                    // Selecting a value that is not in the list throws; the catch clears the
                    // selection by assigning null.
                    typeid_txt.SelectedValue=selid.ToString();
                }
                catch
                {
                    typeid_txt.SelectedValue = null;
                }




            }
       
        }
        protected void Add_Click(object sender, EventArgs e)
        {
            // Adding checks the "haoadd" key, which differs from the "haosee" key checked when the
            // page is viewed.
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd");

            string title = adtitle_txt.Text;
            int typeid =Fun.Toint(typeid_txt.SelectedValue);
            string picsmall = Upsmall1.Picsmall;
       
            string link = adlink_txt.Text;



            int adwidth = 0;
            adwidth = Fun.Toint(adwidth_txt.Text);
            int adheight = 0;
            adheight = Fun.Toint(adheight_txt.Text);
            string addes = addes_txt.Text;

            Mvc_adbll bll = new Mvc_adbll();
            bll.Insert(title, picsmall, link,  adwidth, adheight, addes, typeid);
            // The page reloads without a query string, so it comes back in add mode.
            Response.Write("<script>alert('广告添加成功！');this.location.href='ADadd.aspx';</script>");
        }

        /// <summary>
        /// Wraps Fun.Webdirectory; Page_Load hands the result to the upload control.
        /// </summary>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
