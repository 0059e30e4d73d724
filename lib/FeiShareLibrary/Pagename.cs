namespace FeiShareLibrary
{
    /// <summary>
    /// PDF 转成图片后的一页: 文件名都相对于输出目录
    /// </summary>
    public class Pagename
    {
        /// <summary>
        /// 电脑版大图
        /// </summary>
        public string Pcname { get; set; }
        /// <summary>
        /// 手机版大图, 没有时为 ""
        /// </summary>
        public string Mobilename { get; set; }
        /// <summary>
        /// 本页的 PDF (或保留的原图), 没有时为 ""
        /// </summary>
        public string Pdfname { get; set; }
        /// <summary>
        /// 1 为横版 (跨版)
        /// </summary>
        public int Ismany { get; set; }
    }
}
