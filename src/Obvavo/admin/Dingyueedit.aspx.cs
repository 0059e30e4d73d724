/*
 * Admin page that edits or deletes one subscriber row in e_reader. On first load it stores the
 * referring page in the fromrefer hidden field, deletes and redirects when action is "del", and
 * otherwise fills the form through Showdata. Edit_Click reads the checkboxes back as 0/1 flags and
 * saves them through E_readerbll.Update, using the id kept in id_txt. It then redirects to the
 * stored referrer, or to Dingyuemanage.aspx when none was stored.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using FeiShareLibrary;
namespace Obvavo.admin
{
    /// <summary>
    /// 订阅修改
    /// </summary>
    public partial class Dingyueedit : System.Web.UI.Page
    {
        #region//初始状态
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Webd();
            // typeid is reloaded from the site settings on every request, postbacks included.
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
          
            if (!IsPostBack)
            {
                // The button first runs the client-side checkform function; returning false from
                // onclick cancels the postback.
                Add.Attributes.Add("onclick", "return checkform();");
                string strre = "Dingyuemanage.aspx";
                if (Request.UrlReferrer != null)
                {
                    // The referrer is captured only on the first request, so after a postback
                    // fromrefer still points to the page that opened the editor rather than to
                    // this page.
                    strre = Request.UrlReferrer.ToString();
                }
                
                fromrefer.Value = strre;
                //表单初始参数积
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }

                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    // int.Parse throws on a non-numeric id; a missing id stays 0, which skips the
                    // delete and makes Showdata query id 0.
                    id = int.Parse(Request.QueryString["id"].ToString());
                }

                if (action == "del" && id != 0)
                {
                   
                    // Deleting requires "haodel", and the Response.End below stops before the form
                    // is filled.
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Dingyuemanage.aspx");
                    Mvcbll.E_readerbll rd = new Mvcbll.E_readerbll();
                    rd.Del(id);
                    Response.Write("<script>alert('订阅删除成功！');this.location.href='Dingyuemanage.aspx';</script>");
                    Response.End();
                }
                Literal1.Text = "订阅修改";
                Showdata(id);
            }

        }
        #endregion

        protected void Showdata(int id)
        {
            // The int id is concatenated into the query; isding is selected here so the edit form
            // can show it and send it back.
            string sql = "select id,chenname,[email],issend,isvalid,isding,isdui,addtime from e_reader where id=" + id;

            SqlDataReader dr = DB.DataReader(sql, null);
            if (dr.Read())
            {
                id_txt.Value = id.ToString();

                 
                // Each flag column is turned into a checkbox state with Convert.ToBoolean, so 1
                // shows as checked and 0 as unchecked.
                bool isding = false;
                if (dr["isding"] == null)
                {
                    isding = false;
                }
                else
                {
                    isding = Convert.ToBoolean(dr["isding"]);
                }
                isding_txt.Checked = isding;

                bool isvalid = false;
                if (dr["isvalid"] == null)
                {
                    isvalid = false;
                }
                else
                {
                    isvalid = Convert.ToBoolean(dr["isvalid"]);
                }
                isvalid_txt.Checked = isvalid;
                
               
                bool issend = false;
                if (dr["issend"] == null)
                {
                    issend = false;
                }
                else
                {
                    issend = Convert.ToBoolean(dr["issend"]);
                }
                issend_txt.Checked = issend;

                bool isdui = false;
                if (dr["isdui"] == null)
                {
                    isdui = false;
                }
                else
                {
                    isdui = Convert.ToBoolean(dr["isdui"]);
                }
                isdui_txt.Checked = isdui;

                // Email and add time are shown as text, but only the email can be edited, because
                // addtime_txt is a Literal.
                email_txt.Text = dr["email"].ToString();

                addtime_txt.Text = dr["addtime"].ToString();
            }
            dr.Close();
            dr.Dispose();
        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit");
            // The id comes from the hidden field written by Showdata, not from the query string,
            // which a postback URL may not carry.
            int id = Fun.Toint(id_txt.Value);
            string chenname = "";
            string email = email_txt.Text;
            int isding = 1;
            // Convert.ToUInt16 on a bool gives 1 for checked and 0 for unchecked, so every flag is
            // saved as 0 or 1; the starting values on the lines just above are always overwritten.
            isding = Convert.ToUInt16(isding_txt.Checked);
            int issend = 0;
            issend = Convert.ToUInt16(issend_txt.Checked);

            int isdui = 0;
            isdui = Convert.ToUInt16(isdui_txt.Checked);

            int isvalid = 1;
            isvalid = Convert.ToUInt16(isvalid_txt.Checked);

            Mvcbll.E_readerbll rd = new Mvcbll.E_readerbll();
            // The name is always passed as an empty string.
            rd.Update(chenname, email, issend, isvalid, isding, isdui, id);
            string strre = "";
            strre = fromrefer.Value;
            if (strre == "")
            {
                strre = "Dingyuemanage.aspx";
            }
            // JavaScriptStringEncode escapes quotes and backslashes in the stored URL so they do
            // not end the quoted location.href string. Unlike the delete path, there is no
            // Response.End, so the page still renders after the script.
            Response.Write("<script>alert('订阅修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(strre) + "';</script>");
        }

        /// <summary>
        /// Returns Fun.Webdirectory, the site's web directory prefix.
        /// </summary>
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }
    }
}
