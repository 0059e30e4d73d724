using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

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
            DB.ExecuteNonQuery("insert into mvc_ad (typeid,adtitle,adfile,adlink,adwidth,adheight,addes,addtime) values (@typeid,@adtitle,@adfile,@adlink,@adwidth,@adheight,@addes,getdate())",
                Parms(title, picsmall, link, adwidth, adheight, addes, typeid, 0));
        }

        /// <summary>
        /// 修改广告
        /// </summary>
        public void Update(string title, string thefile, string adlink, int adwidth, int adheight, string addes, int typeid, int id)
        {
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
    }
}
