/*
 * Handles images taken out of PDFs: it converts a binary PPM file into a JPEG with GDI+, and it
 * records each picture with its PDF job in e_pdfpic. The two methods share no state.
 */
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 从 PDF 提取出的图片 (e_pdfpic)
    /// </summary>
    public class E_pdfpicbll
    {
        /// <summary>
        /// 把 PPM 图片 path (P6, pdfimages 的输出) 存为 JPEG 图片 opath (物理路径)
        /// </summary>
        public void ConvertJpeg(string path, string opath)
        {
            byte[] b = File.ReadAllBytes(path);
            int pos = 0;
            // Holds the four header tokens: magic, width, height and maximum value. Slot 0 stays 0
            // because the magic token is skipped but never parsed.
            int[] head = new int[4];
            for (int k = 0; k < 4; k++)
            {
                while (char.IsWhiteSpace((char)b[pos])) pos++;
                int start = pos;
                while (!char.IsWhiteSpace((char)b[pos])) pos++;
                head[k] = k == 0 ? 0 : int.Parse(Encoding.ASCII.GetString(b, start, pos - start));
            }
            // Skips the single whitespace byte that ends the header, so pos lands on the first red
            // byte of the pixel data.
            pos++;
            int w = head[1], h = head[2];
            using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                // The row buffer is sized to the bitmap stride, which GDI+ pads to a multiple of
                // four bytes. For a width of 5, the 15 pixel bytes sit in a 16-byte stride, and
                // the padding byte stays 0.
                byte[] row = new byte[data.Stride];
                for (int y = 0; y < h; y++)
                {
                    // GDI+ 的像素顺序是 BGR
                    for (int x = 0; x < w; x++, pos += 3)
                    {
                        row[x * 3] = b[pos + 2];
                        row[x * 3 + 1] = b[pos + 1];
                        row[x * 3 + 2] = b[pos];
                    }
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
                }
                bmp.UnlockBits(data);
                bmp.Save(opath, ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// 添加一张提取出的图片: picpath 为图片, tmppath 为提取时的原文件 (都相对网站目录)
        /// </summary>
        public void Insert(int pdfid, string picpath, string tmppath, int flag)
        {
            SqlParameter[] parms = {
                new SqlParameter("@picpath", SqlDbType.NVarChar, 255),
                new SqlParameter("@tmppath", SqlDbType.NVarChar, 255) };
            parms[0].Value = picpath;
            parms[1].Value = tmppath;
            DB.ExecuteNonQuery("insert into e_pdfpic (pdfid,picpath,tmppath,flag) values (" + pdfid + ",@picpath,@tmppath," + flag + ")", parms);
        }
    }
}
