/*
 * Fills an issue drop-down from e_eachqi during Page_Init and preselects the issue with the
 * highest totalqi. Qiid then reads or sets the chosen id straight through the list's
 * SelectedValue.
 */
namespace Obvavo.admin.controls.news
{
    public class Eachqiselect : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.DropDownList DropDownList1;

        public int typeid = 0;

        public string Qiid
        {
            get { return DropDownList1.SelectedValue; }
            set
            {
                DropDownList1.SelectedValue = value;
            }
        }

        protected void Page_Init(object sender, System.EventArgs e)
        {
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            string sqlstr;
            //进行期刊下拉加载
            sqlstr = "select id,(N'第'+cast(totalqi as varchar) +N'期(' +   CONVERT(varchar, issuedate, 111)+N')') as qi from e_eachqi  order by totalqi ";
            System.Data.SqlClient.SqlDataReader dr;
            dr = FeiShareLibrary.DB.DataReader(sqlstr, null);
            DropDownList1.DataSource = dr;
            DropDownList1.DataValueField = "id";
            DropDownList1.DataTextField = "qi";
            DropDownList1.DataBind();
            dr.Close();
            dr.Dispose();
            //获取最大期号
            string sel_qi;
            // This stays "0" when e_eachqi is empty, and "0" then matches no item in the list.
            sel_qi = "0";
            sqlstr = "select top 1 id from e_eachqi  order by totalqi desc ";
            dr = FeiShareLibrary.DB.DataReader(sqlstr, null);
            if (dr.Read())
            {
                sel_qi = dr[0].ToString();
            }
            dr.Close();
            dr.Dispose();
            try
            {
                DropDownList1.SelectedValue = sel_qi;
            }
            catch
            {
                // Assigning a value that is not in the list throws, so an empty table leaves no
                // forced selection instead of breaking the page.
                DropDownList1.SelectedValue = null;
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
    }
}
