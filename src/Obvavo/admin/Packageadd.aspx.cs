/*
 * Admin page that adds a package record. Page_Load only sets the title and the client-side check
 * on the first load. Add_Click reads and cleans the form values, builds the optional date range,
 * passes everything to E_packagebll.Insert, and then alerts and reloads the same page so another
 * package can be entered.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;
using System.Data.SqlClient;
using FeiShareLibrary;
namespace Obvavo.admin
{
    /// <summary>
    /// 数字报套餐添加
    /// </summary>
    public partial class Packageadd : System.Web.UI.Page
    {
        #region//初始状态

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }



        protected void Page_Load(object sender, EventArgs e)
        {
            // Keeps the "Vary: *" header out of the response when the output varies by parameters.
            Response.Cache.SetOmitVaryStar(true);
            Webd();
            if (!IsPostBack)
            {
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "数字报套餐添加";
            }
        }
        #endregion

        protected void Add_Click(object sender, EventArgs e)
        {
            // The "haoadd" permission is checked on the postback itself, before any field is read.
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd");

            string pname;
            pname = Fun.rep(pname_txt.Text);
           // Convert.ToDecimal throws a FormatException if the trimmed fee text is not a number.
           Decimal fee=Convert.ToDecimal( pfee_txt.Text.Trim());
            string pdes = Fun.haorep(pdes_txt.Text);

            int daypre = Fun.Toint(daypre_txt.Text.Trim());
            // The page declares no server controls with these names, so both descriptions are read
            // directly from the posted form by field name.
            string daypredes = Fun.rep(Request.Form["daypredes_txt"]);
             

            int daynext = Fun.Toint(daynext_txt.Text.Trim());
            string daynextdes = Fun.rep(Request.Form["daynextdes_txt"]);
            string datetime = "";

           

            //日期
            string startdate="";
            if (startdate_txt.Text.Trim() != "")
            {
                startdate = Fun.haorep(startdate_txt.Text);
               
            }

            string enddate="";
            if (enddate_txt.Text.Trim() != "")
            {
                enddate = Fun.haorep(enddate_txt.Text);
            }
            // The range is stored as "start,end" only when both ends are filled; start "A" and end
            // "B" give "A,B", and if either is blank the range stays an empty string.
            if (startdate != "" && enddate != "")
            {
                datetime = startdate + "," + enddate;
                
            }

            int sortid = 0;
            if (sortid_txt.Text != "")
            {
                // Unlike the other numbers, the sort order uses int.Parse, so non-numeric text
                // throws instead of being converted.
                sortid = int.Parse(sortid_txt.Text);
            }
           
            Mvcbll.E_packagebll p = new Mvcbll.E_packagebll();
            p.Insert(pname,fee, pdes, daypre, daypredes, daynext, daynextdes, datetime, sortid);
      



            // There is no Response.End here, so the page keeps rendering after the alert script.
            Response.Write("<script>alert('数字报套餐添加成功！');this.location.href='Packageadd.aspx';</script>");
        }


        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }
    }
}
