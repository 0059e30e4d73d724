using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>
    /// 接口 api/pagelist: 一期和它的版面 (带文章)
    /// </summary>
    public class ApiPage
    {
        public E_eachqi Eachqi { get; set; }
        public List<E_eachedition> editions { get; set; }
    }
}
