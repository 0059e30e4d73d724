using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 广告 (mvc_ad, 广告位 mvc_adtype)
    /// </summary>
    public class Mvc_adbll
    {
        /// <summary>
        /// 广告位 (英文名) 的广告
        /// </summary>
        public static List<Mvc_ad> adlist(string classen)
        {
            SqlParameter[] parms = { new SqlParameter("@classen", SqlDbType.NVarChar, 50) };
            parms[0].Value = classen;
            List<Mvc_ad> list = new List<Mvc_ad>();
            foreach (DataRow dr in DB.ExecuteReader("select a.* from mvc_ad as a inner join mvc_adtype as b on a.typeid=b.id where b.classen=@classen order by a.id", parms).Rows)
            {
                list.Add(new Mvc_ad { Id = Fun.Toint(dr["id"]), Adtitle = dr["adtitle"].ToString(), Adfile = dr["adfile"].ToString(), Adlink = dr["adlink"].ToString(), Adwidth = Fun.Toint(dr["adwidth"]), Adheight = Fun.Toint(dr["adheight"]) });
            }
            return list;
        }

        /// <summary>
        /// 点击数加 1
        /// </summary>
        public static void Updatehits(int adid)
        {
            DB.ExecuteNonQuery("update mvc_ad set hits=hits+1 where id=" + adid);
        }
    }
}
