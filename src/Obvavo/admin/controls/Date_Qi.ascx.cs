/*
 * User control that chooses the issue id to preselect. Hosts set its properties before Page_Load
 * runs. When Isadd is 1 and no Qi was supplied, the load sets Qi to the id of the e_eachqi row
 * with the largest totalqi; when Isnews is 1, the query goes through e_eachedition so that only
 * issues referenced by an edition count. This code never reads Year, Month, Editionid or Pagename.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using System.Data.SqlClient;
namespace Obvavo.admin.controls
{
    public partial class Date_Qi : System.Web.UI.UserControl
    {
        public int typeid = 0;
        private int _year = 0;
        private int _month = 0;
        private int _qi = 0;
        private string _editionid = "";
        private string _pagename = "";
        /// <summary>
        /// Isadd defaults to 1, so a host that does not set it still gets the latest-issue lookup.
        /// </summary>
        private int _isadd = 1;
        private int _isnews = 0;
        public int Year
        {
            get { return _year; }
            set { _year = value; }
        }
        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }
        public int Qi
        {
            get { return _qi; }
            set { _qi = value; }
        }
        public string Editionid
        {
            get { return _editionid; }
            set { _editionid = value; }
        }
        public string Pagename
        {
            get { return _pagename; }
            set { _pagename = value; }
        }
        public int Isadd
        {
            get { return _isadd; }
            set { _isadd = value; }
        }
        public int Isnews
        {
            get { return _isnews; }
            set { _isnews = value; }
        }
        protected void Page_Init(object sender, EventArgs e)
        {
            // typeid is taken from the site settings during Init, before any Load handler runs.
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            //初始期的值
            if (Isadd == 1)
            {
                string maxid = "";
                string sql = "";
                if (Isnews==1)
                {
                    // The right join starts from e_eachedition rows, so only issues referenced by
                    // some edition's qiid can supply an id. In a descending sort, SQL Server
                    // places NULL totalqi values last.
                    sql = "select top 1 a.id from e_eachqi as a right join e_eachedition as b on a.id=b.qiid order by a.totalqi desc  ";
                }
                else
                {
                    sql = "select top 1 id from e_eachqi  order by totalqi desc  ";
                }
                
                SqlDataReader dr = DB.DataReader(sql, null);
                if (dr.Read())
                {
                    // Only the first column of the single top row is read; with no rows, maxid
                    // stays an empty string.
                    maxid=dr[0].ToString();
                }
                dr.Close();
                dr.Dispose();

                // A Qi already set by the host is kept; the query above still runs, but its result
                // is ignored.
                if (Qi==0)
                {
                    Qi = Fun.Toint(maxid);
                }
            }

        }




    }
}
