using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 新闻分类 (e_class)
    /// </summary>
    public class E_classbll
    {
        private const string Cachename = "classlist";

        /// <summary>
        /// 重新读取新闻分类到缓存
        /// </summary>
        public static void Classlist()
        {
            HttpRuntime.Cache.Insert(Cachename, DB.ExecuteReader("select id,classname,classen,parentid,depth,parentpath,sortid from e_class order by sortid", null));
        }
    }
}
