/*
 * Builds a news category list URL: for classen news and id 12, the result is the site directory
 * followed by catalog/news/12.
 */
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 新闻分类列表的网址: catalog/{英文名}/{分类id}
    /// </summary>
    public static class Linkclass
    {
        public static string list(string classen, int newsclassid)
        {
            return Fun.Webdirectory + "catalog/" + classen + "/" + newsclassid;
        }
    }
}
