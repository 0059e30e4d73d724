namespace Mvcmode
{
    /// <summary>
    /// 新闻分类 (e_class); Parentpath 为从第一级到本分类的 id, 逗号分隔
    /// </summary>
    public class E_class
    {
        public string Classname { get; set; }
        public string Parentpath { get; set; }
    }
}
