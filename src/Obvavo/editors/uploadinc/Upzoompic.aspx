<%@ Page Language="C#" %>
<script runat="server">
    // 版面缩略图 (Editionadd, Editionedit): 缩小到不超过 ?w 宽, 存为 mobile 开头的文件 (添加失败时页面删除它), 调用 parent.parentcfmzoompic(路径)
    protected void Page_Load(object sender, EventArgs e)
    {
        int w = FeiShareLibrary.Fun.Toint(Request.QueryString["w"]);
        for (int i = 0; i < Request.Files.Count; i++)
        {
            string path = new Mvccom.Funs().Upfile(Request.Files[i], Page, 0);
            string src = Server.MapPath(FeiShareLibrary.Fun.Webdirectory + path);
            FeiShareLibrary.Map ft = new FeiShareLibrary.Map();
            int width = ft.Jpgwidth(FeiShareLibrary.Fun.Webdirectory + path);
            if (width > 0)
            {
                path = path.Insert(path.LastIndexOf('/') + 1, "mobile");
                ft.SmallPic2015(src, Server.MapPath(FeiShareLibrary.Fun.Webdirectory + path), w > 0 && w < width ? w : width, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                System.IO.File.Delete(src);
            }
            else
            {
                path = "";
            }
            Response.Write("<script type=\"text/javascript\">var imgstr='" + path + "';window.parent.parentcfmzoompic(imgstr);</" + "script>");
        }
        Response.End();
    }
</script>
