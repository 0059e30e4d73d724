/*
 * Recompresses JPEG images under the site directory for the admin image tool. Edit_Click reads a
 * path, a quality and a width. It sends a single .jpg path to PrecessJpgsingle, or sends a
 * directory to PrecessJpg, which walks it recursively. Both measure each image with Map.Jpgwidth,
 * clamp the target to the requested width and call Map.SmallPicWidth on the mapped physical file.
 */
using FeiShareLibrary;
using Mvcbll;
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

namespace Obvavo.admin
{
    public partial class Webimage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string action = Request.QueryString["action"] == null ? "" : Request.QueryString["action"].ToString();

                this.Literal1.Text = "网站图片优化工具";
            }
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoedit");

            string filepath = "";
            if (Request.Form["webdir_txt"] != null)
                filepath = Request.Form["webdir_txt"].ToString().Trim();
            // A quality that converts to 0 falls back to 92.
            int qualitynum = Fun.Toint(qualitynum_txt.Text);
            if (qualitynum == 0)
                qualitynum = 92;

            int imgwidth = Fun.Toint(imgwidth_txt.Text);
            // Widths from 1 to 1799 are raised to 1800, so 1200 becomes 1800 while 2400 stays as
            // it is; 0 leaves no width limit.
            if (imgwidth < 1800 && imgwidth > 0)
                imgwidth = 1800;

            // The test ignores case and matches .jpg anywhere in the path. Such a path is passed
            // on without the Fun.Webdirectory prefix, which PrecessJpgsingle adds itself.
            if (filepath.ToLower().Contains(".jpg"))
            {
                PrecessJpgsingle(filepath, qualitynum, imgwidth);
            }
            else
            {
                filepath = Fun.Webdirectory + filepath;
                if (Directory.Exists(Server.MapPath(filepath)))
                {
                    //遍历其下所有文件 gif不压缩 jpg文件 按约定大小压缩
                    PrecessJpg(filepath, qualitynum, imgwidth);
                }
            }
            // This message is set whether or not the directory existed.
            this.Literal2.Text = filepath + "目录文件处理成功!";
        }
        protected string Webd()
        {
            return Fun.Webdirectory; ;
        }

        protected void PrecessJpgsingle(string path, int qualitynum, int imgwidth)
        {
            string nianfendir = path + "\\";//控制上下文目录
            nianfendir = nianfendir.Replace("\\\\", "\\");

            // The path actually used is Fun.Webdirectory followed by the given path. Jpgwidth
            // receives this virtual path and SmallPicWidth receives its mapped physical path.
            nianfendir = Fun.Webdirectory + path;
            string mappath = Server.MapPath(nianfendir);

            Map getjiaoben = new Map();
            int arcWidth1 = getjiaoben.Jpgwidth(nianfendir);
            // The target is the image width or a smaller nonzero requested width. An image 3000
            // wide with 1800 requested gives 1800; an image 1500 wide with 1800 requested keeps
            // 1500.
            if (imgwidth != 0 && imgwidth < arcWidth1) arcWidth1 = imgwidth;
            if (arcWidth1 > 0)
                getjiaoben.SmallPicWidth(mappath, arcWidth1, qualitynum);
        }

        protected void PrecessJpg(string path, int qualitynum, int imgwidth)
        {
            DirectoryInfo theFolder = new DirectoryInfo(Server.MapPath(path));
            foreach (FileSystemInfo NextFolder in theFolder.GetFileSystemInfos())
            {
                if (NextFolder is FileInfo)
                {
                    FileInfo theFile = (FileInfo)NextFolder;

                    string Ctitle = theFile.Name;
                    string mType = "";

                    // A file without an extension gets a placeholder type that matches no case, so
                    // it is skipped.
                    if (theFile.Extension.Length < 1)
                    {
                        mType = "&nbsp;"; ;
                    }
                    else
                    {
                        mType = theFile.Extension.Remove(0, 1);
                    }

                    // Only a .jpg extension, in any letter case, reaches the resize step; gif and
                    // every other type, .jpeg included, continue to the next entry.
                    switch (mType.ToLower())
                    {
                        case "jpg":
                            break;
                        case "gif":
                            continue;
                        default:
                            continue;
                    }

                    string nianfendir = path + "/";//控制上下文目录
                    // Collapses doubled backslashes before the file name is appended.
                    nianfendir = nianfendir.Replace("\\\\", "\\");
                    nianfendir = nianfendir + Ctitle;
                    string mappath = Server.MapPath(nianfendir);
                    //执行

                    Map getjiaoben = new Map();
                    int arcWidth1 = getjiaoben.Jpgwidth(nianfendir);
                    if (imgwidth != 0 && imgwidth < arcWidth1) arcWidth1 = imgwidth;
                    if (arcWidth1 > 0)
                        getjiaoben.SmallPicWidth(mappath, arcWidth1,qualitynum);


                }
                else
                {

                    DirectoryInfo subDir = (DirectoryInfo)NextFolder;
                    string Ctitle = subDir.Name;

                    //执行 遍历文件目录
                    string nianfendir = path + "/";//控制上下文目录
                    nianfendir = nianfendir.Replace("\\\\", "\\");
                    nianfendir = nianfendir + Ctitle;

                    // Subdirectories are processed recursively with the same quality and width, so
                    // the whole tree under the start path is covered.
                    PrecessJpg(nianfendir, qualitynum, imgwidth);

                }
            }
        }

    }
}
