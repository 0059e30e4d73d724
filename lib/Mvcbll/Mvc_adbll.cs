/*
 * Manages ads in mvc_ad, each tied by typeid to a position in mvc_adtype. Insert and Update share
 * one typed parameter builder. Listing joins to the position table by English name, and each click
 * adds one to the hit count inside the database.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using System.Collections.Generic;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 广告 (mvc_ad), 广告位置在 mvc_adtype
    /// </summary>
    public class Mvc_adbll
    {
        private static SqlParameter[] Parms(string title, string adfile, string adlink, int adwidth, int adheight, string addes, int typeid, int id)
        {
            SqlParameter[] parms = {
                new SqlParameter("@adtitle", SqlDbType.NVarChar, 100),
                new SqlParameter("@adfile", SqlDbType.NVarChar, 255),
                new SqlParameter("@adlink", SqlDbType.NVarChar, 255),
                new SqlParameter("@adwidth", SqlDbType.Int),
                new SqlParameter("@adheight", SqlDbType.Int),
                new SqlParameter("@addes", SqlDbType.NVarChar, 500),
                new SqlParameter("@typeid", SqlDbType.Int),
                new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = title;
            parms[1].Value = adfile;
            parms[2].Value = adlink;
            parms[3].Value = adwidth;
            parms[4].Value = adheight;
            parms[5].Value = addes;
            parms[6].Value = typeid;
            parms[7].Value = id;
            return parms;
        }

        /// <summary>
        /// 添加广告
        /// </summary>
        public void Insert(string title, string picsmall, string link, int adwidth, int adheight, string addes, int typeid)
        {
            // addtime comes from the database clock through getdate(), not from the caller.
            DB.ExecuteNonQuery("insert into mvc_ad (typeid,adtitle,adfile,adlink,adwidth,adheight,addes,addtime) values (@typeid,@adtitle,@adfile,@adlink,@adwidth,@adheight,@addes,getdate())",
                Parms(title, picsmall, link, adwidth, adheight, addes, typeid, 0));
        }

        /// <summary>
        /// 修改广告
        /// </summary>
        public void Update(string title, string thefile, string adlink, int adwidth, int adheight, string addes, int typeid, int id)
        {
            // Leaves addtime and hits as they are.
            DB.ExecuteNonQuery("update mvc_ad set typeid=@typeid,adtitle=@adtitle,adfile=@adfile,adlink=@adlink,adwidth=@adwidth,adheight=@adheight,addes=@addes where id=@id",
                Parms(title, thefile, adlink, adwidth, adheight, addes, typeid, id));
        }

        /// <summary>
        /// 删除广告
        /// </summary>
        public void Del(int id)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = id;
            DB.ExecuteNonQuery("delete from mvc_ad where id=@id", parms);
        }

        /// <summary>
        /// 广告位 (英文名) 的广告
        /// </summary>
        public static List<Mvc_ad> adlist(string classen)
        {
            SqlParameter[] parms = { new SqlParameter("@classen", SqlDbType.NVarChar, 50) };
            parms[0].Value = classen;
            List<Mvc_ad> list = new List<Mvc_ad>();
            // Only ads whose typeid matches a position with this English name come back, ordered
            // by id; an unknown name yields an empty list.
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
            // The increment happens in one statement, so each concurrent click adds one without
            // the count being read first.
            DB.ExecuteNonQuery("update mvc_ad set hits=hits+1 where id=" + adid);
        }
    }
}
