using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 后台菜单 (mvc_adminmenu); id 不是自动编号, 添加时用 Maxid()+1
    /// </summary>
    public class Mvc_adminmenu
    {
        /// <summary>
        /// 最大的 id
        /// </summary>
        public static int Maxid()
        {
            return DB.ExecuteScalar("select max(id) from mvc_adminmenu");
        }

        /// <summary>
        /// 按上级重写 parentpath: 根级为 0, 其他为上级的 parentpath,上级 id
        /// </summary>
        public void UpdateParentpath(int id)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@parentpath", SqlDbType.NVarChar, 255) };
            parms[0].Value = id;
            DataRow dr = DB.ExeDataRow("select p.id,p.parentpath from mvc_adminmenu a inner join mvc_adminmenu p on p.id=a.parentid where a.id=@id", parms);
            parms[1].Value = dr == null ? "0" : dr["parentpath"] + "," + dr["id"];
            DB.ExecuteNonQuery("update mvc_adminmenu set parentpath=@parentpath where id=@id", parms);
        }
    }
}
