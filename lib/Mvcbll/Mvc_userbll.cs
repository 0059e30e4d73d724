/*
 * Reads and writes mvc_user accounts. Text fields go in as SqlParameters built from the value, so
 * their SQL types follow the .NET strings. Int fields such as type, state, jbid and the row id are
 * written into the SQL text. Topid is read after Insert to learn the new account id, and Update,
 * UpdatePass and Updatebind each change one row by id.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 会员帐号 (mvc_user)
    /// </summary>
    public class Mvc_userbll
    {
        /// <summary>
        /// 用户名已被使用
        /// </summary>
        public static bool IsUsername(string pusername)
        {
            SqlParameter[] parms = { new SqlParameter("@user_en", SqlDbType.VarChar, 50) };
            parms[0].Value = pusername;
            // Any row with the same user_en counts as taken, whatever its state or type.
            return DB.ExecuteScalar("select count(*) from mvc_user where user_en=@user_en", parms) > 0;
        }

        /// <summary>
        /// 添加会员帐号: issys 为 user_type, ischeck 为 user_state (1 为已审核), pwd 为 MD5
        /// </summary>
        public void Insert(string username, string pwd, string pwdque, string pwdans, int issys, int ischeck, int jbid, string loginip)
        {
            SqlParameter[] parms = {
                new SqlParameter("@user_en", username), new SqlParameter("@user_pwd", pwd), new SqlParameter("@user_que", pwdque),
                new SqlParameter("@user_ans", pwdans), new SqlParameter("@lastip", loginip)};
            // The three ints are written into the statement text, lastip comes from loginip, and
            // addtime is set by the database clock through getdate().
            DB.ExecuteNonQuery("insert into mvc_user (user_en,user_pwd,user_que,user_ans,user_type,user_state,jbid,lastip,addtime) values (@user_en,@user_pwd,@user_que,@user_ans," +
                issys + "," + ischeck + "," + jbid + ",@lastip,getdate())", parms);
        }

        /// <summary>
        /// 最大的会员 id
        /// </summary>
        public int Topid()
        {
            // Returns the largest id, which is the new account only when read straight after
            // Insert with no other insert in between.
            return DB.ExecuteScalar("select max(id) from mvc_user");
        }

        /// <summary>
        /// 修改会员帐号; password_txt 为空时不改密码
        /// </summary>
        public void Update(int userid, string user_en, string password_txt, string user_que, string user_ans, int user_level, int user_state, int jbid)
        {
            SqlParameter[] parms = {
                new SqlParameter("@user_en", user_en), new SqlParameter("@user_pwd", password_txt),
                new SqlParameter("@user_que", user_que), new SqlParameter("@user_ans", user_ans)};
            // With an empty password_txt the user_pwd assignment is left out of the SET list, so
            // the stored password stays as it is. @user_pwd is still in the array but is not
            // referenced in that case.
            DB.ExecuteNonQuery("update mvc_user set user_en=@user_en," + (password_txt == "" ? "" : "user_pwd=@user_pwd,") + "user_que=@user_que,user_ans=@user_ans,user_type=" +
                user_level + ",user_state=" + user_state + ",jbid=" + jbid + " where id=" + userid, parms);
        }

        /// <summary>
        /// 会员帐号, 没有时各项为空
        /// </summary>
        public static Mvc_user Getuser(int userid)
        {
            DataRow dr = DB.ExeDataRow("select user_en,user_pwd from mvc_user where id=" + userid, null);
            // Only user_en and user_pwd are filled in; a missing id gives a new Mvc_user with
            // nothing set.
            return dr == null ? new Mvc_user() : new Mvc_user { User_en = dr[0].ToString(), User_pwd = dr[1].ToString() };
        }

        /// <summary>
        /// 修改密码 (MD5)
        /// </summary>
        public void UpdatePass(int userid, string userpass)
        {
            DB.ExecuteNonQuery("update mvc_user set user_pwd=@user_pwd where id=" + userid, new SqlParameter[] { new SqlParameter("@user_pwd", userpass) });
        }

        /// <summary>
        /// 绑定帐号: 会员 memberuserid 改用另一帐号的用户名和密码
        /// </summary>
        public void Updatebind(int memberuserid, string user_en, string user_pwd1, string user_que, string user_ans, int user_type, int jbid)
        {
            // A null question or answer is replaced by "", so each of the four parameters carries
            // a value.
            SqlParameter[] parms = {
                new SqlParameter("@user_en", user_en), new SqlParameter("@user_pwd", user_pwd1),
                new SqlParameter("@user_que", user_que ?? ""), new SqlParameter("@user_ans", user_ans ?? "")};
            DB.ExecuteNonQuery("update mvc_user set user_en=@user_en,user_pwd=@user_pwd,user_que=@user_que,user_ans=@user_ans,user_type=" + user_type + ",jbid=" + jbid + " where id=" + memberuserid, parms);
        }
    }
}
