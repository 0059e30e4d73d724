/*
 * Turns PDF pages into images by running external command-line tools and resizing what they
 * produce. Run starts a process and returns its standard output, or null on a non-zero exit code,
 * and Q quotes a path for the argument string. ConvertPDF2Image reads the page count from pdfinfo
 * and renders each page in the range to a large image with pdftoppm. It resizes that image into
 * desktop and optional mobile copies through Map.SmallPic2015, can split out a one-page PDF, and
 * records each page's file names in a Pagename.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace FeiShareLibrary
{
    /// <summary>
    /// PDF 转版面图片 (poppler-utils 的 pdfinfo, pdftoppm, pdfseparate)
    /// </summary>
    public class PdfChange
    {
        /// <summary>
        /// 运行命令, 返回它的输出; 出错时为 null
        /// </summary>
        internal static string Run(string file, string args)
        {
            ProcessStartInfo si = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(si))
            {
                // Standard error is drained in the background so the child process can't block on
                // a full error pipe while standard output is read to the end.
                p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode == 0 ? output : null;
            }
        }

        internal static string Q(string path)
        {
            // Double quotes keep a path that contains spaces as one argument.
            return "\"" + path + "\"";
        }

        /// <summary>
        /// 把 pdf 的第 startpage 到 endpage 页 (0 为第一页 / 最后一页) 按 resolution 倍 72dpi 转成图片, 存到 dir (物理路径, 以 / 结尾),
        /// 文件名以 name 开头: 电脑版宽 pcwidth (横版宽加倍, 图小时高 pcheight), ismobile 为 1 时再生成宽 mobilewidth 的手机版;
        /// ispdf 为 1 时每页另存一个 PDF, 否则 isjpg 为 1 时保留原大图; format 为图片格式 (null 为 jpg, 或 png).
        /// isbase64 为原组件传递图片的方式, 这里直接写文件. 返回页数, 失败为 0
        /// </summary>
        public int ConvertPDF2Image(string pdf, string dir, string name, int ispdf, int isjpg, int startpage, int endpage, string format, int pcwidth, int pcheight, int mobilewidth, int ismobile, int quality, double resolution, int isbase64, out List<Pagename> pages)
        {
            pages = new List<Pagename>();
            string info = Run("pdfinfo", Q(pdf));
            if (info == null)
            {
                return 0;
            }
            // The total comes from the "Pages:" line of pdfinfo's output.
            int total = Fun.Toint(System.Text.RegularExpressions.Regex.Match(info, @"Pages:\s*(\d+)").Groups[1].Value);
            // A null format becomes "jpeg", which pdftoppm takes as -jpeg; the extension is .jpg
            // unless format is "png".
            format = format ?? "jpeg";
            string ext = format == "png" ? ".png" : ".jpg";
            Map mp = new Map();
            // With 12 pages, startpage 0 and endpage 5, pages 1 to 5 are processed; an endpage of
            // 0 or of 12 or more runs to page 12.
            for (int i = startpage > 0 ? startpage : 1; i <= (endpage > 0 && endpage < total ? endpage : total); i++)
            {
                string pre = name + "_" + i;
                // -r is in dpi, so resolution 2 gives 144. -singlefile writes the name given plus
                // the extension, without a page suffix, which produces the pre_big file read
                // below.
                if (Run("pdftoppm", "-" + format + " -r " + (int)(72 * resolution) + " -f " + i + " -l " + i + " -singlefile " + Q(pdf) + " " + Q(dir + pre + "_big")) == null)
                {
                    return 0;
                }
                string big = dir + pre + "_big" + ext;
                Pagename pg = new Pagename { Pcname = pre + ext, Mobilename = "", Pdfname = "" };
                Size size;
                using (Image img = Image.FromFile(big))
                {
                    size = img.Size;
                }
                // A page wider than it is tall gets Ismany 1, which doubles the target widths
                // below.
                pg.Ismany = size.Width > size.Height ? 1 : 0;
                int w = pcwidth * (pg.Ismany + 1);
                // A landscape page no wider than the doubled width is sized by pcheight; every
                // other page is sized by width. With pcwidth 800, a 1400×1000 page goes by
                // pcheight and a 2000×1000 page by width 1600.
                if (pg.Ismany == 1 && size.Width <= w)
                {
                    mp.SmallPic2015(big, dir + pg.Pcname, 0, pcheight, quality);
                }
                else
                {
                    mp.SmallPic2015(big, dir + pg.Pcname, w, 0, quality);
                }
                if (ismobile == 1)
                {
                    pg.Mobilename = "m" + pre + ext;
                    mp.SmallPic2015(big, dir + pg.Mobilename, mobilewidth * (pg.Ismany + 1), 0, quality);
                }
                if (ispdf == 1)
                {
                    pg.Pdfname = pre + ".pdf";
                    // The exit status of pdfseparate is not checked, so Pdfname is set even if no
                    // file was written.
                    Run("pdfseparate", "-f " + i + " -l " + i + " " + Q(pdf) + " " + Q(dir + pg.Pdfname));
                }
                // The large image is kept only when no PDF was asked for and isjpg is 1, and
                // Pdfname then names it; in every other case it is deleted.
                if (ispdf != 1 && isjpg == 1)
                {
                    pg.Pdfname = pre + "_big" + ext;
                }
                else
                {
                    File.Delete(big);
                }
                pages.Add(pg);
            }
            // A pdftoppm failure returns 0 even if earlier pages have already been written to dir.
            return pages.Count;
        }
    }
}
