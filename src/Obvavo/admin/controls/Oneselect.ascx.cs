using System.Data;
using System.Web.UI;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// 下拉选择一项: 表 TableValue 中 typeid 为 Type 的行, 值为 classen, 显示 classname
    /// </summary>
    public class Oneselect : UserControl
    {
        private string selected;

        public string TableValue { get; set; }
        public int Type { get; set; }

        /// <summary>
        /// 选中的值, 回发时为提交的值
        /// </summary>
        public string SelectedValue
        {
            get { return selected ?? Request.Form[UniqueID] ?? ""; }
            set { selected = value; }
        }

        protected DataRowCollection Rows()
        {
            return DB.ExecuteReader("select classname,classen from " + TableValue + " where typeid=" + Type + " order by sortid,id").Rows;
        }
    }
}
