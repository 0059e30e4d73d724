namespace Obvavo.admin
{
    /// <summary>
    /// 文章的新闻分类选择 (controls/Class.ascx): 逐级的下拉框 sel0 到 sel{Depth}, Classid 为已选的分类
    /// </summary>
    public class ClassNews : System.Web.UI.UserControl
    {
        public int Classid { get; set; }

        /// <summary>
        /// 新闻分类的最大级数
        /// </summary>
        public int Depth
        {
            get { return Mvcbll.E_classbll.Depth(); }
        }
    }
}
