/*
 * Maintains newsletter subscribers in e_reader. Insert checks for a duplicate email before adding,
 * Update and Del edit or remove one row, and two bulk updates set issend or clear isdui on every
 * row after a mass send. Insert and Update pass their values as parameters; Del and the bulk
 * updates build their SQL directly.
 */
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 订阅读者 (e_reader): isding 订阅中, isvalid 有效, isdui 待发送 (新订阅), issend 已发送
    /// </summary>
    public class E_readerbll
    {
        /// <summary>
        /// 添加订阅; 邮箱已订阅时返回 0, 成功返回 1
        /// </summary>
        public int Insert(string chenname, string email, int issend, int isvalid, int isdui, int isupdateemail)
        {
            // One parameter array serves both the email count and the insert, so both statements
            // see the same email.
            SqlParameter[] parms = { new SqlParameter("@chenname", chenname), new SqlParameter("@email", email), new SqlParameter("@issend", issend),
                new SqlParameter("@isvalid", isvalid), new SqlParameter("@isdui", isdui), new SqlParameter("@isupdateemail", isupdateemail) };
            // An existing row with the same email returns 0 without inserting; how emails match
            // follows the column's collation.
            if (DB.ExecuteScalar("select count(id) from e_reader where [email]=@email", parms) > 0)
            {
                return 0;
            }
            return DB.ExecuteNonQuery("insert into e_reader (chenname,[email],issend,isvalid,isdui,isupdateemail) values (@chenname,@email,@issend,@isvalid,@isdui,@isupdateemail)", parms);
        }

        /// <summary>
        /// 修改订阅
        /// </summary>
        public void Update(string chenname, string email, int issend, int isvalid, int isding, int isdui, int id)
        {
            DB.ExecuteNonQuery("update e_reader set chenname=@chenname,[email]=@email,issend=@issend,isvalid=@isvalid,isding=@isding,isdui=@isdui where id=@id", new SqlParameter[] {
                new SqlParameter("@chenname", chenname), new SqlParameter("@email", email), new SqlParameter("@issend", issend), new SqlParameter("@isvalid", isvalid),
                new SqlParameter("@isding", isding), new SqlParameter("@isdui", isdui), new SqlParameter("@id", id) });
        }

        /// <summary>
        /// 删除订阅
        /// </summary>
        public void Del(int id)
        {
            DB.ExecuteNonQuery("delete from e_reader where id=" + id);
        }

        /// <summary>
        /// 群发完后设置所有读者的已发送标记
        /// </summary>
        public void Updatetosend(int issend)
        {
            // There is no where clause, so every reader gets the same issend value, not only those
            // who were sent mail.
            DB.ExecuteNonQuery("update e_reader set issend=" + issend);
        }

        /// <summary>
        /// 群发给待发送读者后, 所有读者不再待发送
        /// </summary>
        public void Updatenodui()
        {
            DB.ExecuteNonQuery("update e_reader set isdui=0");
        }
    }
}
