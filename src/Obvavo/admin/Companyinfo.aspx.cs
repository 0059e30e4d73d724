/*
 * Admin page that loads the company-information row with id 1 into text boxes on the first
 * request, and writes the edited values back with a parameterized update. Showdata stores the
 * loaded id in a hidden field, and Edit_Click reads it back on postback, so the update targets the
 * row that was shown. After saving, an alert script sends the browser back to this page, and that
 * fresh request reloads the stored values.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;


using System.Data;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public class Companyinfo : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox companyname_txt;
        protected TextBox simname_txt;
        protected TextBox address_txt;
        protected TextBox postcode_txt;
        protected TextBox tel_txt;
        protected TextBox fax_txt;
        protected TextBox email_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// Casts base.Master to Admin, so reading this property throws InvalidCastException if the
        /// page runs under any other master page.
        /// </summary>
        public Obvavo.admin.Admin Master
        {
            get { return ((Obvavo.admin.Admin)base.Master); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filled only on the first request, because Page_Load runs before Edit_Click.
            // Refilling on postback would overwrite the user's typed values before the handler
            // reads them.
            if (!IsPostBack)
            {
                string action = ""; if (Request.QueryString["action"] != null) { action = Request.QueryString["action"].ToString(); }

                Literal1.Text = "公司信息修改";
                // The row id is fixed at 1, so this page edits that one record.
                Showdata(1);

            }
        }


        /// <summary>
        /// Reads the row through a data reader and copies each column's text into its text box. If
        /// no row matches, the boxes keep their contents and id_txt is not set.
        /// </summary>
        protected void Showdata(int id)
        {
            string sql = " select companyname,simname,address,postcode,tel,fax,email from mvc_companyinfo where id=" + id + " ";
            SqlDataReader dr;
            dr = DB.DataReader(sql);
            if (dr.Read())
            {
                companyname_txt.Text = dr["companyname"].ToString();
                simname_txt.Text = dr["simname"].ToString();
                address_txt.Text = dr["address"].ToString();
                postcode_txt.Text = dr["postcode"].ToString();
                tel_txt.Text = dr["tel"].ToString();
                fax_txt.Text = dr["fax"].ToString();
                email_txt.Text = dr["email"].ToString();
                

                // id_txt is written only when the row exists. Edit_Click depends on this value to
                // choose the row it updates.
                id_txt.Value = id.ToString();

            }
            // The reader is closed and disposed whether or not a row was found.
            dr.Close();
            dr.Dispose();
        }


        /// <summary>
        /// Calls Verifi with "haoedit" before reading any form values, then updates the row whose
        /// id came back through the hidden field.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", null);

            int id = Fun.Toint(id_txt.Value);

            string companyname = companyname_txt.Text;
            string simname = simname_txt.Text;
            string address = address_txt.Text;
            string postcode = postcode_txt.Text;
            string tel = tel_txt.Text;
            string fax = fax_txt.Text;
            string email = email_txt.Text;
            
            
            string sql = "";

            sql = "update mvc_companyinfo set";
            sql = sql + " companyname=@companyname,simname=@simname,address=@address,postcode=@postcode";
            sql = sql + ",tel=@tel,fax=@fax,email=@email where id=@id ";
            // The parameters are set by index below, so their order here must stay in step with
            // the assignments that follow.
            SqlParameter[] parameters = {
                                      new SqlParameter("@companyname", SqlDbType.NVarChar),
                                      new SqlParameter("@simname", SqlDbType.NVarChar),
                                      new SqlParameter("@address", SqlDbType.NVarChar),
                                      new SqlParameter("@postcode", SqlDbType.VarChar),
                                      new SqlParameter("@tel", SqlDbType.VarChar),
                                      new SqlParameter("@fax", SqlDbType.VarChar),
                                      new SqlParameter("@email", SqlDbType.VarChar),
                                      new SqlParameter("@id", SqlDbType.Int)
                                  };
            parameters[0].Value = companyname;
            parameters[1].Value = simname;
            parameters[2].Value = address;
            parameters[3].Value = postcode;
            parameters[4].Value = tel;
            parameters[5].Value = fax;
            parameters[6].Value = email;
            parameters[7].Value = id;

            DB.ExecuteNonQuery(sql, parameters);

            // Sends an alert script that reloads Companyinfo.aspx as a new GET, which runs
            // Showdata again and shows the saved values.
            Response.Write("<script>alert('修改成功！');this.location.href='Companyinfo.aspx';</script>");

        }


        // *****网站根目录
        protected string Webd()
        {

            return Fun.Webdirectory;
        }


    }
}
