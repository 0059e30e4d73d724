/*
 * Stores one SMTP account per administrator in e_smtp. Insert refuses a second account for an
 * adminid that is already present, and both Insert and Update build their seven parameters through
 * one helper.
 */
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 管理员发送邮件的 SMTP 帐号 (e_smtp, 每个管理员一个)
    /// </summary>
    public class E_smtpbll
    {
        private static SqlParameter[] Parms(int adminid, int issystemsmtp, string smtpchen, string smtpemail, string smtpserver, string smtppass, int id)
        {
            return new SqlParameter[] { new SqlParameter("@adminid", adminid), new SqlParameter("@issystemsmtp", issystemsmtp), new SqlParameter("@smtpchen", smtpchen),
                new SqlParameter("@smtpemail", smtpemail), new SqlParameter("@smtpserver", smtpserver), new SqlParameter("@smtppass", smtppass), new SqlParameter("@id", id) };
        }

        /// <summary>
        /// 添加管理员的帐号; 已有帐号时返回 0, 成功返回 1
        /// </summary>
        public int Insert(int adminid, int issystemsmtp, string smtpchen, string smtpemail, string smtpserver, string smtppass)
        {
            // The check is by adminid, so one administrator cannot get a second row; a return of 0
            // tells the caller the insert was refused.
            if (DB.ExecuteScalar("select count(id) from e_smtp where adminid=" + adminid) > 0)
            {
                return 0;
            }
            return DB.ExecuteNonQuery("insert into e_smtp (adminid,issystemsmtp,smtpchen,smtpemail,smtpserver,smtppass) values (@adminid,@issystemsmtp,@smtpchen,@smtpemail,@smtpserver,@smtppass)",
                Parms(adminid, issystemsmtp, smtpchen, smtpemail, smtpserver, smtppass, 0));
        }

        /// <summary>
        /// 修改帐号, 返回修改的行数
        /// </summary>
        public int Update(int adminid, int issystemsmtp, string smtpchen, string smtpemail, string smtpserver, string smtppass, int id)
        {
            // There is no adminid check here; the row is matched only by id.
            return DB.ExecuteNonQuery("update e_smtp set adminid=@adminid,issystemsmtp=@issystemsmtp,smtpchen=@smtpchen,smtpemail=@smtpemail,smtpserver=@smtpserver,smtppass=@smtppass where id=@id",
                Parms(adminid, issystemsmtp, smtpchen, smtpemail, smtpserver, smtppass, id));
        }
    }
}
