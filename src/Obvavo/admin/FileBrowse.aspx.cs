/*
 * A popup file picker that browses folders under the site's data directory and sends a chosen path
 * back to a field in the window that opened it. The query string drives each request: fpath names
 * the folder to list, n names the opener's input element, fsel names the chosen file, and r=1
 * moves up one folder. A choice writes a script that sets the opener's field and closes the popup.
 * Otherwise BindFile renders the folder as a table whose links call this page again with fpath for
 * folders or fsel for files, always passing n along. Return_Click works out the parent folder from
 * the mapped physical path and then lists it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using FeiShareLibrary;
using Mvcbll;
using System.Text.RegularExpressions;
namespace Obvavo.admin
{
	/// <summary>
	/// 文件浏览器
	/// </summary>
	
	public partial class FileBrowse : System.Web.UI.Page
	{
        #region 定义变量
        /// <summary>
        /// Set in Page_Load to Fun.Webdirectory + Fun.Savedata; it is the starting folder and the
        /// upper limit for Return_Click.
        /// </summary>
        public string Imgroot = "";
        public string Curpath = "";
        /// <summary>
        /// The id of the opener's input that receives the choice, unless the n parameter replaces
        /// it.
        /// </summary>
        public string Inputname = "pagepdf_txt2";
        #endregion
        #region 加载

        /// <summary>
        /// 表单加载
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // The admin check runs before any query-string value is used.
            Checklogin ckl = new Checklogin();
            ckl.Admincheck();



            Imgroot = Fun.Webdirectory + Fun.Savedata;
            string curpath = "";
            string selpath = "";
            if (Request.QueryString["fpath"] != null)
                curpath = Request.QueryString["fpath"].ToString();
            if (Request.QueryString["n"] != null)
                Inputname = Request.QueryString["n"].ToString();

            if (Request.QueryString["fsel"] != null)
                selpath = Request.QueryString["fsel"].ToString();
            //关闭窗口

            if (selpath.Length > 3)
            {

                // Backslashes become forward slashes so the prefix test and the resulting path
                // both use "/".
                selpath = selpath.Replace("\\", "/");
                int curlen = Fun.Webdirectory.Length;
                // When the selection starts with Fun.Webdirectory, that prefix is removed, so the
                // opener receives the part after it.
                if (Fun.left(selpath, curlen) == Fun.Webdirectory)
                {
                    selpath = Fun.right(selpath, selpath.Length - curlen);
                }
                // Both values are JavaScript-string-encoded before they go into the script text.
                Response.Write("<script type=\"text/javascript\">window.opener.document.getElementById(\"" + HttpUtility.JavaScriptStringEncode(Inputname) + "\").value=\""
                    + HttpUtility.JavaScriptStringEncode(selpath) + "\";window.close();</script>");


                // Ends the response so no file table is rendered after the closing script.
                Response.End();
            }
            int returnpage = 0;
            if (Request.QueryString["r"] != null)
                returnpage = Fun.Toint(Request.QueryString["r"].ToString());

            // A path of one character or less falls back to the default root.
            if (curpath.Length > 1)
            {

                Curpath = curpath;

                Label2.Text = Curpath;

                // r=1 lists the parent of fpath instead of fpath itself.
                if (returnpage == 1)
                {
                    Return_Click(Curpath, Inputname);
                }
                else
                {
                    BindFile(Curpath, Inputname);
                }

            }
            else
            {
                //默认开头在图片目录
                Curpath = Imgroot;

                Label2.Text = Curpath;

                BindFile(Curpath, Inputname);
            }
        }

        #endregion

        #region 返回
        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="curpath">string</param>
        /// <param name="inname">string</param>
        protected void Return_Click(string curpath, string inname)
        {
            //检查是否到根目录
            //如果有斜杜结束去掉斜杜
            if (Fun.right(curpath, 1) == "/" || Fun.right(curpath, 1) == "\\")
            {
                // Trailing separators are removed so that the comparison with Imgroot works and
                // GetParent returns the real parent rather than the same folder.
                curpath = Fun.left(curpath, curpath.Length - 1);
            }


            // At the root, nothing is bound, so the table gets no rows.
            if (curpath != Imgroot)
            {
                //往父目录移动
                string strReturn = System.IO.Directory.GetParent(Server.MapPath(curpath)).FullName;
                // Appends a slash and collapses a doubled one, so the path ends with exactly one
                // "/".
                strReturn = (strReturn + "/").Replace("//", "/");

                string webmap = Server.MapPath(Fun.Webdirectory);
                // Turns the physical path back into a site path by keeping what follows the mapped
                // Webdirectory, starting one character earlier so the separator before the folder
                // name is kept.
                string toCur = strReturn.Substring(webmap.Length - 1, strReturn.Length - webmap.Length + 1);
                Curpath = toCur;

                Label2.Text = Curpath;

                BindFile(toCur, inname);
            }
        }

        #endregion

        #region 绑定列表
        /// <summary>
        /// 绑定列表
        /// </summary>
        /// <param name="path">string</param>
        /// <param name="inname">string</param>
        protected void BindFile(string path, string inname)
        {
            // Builds a header row, then one row for each file or subfolder.
            TableCell tc;
            TableRow tr = new TableRow();

            tc = new TableCell();
            tc.Text = "名称";
            tc.CssClass = "th";
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "大小";
            tc.Width = 90;
            tc.CssClass = "th";
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "类型";
            tc.Width = 38;
            tc.CssClass = "th";
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "修改时间";
            tc.Width = 100;
            tc.CssClass = "th";
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "操作";
            tc.Width = 38;
            tc.CssClass = "th";
            tr.Cells.Add(tc);



            Table1.Rows.Add(tr);



            string filename;
            string ext;
            string filetime;
            string flstring;
            string img;
            HyperLink hl;

            // GetFileSystemInfos returns files and subfolders together, so each entry is tested
            // for its type below.
            DirectoryInfo di = new DirectoryInfo(Server.MapPath(path));
            foreach (FileSystemInfo fs in di.GetFileSystemInfos())
            {
                if (fs is System.IO.FileInfo)
                {
                    FileInfo fd = (FileInfo)fs;
                    filename = fd.Name;
                    // A file with no extension shows a blank cell; otherwise the leading dot is
                    // removed, so ".pdf" becomes "pdf".
                    if (fd.Extension.Length < 1)
                    {
                        ext = "&nbsp;";
                    }
                    else
                    {
                        ext = fd.Extension.Remove(0, 1);
                    }

                    // Sizes are divided by 1000, not 1024; for example, 2,500,000 bytes gives
                    // 2500, which is over 1000 and becomes 2.5 and "2.5MB", while 800,000 bytes
                    // shows as "800KB".
                    float filelength = fd.Length;
                    filelength = filelength / 1000;
                    if (filelength > 1000)
                    {
                        filelength = filelength / 1000;
                        flstring = filelength.ToString() + "MB";
                    }
                    else
                    {
                        flstring = filelength.ToString() + "KB";
                    }
                    DateTime tts = fd.LastWriteTime;

                    filetime = tts.ToString();
                    // Matching is case-sensitive, so "JPG" gets the generic file icon.
                    switch (ext)
                    {
                        case "pdf":
                            img = "<img src=\"images/pdf.jpg\" alt=\"\" /> ";
                            break;
                        case "jpg":
                            img = "<img src=\"images/jpg.jpg\" alt=\"\" /> ";
                            break;
                        case "gif":
                            img = "<img src=\"images/gif.jpg\" alt=\"\" /> ";
                            break;
                        default:
                            img = "<img src=\"images/file.jpg\" alt=\"\" /> ";
                            break;
                    }
                }
                else
                {
                    DirectoryInfo dir = (DirectoryInfo)fs;
                    filename = dir.Name;
                    ext = "文件夹";
                    flstring = "&nbsp;";
                    filetime = dir.LastWriteTime.ToString();
                    img = "<img src=\"images/di.jpg\" alt=\"\" /> ";
                }




                tr = new TableRow();
                string curp = path;
                // Makes sure exactly one slash separates the folder from the name; for example,
                // "/up" and "/up/" both become "/up/".
                curp = (curp + "/").Replace("//", "/");
                if (fs is System.IO.DirectoryInfo)
                {//如果是文件夹

                    hl = new HyperLink();
                    hl.Text = img + filename;
                    // Folder links list that folder (fpath), while file links return the choice
                    // (fsel); n is passed on so the target input survives navigation.
                    hl.NavigateUrl = "FileBrowse.aspx?fpath=" + curp + filename + "&n=" + inname;
                    tc = new TableCell();

                    tc.Controls.Add(hl);
                }
                else
                {//如果是文件

                    hl = new HyperLink();
                    hl.Text = img + filename;
                    hl.NavigateUrl = "FileBrowse.aspx?fsel=" + curp + filename + "&n=" + inname;
                    tc = new TableCell();
                    tc.Controls.Add(hl);



                }
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(flstring));
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(ext));
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(filetime));
                tr.Cells.Add(tc);




                if (fs is System.IO.DirectoryInfo)
                {//如果是文件夹

                    // The action column repeats the same targets as the name column, labelled open
                    // for folders and select for files.
                    hl = new HyperLink();
                    hl.Text = "打开";
                    hl.NavigateUrl = "FileBrowse.aspx?fpath=" + curp + filename + "&n=" + inname;
                    tc = new TableCell();

                    tc.Controls.Add(hl);
                    tr.Cells.Add(tc);
                }
                else
                {//如果是文件

                    hl = new HyperLink();
                    hl.Text = "选择";
                    hl.NavigateUrl = "FileBrowse.aspx?fsel=" + curp + filename + "&n=" + inname;

                    tc = new TableCell();
                    tc.Controls.Add(hl);
                    tr.Cells.Add(tc);

                }


                Table1.Rows.Add(tr);

            }

        }

        #endregion
    }
}
