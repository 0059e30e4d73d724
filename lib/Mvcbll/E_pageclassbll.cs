using System.Data;
using System.Data.SqlClient;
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

        /// <summary>
        /// 版面所属版面分类的名称, 没有时为 ""
        /// </summary>
        public static string Classn_edition(int editionid)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = editionid;
            DataRow dr = DB.ExeDataRow("select b.classname from e_eachedition as a inner join e_pageclass as b on a.pageid=b.id where a.id=@id", parms);
            return dr == null ? "" : dr[0].ToString();
        }
    }
}
