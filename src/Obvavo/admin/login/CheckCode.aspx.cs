/*
 * Produces a login captcha. GenerateCheckCode picks four random characters and stores them in
 * Session["CheckCode"] for the login check. CreateCheckCodeImage draws them with noise lines and
 * dots and writes the result as a GIF.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security.Cryptography;

namespace Obvavo.admin.login
{
    public class CheckCode : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.CreateCheckCodeImage(GenerateCheckCode());//利用GenerateCheckCode()生成的字符串建立一个图片
        }
        private string GenerateCheckCode()
        {
            //生成4个随机的验证码
            int number;
            char code;//为生成的验证码
            string checkCode = String.Empty;

            // Random bytes come from a cryptographic generator; a fresh 4-byte draw is made for
            // each character.
            RandomNumberGenerator random = RandomNumberGenerator.Create();
            byte[] buffer = new byte[4];

            for (int i = 0; i < 4; i++)
            {
                random.GetBytes(buffer);
                // Clearing the sign bit keeps the number non-negative, so the modulo results below
                // stay in range.
                number = BitConverter.ToInt32(buffer, 0) & int.MaxValue;//随机产生数

                // Even draws give a digit and odd draws a capital letter: 1234 yields '0'+4 = '4',
                // and 1235 yields 1235 % 26 = 13, so 'A'+13 = 'N'.
                if (number % 2 == 0)//偶数输出一个随机数值
                    code = (char)('0' + (char)(number % 10));
                else//单数随机输出一个字母
                    code = (char)('A' + (char)(number % 26));

                checkCode += code.ToString();//连接成字符串
            }
            Session["CheckCode"] = checkCode;//把生成的验证码保存到session["CheckCode"],以便用户验证
            return checkCode;//返回字符串  
        }

        private void CreateCheckCodeImage(string checkCode)
        {
            //建立图片
            if (checkCode == null || checkCode.Trim() == String.Empty)
                return;

            // Width is 12.5 px per character, rounded up: four characters give 50 px, on a fixed
            // height of 19 px.
            System.Drawing.Bitmap image = new System.Drawing.Bitmap((int)Math.Ceiling((checkCode.Length * 12.5)), 19);
            Graphics g = Graphics.FromImage(image);

            try
            {
                //生成随机数
                Random random = new Random();

                //清空图片背景色
                g.Clear(Color.White);

                //画干扰线
                for (int i = 0; i < 12; i++)
                {
                    int x1 = random.Next(image.Width);
                    int x2 = random.Next(image.Width);

                    int y1 = random.Next(image.Height);
                    int y2 = random.Next(image.Height);
                    //设置线条颜色为银色
                    g.DrawLine(new Pen(Color.Silver), x1, y1, x2, y2);
                }
                Font font = new System.Drawing.Font("Arial", 12, (System.Drawing.FontStyle.Bold));
                System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height), Color.Red, Color.DarkRed, 1.2f, true);
                g.DrawString(checkCode, font, brush, 2, 2);

                //画图片的前景噪音点    
                for (int i = 0; i < 78; i++)
                {
                    int x = random.Next(image.Width);
                    int y = random.Next(image.Height);

                    // Random ARGB values scatter coloured dots over the text after it is drawn.
                    image.SetPixel(x, y, Color.FromArgb(random.Next()));
                }
                //画图片的边框
                g.DrawRectangle(new Pen(Color.Silver), 0, 0, image.Width - 1, image.Height - 1);
                //保存图片数据    
                MemoryStream stream = new MemoryStream();
                image.Save(stream, ImageFormat.Gif);

                //输出图片流    
                Response.ClearContent();
                // Only the image bytes are sent, because any earlier output was cleared.
                Response.ContentType = "image/Gif";
                Response.BinaryWrite(stream.ToArray());
            }
            finally
            {
                // The graphics object and the bitmap are released even if drawing or saving fails.
                g.Dispose();
                image.Dispose();
            }
        }
    }
}
