namespace Mvcmode
{
    /// <summary>
    /// 页面的标题, 关键字, 描述 (mvc_seo); classid 1 为首页, 2 为内页
    /// </summary>
    public class Mvc_seo
    {
        public int Id { get; set; }
        /// <summary>
        /// Title, Keywords and Description fill the page head for the page kind given by Classid.
        /// </summary>
        public int Classid { get; set; }
        public string Title { get; set; }
        public string Keywords { get; set; }
        public string Description { get; set; }
    }
}
