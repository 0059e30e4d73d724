/*
 * Popup page that lists a server folder and lets an admin pick a file or folder, writing the
 * chosen path into an input on the opener window. Page_Load reads four query values: fpath (folder
 * to show), fsel (picked item), n (id of the opener input) and r (go up one level). A pick ends
 * the response with a script. r=1 goes through Return_Click to the parent folder. Otherwise
 * BindFile fills Table1. Every link BindFile builds points back to this page with fpath or fsel,
 * so all navigation and selection run through the query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
namespace Obvavo.admin
{
    public class DirBrowse : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Table Table1;

        /// <summary>
        /// Default folder, made of the web directory plus the Savedata folder; it is listed when no
        /// usable fpath is given.
        /// </summary>
        public string Imgroot = "";
        public string Curpath = "";
        /// <summary>
        /// Id of the element on the opener page that receives the chosen path; the n query value
        /// overrides it.
        /// </summary>
        public string Inputname = "webdir_txt";
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin lc = new Mvcbll.Checklogin();
            // Admincheck runs before any listing or selection is handled.
            lc.Admincheck();
            Imgroot = FeiShareLibrary.Fun.Webdirectory + FeiShareLibrary.Fun.Savedata;
            string curpath = "";
            string curfile = "";
            if (Request.QueryString["fpath"] != null)
            {
                curpath = Request.QueryString["fpath"].ToString();
            }
            if (Request.QueryString["n"] != null)
            {
                Inputname = Request.QueryString["n"].ToString();
            }
            if (Request.QueryString["fsel"] != null)
            {
                curfile = Request.QueryString["fsel"].ToString();
            }
            #region 得出回路径
            // A pick of three characters or fewer is ignored, and the page falls through to
            // listing.
            if (curfile.Length > 3)
            {
                // Backslashes become slashes, and the web directory prefix is cut off when the
                // path starts with it. For example, with a web directory of "/web/" (5
                // characters), "/web/up/a.jpg" becomes "up/a.jpg", taking left and right as
                // leading and trailing character counts.
                curfile = curfile.Replace("\\", "/");
                int root = FeiShareLibrary.Fun.Webdirectory.Length;
                if (FeiShareLibrary.Fun.left(curfile, root) == FeiShareLibrary.Fun.Webdirectory) 
                {
                    curfile = FeiShareLibrary.Fun.right(curfile, curfile.Length - root);
                }
                // Both the element id and the path are JavaScript-encoded before they go into the
                // script. The popup then closes itself, and Response.End skips the listing.
                Response.Write("<script type=\"text/javascript\">window.opener.document.getElementById(\"" + HttpUtility.JavaScriptStringEncode(Inputname) + "\").value=\"" + HttpUtility.JavaScriptStringEncode(curfile) + "\";window.close();</script>");
                Response.End();
            }
            #endregion
            int ck = 0;
            if (Request.QueryString["r"] != null)
            {
                ck = FeiShareLibrary.Fun.Toint(Request.QueryString["r"].ToString());
            }
            // An fpath of one character or less counts as absent, and Imgroot is shown instead.
            if (curpath.Length > 1)
            {
                Curpath = curpath;
                Label2.Text = Curpath;
                if (ck == 1)
                {
                    // With r=1 the parent of Curpath is listed instead. The return keeps a second
                    // table from being built for Curpath itself.
                    Return_Click(Curpath,Inputname);
                    return;
                }
                BindFile(Curpath ,Inputname);
            }
            else
            {
                Curpath = Imgroot;
                Label2.Text = Curpath;
                BindFile(Curpath, Inputname);

            }
        }
        protected void Return_Click(string curpath,string inname)
        {

            // A trailing separator is dropped so the Imgroot comparison and GetParent work on the
            // folder itself. When the trimmed path equals Imgroot, the method does nothing and the
            // table stays empty.
            if (FeiShareLibrary.Fun.right(curpath, 1) == "/" || FeiShareLibrary.Fun.right(curpath, 1) == "\\")
            {
                curpath = FeiShareLibrary.Fun.left(curpath, curpath.Length - 1);
            }
            if (curpath != Imgroot)
            {
                string strReturn = System.IO.Directory.GetParent(Server.MapPath(curpath)).FullName;
                strReturn = (strReturn + "/").Replace("//", "/");
                string ftpHome = Server.MapPath(FeiShareLibrary.Fun.Webdirectory);
                string toCur = strReturn.Substring(ftpHome.Length - 1, strReturn.Length - ftpHome.Length + 1);

                Curpath = toCur;
                Label2.Text = Curpath;
                BindFile(toCur, inname);
            }
        }
        protected void BindFile(string path, string inname)
        {
            // The five header cells line up with the five cells added for each entry below.
            TableCell tc;
            TableRow td_tr1 = new TableRow();
            tc = new TableCell();
            tc.Text = "名称";
            tc.CssClass = "th";
            td_tr1.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "大小";
            tc.Width = 80;
            tc.CssClass = "th";
            td_tr1.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "类型";
            tc.Width = 38;
            tc.CssClass = "th";
            td_tr1.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "修改时间";
            tc.Width = 100;
            tc.CssClass = "th";
            td_tr1.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "操作";
            tc.Width = 75;
            tc.CssClass = "th";
            td_tr1.Cells.Add(tc);
            Table1.Rows.Add(td_tr1);
            // Files and folders are listed together in the order GetFileSystemInfos returns them.
            // A folder that does not exist makes DirectoryInfo throw DirectoryNotFoundException
            // here.
            System.IO.DirectoryInfo Dirs = new System.IO.DirectoryInfo(Server.MapPath(path));
            foreach (System.IO.FileSystemInfo Fsi in Dirs.GetFileSystemInfos())
            {

                string filename;
                string shortname;
                string size;
                string frdatetime;
                float gstr;
                string ticon;
                HyperLink hl;
                HyperLink hl2;
                string curp;
                if (Fsi is System.IO.FileInfo)
                {
                    System.IO.FileInfo File = (System.IO.FileInfo)Fsi;
                    filename = File.Name;
                    // Extension includes the leading dot, which is removed to give e.g. "pdf". A
                    // file without an extension shows a non-breaking space.
                    if (File.Extension.Length < 1)
                    {
                        shortname = "&nbsp;";
                    }
                    else
                    {
                        shortname = File.Extension.Remove(0, 1);
                    }
                    // Sizes are divided by 1000, not 1024. For example, 512 bytes shows as
                    // 0.512KB, while 2,500,000 bytes gives 2500, which is over 1000 and is shown
                    // as 2.5MB.
                    gstr = (float)File.Length;
                    gstr = gstr / 1000;//换算单位：B-> KB 
                    if (gstr > 1000)
                    {
                        gstr = gstr / 1000;
                        size = gstr.ToString() + "MB";
                    }
                    else
                    {
                        size = gstr.ToString() + "KB";
                    }
                    DateTime den = File.LastWriteTime;
                    frdatetime = den.ToString();
                    // The match is case-sensitive, so an extension such as "JPG" gets the generic
                    // file icon.
                    switch (shortname)
                    {
                        case "pdf":
                            ticon = "<img src=\"images/pdf.jpg\" alt=\"\" /> ";
                            break;
                        case "jpg":
                            ticon = "<img src=\"images/jpg.jpg\" alt=\"\" /> ";
                            break;
                        case "gif":
                            ticon = "<img src=\"images/gif.jpg\" alt=\"\" /> ";
                            break;
                        default:
                            ticon = "<img src=\"images/file.jpg\" alt=\"\" /> ";
                            break;
                    }

                }
                else
                {
                    System.IO.DirectoryInfo Dir = (System.IO.DirectoryInfo)Fsi;
                    filename = Dir.Name;
                    shortname = "文件夹";
                    size = "&nbsp;";
                    frdatetime = Dir.LastWriteTime.ToString();
                    ticon = "<img src=\"images/di.jpg\" alt=\"\" /> ";

                }
                td_tr1 = new TableRow();
                curp = path;
                // Ensures one slash between folder and name. For example, "/a" becomes "/a/", and
                // "/a/" becomes "/a//", which collapses back to "/a/".
                curp = (curp + "/").Replace("//", "/");
                // A folder name links into the folder with fpath, and a file name links straight
                // to selection with fsel. The icon markup is part of the text, which HyperLink
                // renders without encoding.
                if (Fsi is System.IO.DirectoryInfo)
                {
                    //名称
                    hl = new HyperLink();
                    hl.Text = ticon + filename;
                    hl.NavigateUrl = "DirBrowse.aspx?fpath=" + curp + filename + "&n=" + inname;
                    tc = new TableCell();
                    tc.Controls.Add(hl);

                }
                else
                {
                    hl = new HyperLink();
                    hl.Text = ticon + filename;
                    hl.NavigateUrl = "DirBrowse.aspx?fsel=" + curp + filename + "&n=" + inname;
                    tc = new TableCell();
                    tc.Controls.Add(hl);
                }
                td_tr1.Cells.Add(tc);
                //大小
                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(size));
                td_tr1.Cells.Add(tc);
                //类型
                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(shortname));
                td_tr1.Cells.Add(tc);
                //修改时间
                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(frdatetime));
                td_tr1.Cells.Add(tc);

                //用来显示选择文件按钮地址
                if (Fsi is System.IO.DirectoryInfo)
                {
                    hl = new HyperLink();
                    hl.Text = "打开";
                    hl.NavigateUrl = "DirBrowse.aspx?fpath=" + (curp) + filename + "&n=" + inname;

                    hl2 = new HyperLink();
                    hl2.Text = "选择";
                    hl2.NavigateUrl = "DirBrowse.aspx?fsel=" + curp + filename + "&n=" + inname;

                    tc = new TableCell();
                    tc.Controls.Add(hl);
                    tc.Controls.Add(hl2);
                    td_tr1.Cells.Add(tc);
                }
                else
                {
                    hl = new HyperLink();
                    hl.Text = "选择";
                    hl.NavigateUrl = "DirBrowse.aspx?fsel=" + curp + filename + "&n=" + inname;
                    tc = new TableCell();
                    tc.Controls.Add(hl);
                    td_tr1.Cells.Add(tc);
                }

                Table1.Rows.Add(td_tr1);
            }
        }
    }
}
