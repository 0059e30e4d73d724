using System;
using System.IO;
using System.Web;
using System.Web.UI;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>
    /// 上传文件: 保存在 Savedata/年/月/ 下, 返回相对网站目录的路径
    /// </summary>
    public class Funs
    {
        /// <summary>
        /// 上传图片 (type 为 2 时也可以是 pdf), 不是这些文件时返回 ""
        /// </summary>
        public string Upfile(HttpPostedFile file, Page page, int type)
        {
            return Upfile_admin(file, page, type == 2 ? "jpg|pdf" : "jpg", type);
        }

        /// <summary>
        /// 后台上传 extname 类型的文件, 不是时返回 ""
        /// </summary>
        public string Upfile_admin(HttpPostedFile file, Page page, string extname, int type)
        {
            string error = "";
            return Upallfile(file, page, extname, 0, ref error);
        }

        /// <summary>
        /// 上传 extname 类型 (jpg 为图片, swf 为图片或 Flash, 可用 | 分隔多个) 不超过 sizenum M (0 不限) 的文件; 不能上传时返回 "", error 为原因
        /// </summary>
        public string Upallfile(HttpPostedFile file, Page page, string extname, int sizenum, ref string error)
        {
            string ext = Path.GetExtension(file.FileName).ToLower();
            string allow = ("|" + extname.ToLower() + "|").Replace("|swf|", "|swf|jpg|").Replace("|jpg|", "|jpg|jpeg|gif|png|");
            if (file.ContentLength == 0)
            {
                error = "请选择要上传的文件!";
            }
            else if (ext == "" || !allow.Contains("|" + ext.Substring(1) + "|"))
            {
                error = "只能上传 " + extname + " 文件!";
            }
            else if (sizenum > 0 && file.ContentLength > sizenum * 1024 * 1024)
            {
                error = "文件不能超过 " + sizenum + "M!";
            }
            if (error != "")
            {
                return "";
            }
            string dir = Fun.Savedata + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            string name = DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 8) + ext;
            string real = page.Server.MapPath(Fun.Webdirectory + dir);
            Directory.CreateDirectory(real);
            file.SaveAs(Path.Combine(real, name));
            return dir + name;
        }
    }
}
