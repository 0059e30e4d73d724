namespace Mvccom
{
    /// <summary>
    /// 文章分页 (编辑器的分页标记与保存的分页标记)
    /// </summary>
    public class ArticlePage
    {
        /// <summary>
        /// 保存在文章内容中的分页标记 (TinyMCE 的分页保存为 &lt;p&gt;PageBreak&lt;/p&gt;)
        /// </summary>
        public string PageBreak
        {
            get { return "<hr class=\"pagebreak\" />"; }
        }

        /// <summary>
        /// 自成一段的分页标记 (UEditor 的分页)
        /// </summary>
        public string PageBreak_Show
        {
            get { return "<p>" + PageBreak + "</p>"; }
        }

        /// <summary>
        /// 编辑器的分页标记 (TinyMCE 的 _tinymce_page_break_tag_, 旧版 TinyMCE 的 &lt;!-- pagebreak --&gt;) 换为 PageBreak
        /// </summary>
        public string RepReplace(string content)
        {
            return content.Replace("_tinymce_page_break_tag_", PageBreak).Replace("<!-- pagebreak -->", PageBreak);
        }
    }
}
