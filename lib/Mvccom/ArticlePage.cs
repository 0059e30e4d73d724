namespace Mvccom
{
    /// <summary>
    /// 文章分页 (编辑器的分页标记与保存的分页标记)
    /// </summary>
    public class ArticlePage
    {
    }
}
