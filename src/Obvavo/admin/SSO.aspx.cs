/*
 * Shows and saves the single-sign-on key and user URL kept in e_signon. On first load Showdata
 * copies signkey, userurl and lasttime from the first row the query returns into the form.
 * make_Click only puts a fresh key in the text box. Nothing is stored until Edit_Click checks the
 * haoedit permission, passes both boxes to E_signonbll.Update and reloads the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvcbll;

namespace Obvavo.admin
{
    /// <summary>
    /// 单点登录界面
    /// </summary>
    public class SSO : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox signkey_txt;
        protected Button make_key;
        protected TextBox userurl_txt;
        protected Literal lasttime_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string showadd = "";
                if (Request.QueryString["action"] != null)
                {
                    showadd = Request.QueryString["action"].ToString();
                }
              
                Literal1.Text = "网站凭证KEY";

                Showdata();
            }


        }

        /// <summary>
        /// With no row in e_signon the text boxes keep their values, and the label shows the prefix
        /// followed by an empty time.
        /// </summary>
        protected void Showdata()
        {
            string t = "";

            string sql = " select signkey,userurl,lasttime from e_signon ";

            SqlDataReader sdr = DB.DataReader(sql, null);

            if (sdr.Read())
            {
                signkey_txt.Text = sdr["signkey"].ToString();
                userurl_txt.Text = sdr["userurl"].ToString();
                t = sdr["lasttime"].ToString();
            }

            sdr.Close(); sdr.Dispose();

            lasttime_txt.Text = "上次保存时间：" + t;
        }

        protected void make_Click(object sender, EventArgs e)
        {         
            // Guid.ToString gives 36 lowercase hex characters with four hyphens; removing them
            // leaves a 32-character key.
            string mykey = Guid.NewGuid().ToString().Replace("-", "");//去除-符合，转成小写字母数字组合
            signkey_txt.Text = mykey;
            Fun.Alert("生成成功！", this.Page);
        }

        protected void Edit_Click(object sender, EventArgs e)
        {

            Mvc_adminjbbll.Verifi("haoedit", null);
            string mykey = signkey_txt.Text;
            string myurl = userurl_txt.Text;

            E_signonbll mybll = new E_signonbll();
            mybll.Update(mykey, myurl);
           
            Response.Write("<script>alert('已保存！' );window.location.href='SSO.aspx';</script>");
            // Response.End stops the page after the redirect script is written, so the form is not
            // rendered again.
            Response.End();
        }

        /// <summary>
        /// 返回网站根目录
        /// </summary>
        /// <returns></returns>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
