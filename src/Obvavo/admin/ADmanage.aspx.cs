/*
 * Lists advertisements one page at a time for the admin area. DataToSource binds a Repeater to one
 * page of ads joined with their type, then builds pager markup from a record count. Page_Load
 * calls it with 0 so the page number comes from the query string, and the jump button's handler
 * calls it again with the typed number. imgshow turns one ad row into a preview.
 */
using Mvccom;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class ADmanage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Builds the onclick from gopage's generated client ID, so the script function val_num
            // receives the rendered textbox.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            // This runs on every request, postbacks included, so a jump click first binds the
            // query-string page and Submithao_Click then binds again.
            DataToSource(0);


        }
        void DataToSource(int inp)
        {
            int _pg = 1;
            string _sch = "";

            int _tl = 0;


            if (Request.QueryString["pg"] != null)
            {
                // pg must be numeric and fit a 16-bit short, or parsing throws.
                _pg = short.Parse(Request.QueryString["pg"].ToString());
            }

            // A positive explicit page takes precedence over the query string; 0 or less keeps the
            // query value.
            if (inp > 0)
            {
                _pg = inp;
            }


            if (Request.QueryString["tl"] != null)
            {
                _tl = int.Parse(Request.QueryString["tl"].ToString());
            }


            string TableName = " mvc_ad as a left join mvc_adtype as b  on a.typeid=b.id ";
            string Field = "a.id,a.typeid,a.adtitle,a.adfile,a.adlink,a.adwidth,a.adheight,a.addtime,a.hits,b.classname,b.classen";
            string PrimaryKey = "a.id";
            int PageSize = 18;
            // The always-true 1=1 lets optional filters be appended with "and ..."; _sql feeds the
            // paged query and mysql feeds the parameterised count.
            string _sql = " 1=1 ";
            string mysql = _sql;
            if (_sch != null && _sch != "")
            {
                _sql = _sql + " and a.adtitle like N'%" + _sch + "%' ";
                mysql += " and a.adtitle like '%' + @keyword + '%' ";
            }

            //执行查询返回数据

            SqlDataReader reader = DB.bigpagedr(TableName, Field, PrimaryKey, PageSize, _pg, 0, _sql);

            try
            {
                Repeater1.DataSource = reader;
                this.Repeater1.DataBind();
            }
            catch
            {
                // If binding throws, a single table row with a no-records message is shown
                // instead.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            reader.Close();
            reader.Dispose();




            //分页大统计模块
            int _pagecount = 0; //总页数
            int _totalnum = 0;  //记录总数
            // A nonzero tl from the query string is taken as the total, which skips the count
            // query.
            if (_tl != 0)
            {
                _totalnum = int.Parse(_tl.ToString());//如果 总数 存在 = _A 则 不再 重复统计 
            }
            else
            {
                string _countsql = "";
                _countsql = "select count(" + PrimaryKey + ") from " + TableName + " where " + mysql;
                SqlParameter[] param1 = new SqlParameter[] { new SqlParameter("@keyword", SqlDbType.VarChar, 50), };
                param1[0].Value = _sch;
                _totalnum = DB.ExecuteScalar(_countsql, param1);
            }
            // Rounds up. For 40 records at 18 per page, 40/18 = 2, Math.Abs(-2) = 2, and the
            // remainder 4 adds 1, giving 3 pages; 36 records give exactly 2, and 0 records give 0.
            _pagecount = Math.Abs(_totalnum / PageSize * -1) + (_totalnum % PageSize == 0 ? 0 : 1);//总页数



            string moreurl = "";  //链接网址
            Showpage bindpage = new Showpage();
            // Showpage.morepages turns the page count, total, current page and page size into
            // pager markup for the Message literal.
            Message.Text = bindpage.morepages("ADmanage.aspx", _pagecount, _totalnum, _pg, PageSize, moreurl);
        }
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string gopageht = "";
            gopageht = gopage.Text.ToString();
            // An empty box shows an alert and steps back in browser history instead of rebinding.
            if (gopageht.Length > 0)
            {
                int changdageht = Fun.Toint(gopageht);
                DataToSource(changdageht);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }

        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        protected string imgshow(object adlink,object adfile,object adwidth,object adheight,object adtitle)
        {
            string rturn = "";
            string adwidthh = adwidth.ToString();
            // Contains is case-sensitive, so only file names with a lowercase .swf get the text
            // label instead of an image.
            if (adfile.ToString().Contains(".swf"))
            {
                rturn = "动画已上传：" + adfile;
            }
            else
            {
                rturn = "<a href=\"" + adlink.ToString() + "\"  target=\"_blank\">";
                // Only the width is capped and the stored height is kept, so a 468 x 60 ad renders
                // as 300 x 60.
                if (Fun.Toint(adwidthh) > 300) adwidthh = "300";
                rturn += "<img src=\"" + Fun.Webdirectory + adfile.ToString() + "\" " +
                         "width=\"" + adwidthh + "\" " +
                         "height=\""+adheight.ToString()+"\" " +
                         "alt=\"" + adtitle.ToString() + "\" /></a>";
            }
            return rturn;
        }
    }
}
