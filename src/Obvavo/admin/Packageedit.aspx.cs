/*
 * Admin page that edits or deletes a package record in E_package and can pass the stored package
 * to UpdateDatePackage. On the first request, Page_Load remembers the referrer and handles
 * action=del. Otherwise it loads the record through Showdata into the text boxes and the public
 * daypredes and daynextdes fields. Edit_Click reads the form back and hands every value to
 * E_packagebll.Update. update_userdate_Click passes the stored package to Mvc_userregbll and then
 * reloads the form.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public class Packageedit : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox pname_txt;
        protected System.Web.UI.WebControls.Button update_userdate;
        protected System.Web.UI.WebControls.Literal update_msg;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox pfee_txt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.CompareValidator comparevalidator3;
        protected System.Web.UI.WebControls.TextBox pdes_txt;
        protected System.Web.UI.WebControls.TextBox startdate_txt;
        protected System.Web.UI.WebControls.TextBox enddate_txt;
        protected System.Web.UI.WebControls.TextBox daynext_txt;
        protected System.Web.UI.WebControls.CompareValidator comparevalidator2;
        protected System.Web.UI.WebControls.TextBox daypre_txt;
        protected System.Web.UI.WebControls.CompareValidator comparevalidator1;
        protected System.Web.UI.WebControls.TextBox sortid_txt;
        protected System.Web.UI.WebControls.HiddenField action_txt;
        protected System.Web.UI.WebControls.HiddenField id_txt;
        protected System.Web.UI.WebControls.HiddenField fromrefer;
        protected System.Web.UI.WebControls.Button Add;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

        public string daypredes = "";
        public string daynextdes = "";
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            Webd();
            if (!IsPostBack)
            {
                // checkform is a client-side script on the page; when it returns false, the Add
                // button's postback is cancelled.
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "数字报套餐修改";
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }
                string rtrnurl = "Packagemanage.aspx";
                if (Request.UrlReferrer != null)
                {
                    rtrnurl = Request.UrlReferrer.ToString();
                }
                fromrefer.Value = rtrnurl;
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    // A non-numeric id throws FormatException. Without an id, 0 is used and
                    // Showdata finds no row.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                if (action == "del" && id != 0)
                {
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Packagemanage.aspx");
                    #region 删除数字报套餐
                    Mvcbll.E_packagebll dingyuebll = new Mvcbll.E_packagebll();
                    // Del returns 1 when the row was removed; any other value is reported with a
                    // message citing related orders. In both cases Response.End stops the request
                    // before the form loads.
                    int cando = dingyuebll.Del(id);
                    if (cando == 1)
                    {
                        Response.Write("<script>alert('数字报套餐删除成功！');this.location.href='Packagemanage.aspx';</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('由于有相关订单存在，数字报套餐没有删除成功！');this.location.href='Packagemanage.aspx';</script>");
                        Response.End();
                    }
                    #endregion
                }
                Showdata(id);
            }
        }

        protected void Showdata(int id)
        {
            string sql = "select a.id,a.pname,a.pfee,a.pdes,a.daypre,a.daypredes,a.daynext,a.daynextdes,a.pfixed,a.sortid from E_package as a where a.id=" + id.ToString() + "";
            SqlDataReader dr = FeiShareLibrary.DB.DataReader(sql);
            string pfixed = "";
            if (dr.Read())
            {
                id_txt.Value = id.ToString();
                pname_txt.Text = dr["pname"].ToString();
                pfee_txt.Text = dr["pfee"].ToString();
                pdes_txt.Text = dr["pdes"].ToString();
                // A zero day count is left blank in the form instead of showing 0. Edit_Click
                // reads the blank back through Fun.Toint.
                if (dr["daypre"].ToString() != "0")
                {
                    daypre_txt.Text = dr["daypre"].ToString();
                }
                daypredes = dr["daypredes"].ToString();
                if (dr["daynext"].ToString() != "0")
                {
                    daynext_txt.Text = dr["daynext"].ToString();
                }
                daynextdes = dr["daynextdes"].ToString();
                pfixed = dr["pfixed"].ToString();
                // pfixed holds the start and end text joined by a comma, as Edit_Click writes it.
                // A value of three characters or fewer leaves both date boxes empty.
                if (pfixed.Length > 3)
                {
                    string[] pfix = pfixed.Split(',');
                    startdate_txt.Text = pfix[0];
                    enddate_txt.Text = pfix[1];
                }
                sortid_txt.Text = dr["sortid"].ToString();
            }
            dr.Close();
            dr.Dispose();
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            // The edit permission is checked before any value is read or saved.
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", null);
            int id = 0;
            id = Fun.Toint(id_txt.Value);
            string pname = "";
            pname = Fun.rep(pname_txt.Text);
            // The fee must parse as a decimal; Convert.ToDecimal throws FormatException on any
            // other text, including an empty box.
            decimal pfee = Convert.ToDecimal(pfee_txt.Text.Trim());
            string pdes = Fun.haorep(pdes_txt.Text);
            int daypre = Fun.Toint(daypre_txt.Text.Trim());
            // Both description texts come from raw posted form fields rather than server controls.
            string daypredes = Fun.rep(Request.Form["daypredes_txt"]);
            int daynext = Fun.Toint(daynext_txt.Text.Trim());
            string daynextdes = Fun.rep(Request.Form["daynextdes_txt"]);
            string pfixed = "";
            string sdate = "";
            if (startdate_txt.Text.Trim() != "")
            {
                sdate = Fun.haorep(startdate_txt.Text);
            }
            string edate = "";
            if (enddate_txt.Text.Trim() != "")
            {
                edate = Fun.haorep(enddate_txt.Text);
            }
            // A fixed range is stored only when both dates are given. With one or neither, pfixed
            // stays empty, and Showdata later leaves both boxes blank.
            if (sdate != "" && edate != "")
            {
                pfixed = sdate + "," + edate;
            }
            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                // int.Parse throws on non-numeric sort text; an empty box gives 0.
                sortid = int.Parse(sortid_txt.Text);
            }
            Mvcbll.E_packagebll dingyuebll = new Mvcbll.E_packagebll();
            dingyuebll.Update(id,pname,pfee,pdes,daypre,daypredes,daynext,daynextdes,pfixed,sortid);
            string geturl = "";
            geturl = fromrefer.Value;
            if (geturl == "")
            {
                geturl = "Packagemanage.aspx";
            }
            // Returns to the remembered referrer, with the URL JavaScript-encoded inside the
            // script string.
            Response.Write("<script>alert('数字报套餐修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(geturl) + "';</script>");
        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }

        /// <summary>
        /// The package is reloaded as stored, so unsaved form edits are not what gets passed on.
        /// Showdata then refills the boxes from the database, replacing those edits.
        /// </summary>
        protected void update_userdate_Click(object sender, EventArgs e)
        {
            int id = 0;
            id = Fun.Toint(id_txt.Value);
            Mvcmode.E_package packageinfo = Mvcbll.E_packagebll.Getpackage(id);
            Mvcbll.Mvc_userregbll mvc_userregbll = new Mvcbll.Mvc_userregbll();
            mvc_userregbll.UpdateDatePackage(packageinfo);
            update_msg.Text = "<span style=\"color:#7ABD54;\"> 用户数据更新成功！</span>";
            Literal1.Text = "数字报套餐修改";
            Showdata(id);
        }
    }
}
