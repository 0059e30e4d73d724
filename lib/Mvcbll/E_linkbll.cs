using System.Collections.Generic;
using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 友情链接 (e_link)
    /// </summary>
    public class E_linkbll
    {
        /// <summary>
        /// 前 topnum 个链接; linktype, linkpage 为 0 时不限
        /// </summary>
        public List<E_link> linklist(int topnum, int linktype, int linkpage)
        {
            string sql = "select top " + topnum + " * from e_link where (linktype=" + linktype + " or " + linktype + "=0) and (linkpage=" + linkpage + " or " + linkpage + "=0) order by id";
            List<E_link> list = new List<E_link>();
            foreach (DataRow dr in DB.ExecuteReader(sql).Rows)
            {
                list.Add(new E_link { Id = Fun.Toint(dr["id"]), Linkname = dr["linkname"].ToString(), Linkurl = dr["linkurl"].ToString() });
            }
            return list;
        }

        /// <summary>
        /// 点击数加 1
        /// </summary>
        public static void Updatehits(int linkid)
        {
            DB.ExecuteNonQuery("update e_link set hits=hits+1 where id=" + linkid);
        }
    }
}
