using System.IO;
using FeiShareLibrary;

namespace PdfCode
{
    /// <summary>
    /// 提取 PDF 的文字和图片 (poppler-utils 的 pdftotext, pdfimages)
    /// </summary>
    public class PdfExport
    {
        /// <summary>
        /// PDF 的文字存为 utf-8 文本文件 txt (物理路径), 段落之间空一行, 换行为 \r\n
        /// </summary>
        public void Pdftotext(string pdf, string txt)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(txt));
            PdfChange.Run("pdftotext", "-enc UTF-8 -eol dos " + PdfChange.Q(pdf) + " " + PdfChange.Q(txt));
        }

        /// <summary>
        /// PDF 中的图片存到目录 dir (物理路径): mode 为 1 时 JPEG 图片存为 .jpg, 其它存为 .ppm (黑白为 .pbm)
        /// </summary>
        public void Pdftoimage(string pdf, int mode, string dir)
        {
            Directory.CreateDirectory(dir);
            PdfChange.Run("pdfimages", (mode == 1 ? "-j " : "") + PdfChange.Q(pdf) + " " + PdfChange.Q(Path.Combine(dir, "img")));
        }
    }
}
