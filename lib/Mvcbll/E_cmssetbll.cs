using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 跨域 CMS 推送设置 (e_cmsset)
    /// </summary>
    public class E_cmssetbll
    {
        /// <summary>
        /// 推送设置, 没有设置时为 null
        /// </summary>
        public E_cmsset Cmsset
        {
            get
            {
                DataRow dr = DB.ExeDataRow("select top 1 cataurl from e_cmsset order by id", null);
                return dr == null ? null : new E_cmsset { Cataurl = dr[0].ToString() };
            }
        }
    }
}
