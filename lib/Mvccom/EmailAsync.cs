using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using Mvcmode;

namespace Mvccom
{
    /// <summary>
    /// 通过管理员设置的 SMTP 服务器 (System.Net.Mail, 服务器提供 AUTH 时以邮箱和密码登录) 发送一封 HTML 邮件
    /// </summary>
    public class EmailAsync
    {
        /// <summary>
        /// 上一封邮件是否发送成功
        /// </summary>
        public bool Flag { get; private set; }

        /// <summary>
        /// 发送; toEmail 可为逗号分隔的多个地址, 第六个参数调用处都为 "" (不用), charset 为内容的编码 (空为 utf-8)
        /// </summary>
        public void SendMailSmtp(string subject, string body, string fromName, string fromEmail, string toEmail, string ccEmail, string charset, E_smtp smtp)
        {
            try
            {
                Encoding code = Encoding.GetEncoding(string.IsNullOrEmpty(charset) ? "utf-8" : charset);
                using (MailMessage mail = new MailMessage { From = new MailAddress(fromEmail, fromName, code), Subject = subject, SubjectEncoding = code, Body = body, BodyEncoding = code, IsBodyHtml = true })
                using (SmtpClient client = new SmtpClient(smtp.Smtpserver, smtp.Smtpport) { Credentials = new NetworkCredential(smtp.Smtpemail, smtp.Smtppass) })
                {
                    mail.To.Add(toEmail);
                    client.Send(mail);
                }
                Flag = true;
            }
            catch (Exception)
            {
                Flag = false;
            }
        }
    }
}
