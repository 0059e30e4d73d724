using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 模板 (e_moban): typeid 为刊物类型 (E_type); classen 为 Skins 下的目录名, 含 mobile 的为手机版
    /// </summary>
    public static class E_mobanbll
    {
        /// <summary>
        /// 模板的说明, 没有时为 ""
        /// </summary>
        public static string Classdes(string e_style)
        {
            SqlParameter[] parms = { new SqlParameter("@classen", SqlDbType.VarChar, 30) };
            parms[0].Value = e_style;
            DataRow dr = DB.ExeDataRow("select classdes from e_moban where classen=@classen", parms);
            return dr == null ? "" : dr[0].ToString();
        }
    }
}
