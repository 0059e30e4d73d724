<%@ Page Language="C#" %>
<script runat="server">
    // 文章的图片 (编辑器和 Upcon 上传): 同 CorpUp, 缩小到不超过 800 宽, 记入 mvc_infopic, 调用 parent.parentcfm(图片, 图片 id)
    protected void Page_Load(object sender, EventArgs e)
    {
        int ishtml = Request.Form["ishtml5"] != null ? FeiShareLibrary.Fun.Toint(Request.Form["ishtml5"]) : 1;
        for (int i = 0; i < Request.Files.Count; i++)
        {
            string savedir = new Mvccom.Funs().Upfile(Request.Files[i], Page, 0);
            string img = FeiShareLibrary.Fun.Webdirectory + savedir;
            FeiShareLibrary.Map ft = new FeiShareLibrary.Map();
            int width = Math.Min(ft.Jpgwidth(img), 800);
            if (width > 0)
            {
                Mvcbll.Mvc_infopicbll.Insert(0, savedir, 0);
                ft.SmallPicWidth(Server.MapPath(img), width, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                string js = "var imgstr='" + img + "';var picid=" + Mvcbll.Mvc_infopicbll.Topid() + ";window.parent.parentcfm(imgstr,picid);";
                Response.Write(ishtml == 0 ? "<script type=\"text/javascript\">" + js + "</" + "script>" : js);
            }
        }
        Response.End();
    }
</script>
