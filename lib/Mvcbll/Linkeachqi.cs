/*
 * Turns an issue date into its folder URL. The quoted slash in the format stays literal whatever
 * the culture's date separator is.
 */
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 刊期的网址: content/yyyy-MM/dd/
    /// </summary>
    public static class Linkeachqi
    {
        public static string eachqi(string issuedate, int mode = 0)
        {
            return Fun.Webdirectory + "content/" + Fun.Totime(issuedate).ToString("yyyy-MM'/'dd") + "/";
        }
    }
}
