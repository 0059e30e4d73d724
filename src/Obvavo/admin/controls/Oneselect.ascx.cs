using System.Data;
using System.Web.UI;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// 下拉选择一项: 表 TableValue 中 typeid 为刊物类型 (E_type) 的行, Type 1 为 classen 不含 mobile 的, 2 为含 mobile 的 (手机版模板); 值为 classen, 显示 classname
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
            return DB.ExecuteReader("select classname,classen from " + TableValue + " where typeid=" + Mvcbll.E_settingbll.Sitesetting.E_type + " and classen " + (Type == 2 ? "" : "not ") + "like '%mobile%' order by sortid,id").Rows;
        }
    }
}
