namespace Mvcbll
{
    /// <summary>
    /// 文章的网址: content/yyyy-MM/dd/{文章id}.html, 第 2 页起 {文章id}_{页}.html
    /// </summary>
    public static class Linknews
    {
        public static string detail(int newsid, string issuedate, int page, int mode)
        {
            return Linkeachqi.eachqi(issuedate) + newsid + (page > 1 ? "_" + page : "") + ".html";
        }
    }
}
