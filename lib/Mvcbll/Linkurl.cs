/*
 * Builds a single-page column URL from the site directory, about/, the English name and .html.
 */
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 单页栏目的网址
    /// </summary>
    public static class Linkurl
    {
        public static string about_link(string classen)
        {
            return Fun.Webdirectory + "about/" + classen + ".html";
        }
    }
}
