using System.Collections.Generic;
using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 期目录 (e_qiclass)
    /// </summary>
    public class E_qiclassbll
    {
        /// <summary>
        /// 一期中上级为 parentid 的前 topnum 个目录 (0 为全部)
        /// </summary>
        public List<E_qiclass> e_qiclass_list(int qiid, int parentid, int depth, int topnum)
        {
            List<E_qiclass> list = new List<E_qiclass>();
            foreach (DataRow dr in DB.ExecuteReader("select " + (topnum > 0 ? "top " + topnum : "") + " id,classname from e_qiclass where qiid=" + qiid + " and parentid=" + parentid + " order by sortid,id").Rows)
            {
                list.Add(new E_qiclass { Id = Fun.Toint(dr["id"]), Classname = dr["classname"].ToString() });
            }
            return list;
        }
    }
}
