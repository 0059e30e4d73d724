namespace Mvcbll.Share
{
    /// <summary>
    /// 报刊类型: 本版本是一份报纸, 文章用新闻分类 (Id 为 0), 放在版面上
    /// </summary>
    public static class BkType
    {
        public static int Id
        {
            get { return 0; }
        }

        public static string Pagename
        {
            get { return "版面"; }
        }
    }
}
