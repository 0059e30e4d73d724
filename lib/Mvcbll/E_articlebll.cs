/*
 * Saves, edits and removes reader submissions in e_article. Insert first cuts each text value to
 * the size of its parameter. It then rejects a submission whose title and email already appear
 * together, and otherwise inserts one row. Update and Del work on a row id given by the caller.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 读者投稿 (e_article)
    /// </summary>
    public class E_articlebll
    {
        /// <summary>
        /// 保存投稿; 同一邮箱的同名稿件已有时返回 0, 成功返回 1
        /// </summary>
        public int Insert(string title, string detail, string newsfilename, string contactman, string tel, string email, int sendmail)
        {
            // The values array below fills these parameters by index, so the two must stay in the
            // same order.
            SqlParameter[] parms = {
                new SqlParameter("@title", SqlDbType.NVarChar, 255),
                new SqlParameter("@content", SqlDbType.NText),
                new SqlParameter("@fordoc", SqlDbType.NVarChar, 255),
                new SqlParameter("@contact", SqlDbType.NVarChar, 50),
                new SqlParameter("@tel", SqlDbType.NVarChar, 50),
                new SqlParameter("@email", SqlDbType.NVarChar, 100),
                new SqlParameter("@sendmail", SqlDbType.Int)};
            // The lengths passed to Fun.left match each parameter's declared size. Detail is
            // passed whole because its parameter is NText.
            object[] values = { Fun.left(title, 255), detail, Fun.left(newsfilename, 255), Fun.left(contactman, 50), Fun.left(tel, 50), Fun.left(email, 100), sendmail };
            for (int i = 0; i < values.Length; i++)
            {
                parms[i].Value = values[i];
            }
            // The duplicate check reuses the full array, though only @title and @email appear in
            // this query. A match returns 0 before anything is written.
            if (DB.ExecuteScalar("select count(*) from e_article where title=@title and email=@email", parms) > 0)
            {
                return 0;
            }
            // The insert's result is returned, so callers see 1 for a saved row and 0 for a
            // duplicate.
            return DB.ExecuteNonQuery("insert into e_article (title,content,fordoc,contact,tel,email,sendmail) values (@title,@content,@fordoc,@contact,@tel,@email,@sendmail)", parms);
        }

        /// <summary>
        /// 修改投稿
        /// </summary>
        public void Update(string title, string content, string fordoc, string contact, string tel, string email, int isread, int id)
        {
            // All editable columns, isread included, are set in one statement. Parameter types are
            // inferred from the .NET values, and no length cutting is done here, unlike Insert.
            DB.ExecuteNonQuery("update e_article set title=@title,content=@content,fordoc=@fordoc,contact=@contact,tel=@tel,email=@email,isread=@isread where id=@id", new SqlParameter[] {
                new SqlParameter("@title", title), new SqlParameter("@content", content), new SqlParameter("@fordoc", fordoc), new SqlParameter("@contact", contact),
                new SqlParameter("@tel", tel), new SqlParameter("@email", email), new SqlParameter("@isread", isread), new SqlParameter("@id", id) });
        }

        /// <summary>
        /// 删除投稿
        /// </summary>
        public void Del(int id)
        {
            DB.ExecuteNonQuery("delete from e_article where id=" + id);
        }
    }
}
