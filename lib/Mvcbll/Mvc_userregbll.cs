using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 会员资料 (mvc_userreg)
    /// </summary>
    public class Mvc_userregbll
    {
        /// <summary>
        /// Column order is fixed. Parms treats index 16 as birthday, and callers pass values in
        /// this order.
        /// </summary>
        private const string Cols = "cityid,userid,usernick,realname,userclass,usersfz,contact,email,tel,fax,mobile,address,postcode,userqq,userweb,userlogo,birthday,sex,hangye,zhiwu,xueli";

        /// <summary>
        /// 邮箱已被注册
        /// </summary>
        public static bool IsEmail(string pemail)
        {
            SqlParameter[] parms = { new SqlParameter("@email", SqlDbType.VarChar, 50) };
            parms[0].Value = pemail;
            // Any existing row with this email counts, whichever member owns it.
            return DB.ExecuteScalar("select count(*) from mvc_userreg where email=@email", parms) > 0;
        }

        /// <summary>
        /// 会员资料和帐号: withuser 为 1 时 userid 为会员 id, 为 0 时为资料的 id; 没有时 Id 为 0
        /// </summary>
        public static Mvc_userreg Userreg(int userid, int withuser)
        {
            // withuser picks the key column. The left join still returns a profile without an
            // account, with empty account fields.
            DataRow dr = DB.ExeDataRow("select a.*,b.user_en,b.user_pwd,b.user_que,b.user_ans,b.user_type,b.jbid,b.user_state from mvc_userreg a left join mvc_user b on b.id=a.userid where " +
                (withuser == 1 ? "a.userid=" : "a.id=") + userid, null);
            if (dr == null)
            {
                // When nothing is found, Id stays 0 and User is never null, so callers test Id.
                return new Mvc_userreg { User = new Mvc_user() };
            }
            // A DBNull column gives an empty string.
            Func<string, string> s = col => dr[col].ToString();
            return new Mvc_userreg
            {
                Id = Fun.Toint(dr["id"]), Userid = Fun.Toint(dr["userid"]), Usernick = s("usernick"), Realname = s("realname"), Cityid = Fun.Toint(dr["cityid"]), Citypath = s("citypath"), Cityname = s("cityname"), Userclass = Fun.Toint(dr["userclass"]), Hits = Fun.Toint(dr["hits"]),
                Usersfz = s("usersfz"), Contact = s("contact"), Email = s("email"), Tel = s("tel"), Fax = s("fax"), Mobile = s("mobile"), Address = s("address"),
                Postcode = s("postcode"), Userqq = s("userqq"), Userweb = s("userweb"), Userlogo = s("userlogo"), Packageid = s("packageid"),
                Starttime = s("starttime"), Endtime = s("endtime"), Birthday = s("birthday") == "" ? "" : Fun.Totime(dr["birthday"]).ToString("yyyy-MM-dd"),
                Sex = Fun.Toint(dr["sex"]), Hangye = Fun.Toint(dr["hangye"]), Zhiwu = s("zhiwu"), Xueli = s("xueli"),
                User = new Mvc_user { User_en = s("user_en"), User_pwd = s("user_pwd"), User_type = Fun.Toint(dr["user_type"]), User_que = s("user_que"), User_ans = s("user_ans"), Jbid = Fun.Toint(dr["jbid"]), User_state = Fun.Toint(dr["user_state"]) }
            };
        }

        /// <summary>
        /// 用户名的会员资料和帐号, 没有时为 null
        /// </summary>
        public static Mvc_userreg mvc_userreg(string user_en)
        {
            SqlParameter[] parms = { new SqlParameter("@user_en", SqlDbType.VarChar, 50) };
            parms[0].Value = user_en;
            // An Id of 0 from Userreg means no profile was found, and that becomes null.
            Mvc_userreg reg = Userreg(DB.ExecuteScalar("select top 1 id from mvc_user where user_en=@user_en", parms), 1);
            return reg.Id == 0 ? null : reg;
        }

        /// <summary>
        /// 修改 where 条件的会员资料: cols 各列的值; 生日为空时为 NULL
        /// </summary>
        private static void Set(string where, string cols, params object[] values)
        {
            string[] names = cols.Split(',');
            SqlParameter[] parms = new SqlParameter[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Null values other than birthday become empty strings. An empty birthday is
                // stored as NULL. A null birthday value throws on ToString.
                parms[i] = new SqlParameter("@" + names[i], names[i] != "birthday" ? values[i] ?? "" : values[i].ToString() == "" ? (object)DBNull.Value : Fun.Totime(values[i]));
            }
            // names and values are paired by position, so values must be at least as long as cols.
            DB.ExecuteNonQuery("update mvc_userreg set " + string.Join(",", Array.ConvertAll(names, c => c + "=@" + c)) + " where " + where, parms);
        }

        /// <summary>
        /// 会员修改自己的资料 (资料的 id)
        /// </summary>
        public void Update_User(int id, string usernick, string realname, string contact, string email, string tel, string mobile, string address, string postcode, string birthday, int sex, int hangye, string zhiwu, string xueli)
        {
            Set("id=" + id, "usernick,realname,contact,email,tel,mobile,address,postcode,birthday,sex,hangye,zhiwu,xueli",
                usernick, realname, contact, email, tel, mobile, address, postcode, birthday, sex, hangye, zhiwu, xueli);
        }

        /// <summary>
        /// 绑定帐号: 会员 memberuserid 的资料换成两个帐号合并后的资料
        /// </summary>
        public void Updatebind(int memberuserid, string usernick, int cityid, string citypath, string realname, int userclass, string usersfz, string contact, string email, string tel, string fax, string mobile, string address, string postcode, string userqq, string userweb, string userlogo, string birthday, int sex, int hangye, string zhiwu, string xueli, string packageid, string starttime, string endtime, int hits)
        {
            // This matches by userid, the member id, not by the profile id.
            Set("userid=" + memberuserid, "usernick,cityid,citypath,realname,userclass,usersfz,contact,email,tel,fax,mobile,address,postcode,userqq,userweb,userlogo,birthday,sex,hangye,zhiwu,xueli,packageid,starttime,endtime,hits",
                usernick, cityid, citypath, realname, userclass, usersfz, contact, email, tel, fax, mobile, address, postcode, userqq, userweb, userlogo, birthday, sex, hangye, zhiwu, xueli, packageid, starttime, endtime, hits);
        }

        /// <summary>
        /// 绑定帐号: 表 tablename (e_order, e_ping) 中会员 userid 的记录改为 memberuserid 的
        /// </summary>
        public void Binduser(string tablename, int memberuserid, int userid)
        {
            // tablename goes into the SQL as is and must have a userid column.
            DB.ExecuteNonQuery("update " + tablename + " set userid=" + memberuserid + " where userid=" + userid);
        }

        /// <summary>
        /// 资料各列 (Cols 的顺序) 的参数; 生日为空时为 NULL
        /// </summary>
        private static SqlParameter[] Parms(params object[] values)
        {
            // Nulls become empty strings before they are paired with Cols.
            SqlParameter[] parms = DB.Parms(Cols, Array.ConvertAll(values, v => v ?? ""));
            // Index 16 is birthday. An empty birthday is stored as NULL instead of a parsed date.
            parms[16].Value = Convert.ToString(values[16]) == "" ? (object)DBNull.Value : Fun.Totime(values[16]);
            return parms;
        }

        /// <summary>
        /// 添加会员资料: haoid 为会员 id
        /// </summary>
        public void Insert(int cityid, int haoid, string nickname, string realname, int userclass, string usersfz, string contact, string email, string tel, string fax, string mobile, string address, string postcode, string qq, string web, string userlogo, string birthday, int sex, int industry, string post, string degree)
        {
            // addtime comes from the database server clock.
            DB.ExecuteNonQuery("insert into mvc_userreg (" + Cols + ",addtime) values (@" + Cols.Replace(",", ",@") + ",getdate())",
                Parms(cityid, haoid, nickname, realname, userclass, usersfz, contact, email, tel, fax, mobile, address, postcode, qq, web, userlogo, birthday, sex, industry, post, degree));
        }

        /// <summary>
        /// 后台修改会员资料 id
        /// </summary>
        public void Update(int cityid, int userid, int id, string usernick, string realname, int userclass, string usersfz, string contact, string email, string tel, string fax, string mobile, string address, string postcode, string userqq, string userweb, string userlogo, string birthday, int sex, int industry, string post, string degree)
        {
            // Argument order follows Cols, so userid is the second value. id only selects the row.
            DB.ExecuteNonQuery("update mvc_userreg set " + string.Join(",", Array.ConvertAll(Cols.Split(','), c => c + "=@" + c)) + " where id=" + id,
                Parms(cityid, userid, usernick, realname, userclass, usersfz, contact, email, tel, fax, mobile, address, postcode, userqq, userweb, userlogo, birthday, sex, industry, post, degree));
        }

        /// <summary>
        /// 清除会员的套餐和阅读期限
        /// </summary>
        public void UpdateDateClear(int userid)
        {
            // These columns are cleared to empty strings, not NULL.
            DB.ExecuteNonQuery("update mvc_userreg set packageid='',starttime='',endtime='' where userid=" + userid);
        }

        /// <summary>
        /// 按套餐现在的设置重算持有它的会员的阅读期限: 固定日期的用套餐的日期, 否则从会员最后一次付款的日期算起
        /// </summary>
        public void UpdateDatePackage(E_package packageinfo)
        {
            // A comma in Pfixed marks a package with fixed dates. The "" prefix turns a null into
            // an empty string.
            bool isfixed = ("" + packageinfo.Pfixed).Contains(",");
            // Only orders with status 1 or 3 count, and only each member's latest paytime.
            foreach (DataRow dr in DB.ExecuteReader("select userid,max(paytime) from e_order where packageid=" + packageinfo.Id + " and status in (1,3) group by userid", null).Rows)
            {
                DateTime day = Fun.Totime(dr[1]);
                SqlParameter[] parms = {
                    new SqlParameter("@starttime", isfixed ? packageinfo.Startdate : day.AddDays(-packageinfo.Daypre).ToString("yyyy-MM-dd")),
                    new SqlParameter("@endtime", isfixed ? packageinfo.Enddate : day.AddDays(packageinfo.Daynext).ToString("yyyy-MM-dd"))};
                // Only members still holding this package are changed. Members who paid for it
                // before but now hold another package are skipped.
                DB.ExecuteNonQuery("update mvc_userreg set starttime=@starttime,endtime=@endtime where packageid='" + packageinfo.Id + "' and userid=" + dr[0], parms);
            }
        }

        /// <summary>
        /// 删除会员 (资料和帐号)
        /// </summary>
        public void Deluserreg(int userid)
        {
            // Both rows are keyed by the member id: mvc_userreg.userid and mvc_user.id.
            DB.ExecuteNonQuery("delete from mvc_userreg where userid=" + userid);
            DB.ExecuteNonQuery("delete from mvc_user where id=" + userid);
        }
    }
}
