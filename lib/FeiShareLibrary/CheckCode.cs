using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;

namespace FeiShareLibrary
{
    /// <summary>
    /// 前台验证码: 4 位数字和字母, 记在 Session["CheckCode"] 中, 画成图片输出
    /// </summary>
    public class CheckCode
    {
        public string GenerateCheckCode()
        {
            Random random = new Random();
            string code = "";
            for (int i = 0; i < 4; i++)
            {
                int n = random.Next(36);
                // n from 0 to 9 gives a digit and 10 to 35 a capital letter: n=10 is 'A', n=35 is
                // 'Z'.
                code += n < 10 ? (char)('0' + n) : (char)('A' + n - 10);
            }
            // Needs session state on the request, because Session is null without it.
            HttpContext.Current.Session["CheckCode"] = code;
            return code;
        }

        public void CreateCheckCodeImage(string code)
        {
            // The image is 13 pixels per character plus a 4 pixel margin, so 4 characters give a
            // 56 by 20 image.
            using (Bitmap image = new Bitmap(code.Length * 13 + 4, 20))
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font("Arial", 12, FontStyle.Bold))
            {
                Random random = new Random();
                g.Clear(Color.White);
                for (int i = 0; i < 12; i++)
                {
                    g.DrawLine(Pens.Silver, random.Next(image.Width), random.Next(image.Height), random.Next(image.Width), random.Next(image.Height));
                }
                // The text is drawn after the noise lines so it stays on top.
                g.DrawString(code, font, Brushes.DarkRed, 2, 1);
                HttpResponse response = HttpContext.Current.Response;
                // Drops anything already buffered so the response holds only the GIF.
                response.ClearContent();
                response.ContentType = "image/gif";
                image.Save(response.OutputStream, ImageFormat.Gif);
            }
        }
    }
}
