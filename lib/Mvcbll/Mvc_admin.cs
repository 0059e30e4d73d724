/*
 * Adds and edits administrators in mvc_admin through one typed parameter builder. Insert stamps
 * inputdate, editdate and lasttime with the database clock. Both updates refresh editdate, and
 * Update_nopass leaves adminpass untouched.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 管理员 (mvc_admin); 密码为登录表单提交的 32 位 MD5 再 MD5
    /// </summary>
    public class Mvc_admin
    {
        /// <summary>
        /// 添加管理员
        /// </summary>
        public void Insert(string adminuser, string adminname, string adminpass, int jbid)
        {
            DB.ExecuteNonQuery("insert into mvc_admin (adminuser,adminname,adminpass,jbid,inputdate,editdate,lasttime) values (@adminuser,@adminname,@adminpass,@jbid,getdate(),getdate(),getdate())", Parms(adminuser, adminname, adminpass, jbid, 0));
        }

        /// <summary>
        /// 修改管理员, 包括密码
        /// </summary>
        public void Update(string adminuser, string adminname, string adminpass, int jbid, int id)
        {
            DB.ExecuteNonQuery("update mvc_admin set adminuser=@adminuser,adminname=@adminname,adminpass=@adminpass,jbid=@jbid,editdate=getdate() where id=@id", Parms(adminuser, adminname, adminpass, jbid, id));
        }

        /// <summary>
        /// 修改管理员, 密码不变
        /// </summary>
        public void Update_nopass(string adminuser, string adminname, int jbid, int id)
        {
            // The empty password only fills the builder's argument; this SQL never uses
            // @adminpass.
            DB.ExecuteNonQuery("update mvc_admin set adminuser=@adminuser,adminname=@adminname,jbid=@jbid,editdate=getdate() where id=@id", Parms(adminuser, adminname, "", jbid, id));
        }

        private static SqlParameter[] Parms(string adminuser, string adminname, string adminpass, int jbid, int id)
        {
            // adminuser and adminpass are VarChar, so they are sent as non-Unicode text. A
            // 32-character MD5 string fits within the size of 50.
            SqlParameter[] parms = {
                new SqlParameter("@adminuser", SqlDbType.VarChar, 80),
                new SqlParameter("@adminname", SqlDbType.NVarChar, 50),
                new SqlParameter("@adminpass", SqlDbType.VarChar, 50),
                new SqlParameter("@jbid", SqlDbType.Int),
                new SqlParameter("@id", SqlDbType.Int)};
            parms[0].Value = adminuser;
            parms[1].Value = adminname;
            parms[2].Value = adminpass;
            parms[3].Value = jbid;
            parms[4].Value = id;
            return parms;
        }
    }
}
