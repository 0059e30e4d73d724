/*
 * Builds a page URL from the issue folder given by Linkeachqi.eachqi; pageen 3_A gives that folder
 * followed by node_3_A.html.
 */
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 版面的网址: content/yyyy-MM/dd/node_{版面id}_{版面名称}.html
    /// </summary>
    public static class Linkeachedition
    {
        public static string eachedition_d(string issuedate, string pageen, int mode)
        {
            return Linkeachqi.eachqi(issuedate) + "node_" + pageen + ".html";
        }
    }
}
