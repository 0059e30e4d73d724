using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 本地区域 (mvc_city): parentpath 为 0 与各级上级的 areaid, 逗号分隔
    /// </summary>
    public class Mvc_city
    {
        /// <summary>
        /// 按上级重写 parentpath
        /// </summary>
        public void UpdateParentpath(int areaid)
        {
            // Both statements share this array. The select ignores @parentpath, which is filled in
            // only after the parent row is read.
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@parentpath", SqlDbType.NVarChar, 255) };
            parms[0].Value = areaid;
            DataRow dr = DB.ExeDataRow("select p.areaid,p.parentpath from mvc_city a inner join mvc_city p on p.areaid=a.parentid where a.areaid=@id", parms);
            // A top-level area gets "0". Otherwise the path is the parent's path plus the parent's
            // id, so parent path "0,3" with id 7 gives "0,3,7".
            parms[1].Value = dr == null ? "0" : dr["parentpath"] + "," + dr["areaid"];
            DB.ExecuteNonQuery("update mvc_city set parentpath=@parentpath where areaid=@id", parms);
        }
    }
}
