/*
 * Pairs E_ping items with a separately kept total count.
 */
using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>
    /// 评论列表
    /// </summary>
    public class E_pingviewlist
    {
        public List<E_ping> E_pingItems { get; set; }
        public int E_pingTotal { get; set; }
    }
}
