using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// TinyMCE 编辑器 (controls/tinyMCE.ascx): 一个 textarea, 装了 node_modules/tinymce 时变成编辑器; Upfile 为编辑器中插入图片的上传页
/// </summary>
public class tinyMCE : UserControl
{
    private string text;

    public Unit Width { get; set; }
    public string Heightpx { get; set; }
    public string Upfile { get; set; }

    /// <summary>
    /// 内容, 回发时为提交的内容
    /// </summary>
    public string Text
    {
        get { return text ?? Request.Form[UniqueID] ?? ""; }
        set { text = value; }
    }
}
