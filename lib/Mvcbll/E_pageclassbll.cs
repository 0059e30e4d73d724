using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 版面分类 (e_pageclass)
    /// </summary>
    public class E_pageclassbll
    {
        private const string Cachename = "pageclasslist";

        /// <summary>
        /// 重新读取版面分类到缓存
        /// </summary>
        public static void Pageclasslist()
        {
            HttpRuntime.Cache.Insert(Cachename, DB.ExecuteReader("select id,classname,classen,parentid,depth,parentpath,sortid from e_pageclass order by sortid", null));
        }
    }
}
