/*
 * Reads image sizes and writes resized copies with System.Drawing. Jpgwidth and Jpgheight map a
 * site path to a file and read its size through Picsize, which turns any load failure into 0.
 * SmallPic2015 scales an image to a target width or height, works out the other side from the
 * aspect ratio and keeps the source format; quality is applied only when the output is JPEG.
 * SmallPicWidth and SmallPicHeight call it to resize a file in place.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Web;

namespace FeiShareLibrary
{
    /// <summary>
    /// 图片处理 (GDI+): 宽高, 缩小
    /// </summary>
    public class Map
    {
        /// <summary>
        /// 图片宽度, path 为网站路径; 不是图片时为 0
        /// </summary>
        public int Jpgwidth(string path)
        {
            return Picsize(path).Width;
        }

        /// <summary>
        /// 图片高度, path 为网站路径; 不是图片时为 0
        /// </summary>
        public int Jpgheight(string path)
        {
            return Picsize(path).Height;
        }

        /// <summary>
        /// Any exception, including a missing file or a file that is not an image, yields
        /// Size.Empty, which is 0 by 0.
        /// </summary>
        private static Size Picsize(string path)
        {
            try
            {
                using (Image img = Image.FromFile(HttpContext.Current.Server.MapPath(path)))
                {
                    return img.Size;
                }
            }
            catch (Exception)
            {
                return Size.Empty;
            }
        }

        /// <summary>
        /// 按宽 width 或高 height (另一个为 0 时按比例) 把图片 src 缩放存为 dest (物理路径), jpg 的质量为 quality
        /// </summary>
        public void SmallPic2015(string src, string dest, int width, int height, int quality)
        {
            // The source image is disposed before small is saved, which releases the lock
            // Image.FromFile holds on the file; that is what lets dest equal src, as in
            // SmallPicWidth.
            Bitmap small;
            ImageFormat format;
            using (Image img = Image.FromFile(src))
            {
                format = img.RawFormat;
                // For a 2000×1000 source with width 0 and height 500, width = 2000*500/1000 =
                // 1000; integer division drops any fraction. If both width and height are 0, the
                // width stays 0 and new Bitmap throws.
                width = width > 0 ? width : img.Width * height / img.Height;
                // Height is derived from the width already settled above; when both are given, the
                // aspect ratio is not kept.
                height = height > 0 ? height : img.Height * width / img.Width;
                small = new Bitmap(width, height);
                using (Graphics g = Graphics.FromImage(small))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(img, 0, 0, width, height);
                }
            }
            using (small)
            {
                // Formats other than JPEG are saved with their default encoder, and quality is
                // ignored.
                if (format.Guid != ImageFormat.Jpeg.Guid)
                {
                    small.Save(dest, format);
                    return;
                }
                EncoderParameters ep = new EncoderParameters(1);
                // The GDI+ JPEG encoder reads Quality as a long from 0 to 100.
                ep.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                small.Save(dest, ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid), ep);
            }
        }

        /// <summary>
        /// 图片 (物理路径) 按宽度缩放, 存回原文件
        /// </summary>
        public void SmallPicWidth(string path, int width, int quality)
        {
            SmallPic2015(path, path, width, 0, quality);
        }

        /// <summary>
        /// 图片 (物理路径) 按高度缩放, 存回原文件
        /// </summary>
        public void SmallPicHeight(string path, int height, int quality)
        {
            SmallPic2015(path, path, 0, height, quality);
        }
    }
}
