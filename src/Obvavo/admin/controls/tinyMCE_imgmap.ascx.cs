using System.Web.UI.WebControls;
using FeiShareLibrary;

/// <summary>
/// 版面热点编辑控件: 在文本框中编辑热点图的 HTML, 下面显示版面图和热点
/// </summary>
public class tinyMCE_imgmap : System.Web.UI.UserControl
{
    protected TextBox content;

    /// <summary>
    /// 热点图的 HTML
    /// </summary>
    public string Text
    {
        get { return content.Text; }
        set { content.Text = value; }
    }

    /// <summary>
    /// Write-only; only the edit box width is set.
    /// </summary>
    public Unit Width
    {
        set { content.Width = value; }
    }

    /// <summary>
    /// 高度 (像素)
    /// </summary>
    public string Heightpx
    {
        // The height arrives as a string and becomes a pixel Unit through Fun.Toint.
        set { content.Height = Unit.Pixel(Fun.Toint(value)); }
    }
}
