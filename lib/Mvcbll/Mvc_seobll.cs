/*
 * Keeps every mvc_seo row as a list of Mvc_seo in HttpRuntime.Cache under one key. Pageseo reloads
 * the whole list and replaces the cached entry. Homeseo loads the list on first use when the entry
 * is absent, then picks the classid 1 row.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 页面标题, 关键字, 描述 (mvc_seo), 缓存在 HttpRuntime.Cache
    /// </summary>
    public static class Mvc_seobll
    {
        private const string Cachename = "pageseo";

        /// <summary>
        /// 重新读取所有页面的 SEO 设置到缓存
        /// </summary>
        public static void Pageseo()
        {
            List<Mvc_seo> list = new List<Mvc_seo>();
            foreach (DataRow dr in DB.ExecuteReader("select id,classid,title,keywords,description from mvc_seo", null).Rows)
            {
                list.Add(new Mvc_seo
                {
                    Id = Fun.Toint(dr["id"]),
                    Classid = Fun.Toint(dr["classid"]),
                    Title = dr["title"].ToString(),
                    Keywords = dr["keywords"].ToString(),
                    Description = dr["description"].ToString()
                });
            }
            // Insert overwrites any entry under the same key, so calling Pageseo after an edit
            // refreshes the settings for all pages at once.
            HttpRuntime.Cache.Insert(Cachename, list);
        }

        /// <summary>
        /// 首页 (classid 1) 的 SEO 设置, 没有时为空
        /// </summary>
        public static Mvc_seo Homeseo()
        {
            if (HttpRuntime.Cache[Cachename] == null)
            {
                Pageseo();
            }
            Mvc_seo home = ((List<Mvc_seo>)HttpRuntime.Cache[Cachename]).Find(s => s.Classid == 1);
            // With no classid 1 row the result has empty strings rather than null fields, so pages
            // can print them directly.
            return home ?? new Mvc_seo { Title = "", Keywords = "", Description = "" };
        }
    }
}
