/*
 * Builds the HTML option list of issues that have editions, highest issue number first, and puts
 * it in select1 for the markup, marking the option whose id equals Qiid. When no issue was chosen,
 * Qiid falls back to the first listed issue. typeid is read from site settings during Init, before
 * Load runs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;
namespace Obvavo.admin.controls.news
{
    public partial class Eachqipageselect : System.Web.UI.UserControl
    {
        public string select1 = "";
        public string select2 = "";
        public int typeid = 0;

        protected void Page_Init(object sender, EventArgs e)
        {

            typeid = E_settingbll.Sitesetting.E_type;
        }
        protected void Page_Load(object sender, EventArgs e)
        {

            string id = "";
            string values = "";
            string qiid1 = "0";

            System.Text.StringBuilder options = new System.Text.StringBuilder();
            // The right join with e_eachedition plus distinct keeps one row per issue that has
            // editions. The label is 第N期 plus the issue date in CONVERT style 111, which is
            // yyyy/mm/dd.
            string cmdText = "select distinct a.id,(N'第'+cast(a.totalqi as varchar) +N'期(' +   CONVERT(varchar, a.issuedate, 111)+N')') as qi,a.totalqi from e_eachqi as a right join e_eachedition as b on a.id=b.qiid   order by a.totalqi desc ";
            using (SqlDataReader dr = DB.DataReader(cmdText, null))
            {
                int ii = 0;
                while (dr.Read())
                {
                    ii = ii + 1;
                    id = dr[0].ToString();
                    // Rows come in descending totalqi, so the first id is the highest issue
                    // number.
                    if (ii == 1)
                    {
                        qiid1 = id;
                    }
                    values = dr[1].ToString();
                    options.Append("<option value=\"");
                    options.Append(id);
                    options.Append("\"");
                    // Qiid is compared as text with the id column.
                    if (this.Qiid.ToString() == id)
                    {
                        options.Append(" selected=\"selected\"");
                    }
                    options.Append(">");
                    options.Append(values);
                    options.Append("</option>");                  


                }
                dr.Close();
                dr.Dispose();
            }

           


            this.select1 = options.ToString();
            options = null;
    

      
            // The default is applied after the options are built, so in that case no option
            // carries the selected attribute. With no rows, qiid1 stays "0" and so does Qiid.
            if (this.Qiid == 0)
            {
                this.Qiid = Fun.Toint(qiid1);                
            }
        }

        #region 选择比较期次
        /// <summary>
        /// 获取或设置选中的栏目id
        /// </summary>
        private int _qiid = 0;
        /// <summary>
        /// Selected issue id; 0 means none was chosen, and Load then replaces it.
        /// </summary>
        public int Qiid
        {
            get
            {
                return this._qiid;
            }
            set
            {
                this._qiid = value;
            }
        }
        /// <summary>
        /// 获取或设置选中的栏目id
        /// </summary>
        private int _editionid = 0;
        public int Editionid
        {
            get
            {
                return this._editionid;
            }
            set
            {
                this._editionid = value;
            }
        }
        #endregion  
    }
}
