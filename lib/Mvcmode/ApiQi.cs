using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>
    /// 接口 api/qilist: 所有已发布的刊期
    /// </summary>
    public class ApiQi
    {
        public List<E_eachqi> allqis { get; set; }
    }
}
