/*
 * Writes text in the named encoding, replacing any existing file; an unknown charset makes
 * GetEncoding throw before anything is written.
 */
using System.IO;
using System.Text;

namespace PdfCode
{
    /// <summary>
    /// PDF 处理后的文本文件
    /// </summary>
    public class PdfReader
    {
        /// <summary>
        /// 按编码写入文本文件
        /// </summary>
        public void WriteFile(string path, string text, string charset)
        {
            File.WriteAllText(path, text, Encoding.GetEncoding(charset));
        }
    }
}
