/*
 * Adds one article extracted from a PDF to e_pdfcon, tied to its PDF job, issue and page by id;
 * title and content go as typed parameters, and the ids and flag are joined into the SQL.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 从 PDF 提取出的文章 (e_pdfcon)
    /// </summary>
    public class E_pdfconbll
    {
        /// <summary>
        /// 添加一篇提取出的文章
        /// </summary>
        public void Insert(int pdfid, int qiid, int editionid, string title, string content, int flag)
        {
            SqlParameter[] parms = {
                new SqlParameter("@title", SqlDbType.NVarChar, 255),
                new SqlParameter("@content", SqlDbType.NText) };
            parms[0].Value = title;
            parms[1].Value = content;
            DB.ExecuteNonQuery("insert into e_pdfcon (pdfid,qiid,editionid,title,content,flag) values (" + pdfid + "," + qiid + "," + editionid + ",@title,@content," + flag + ")", parms);
        }
    }
}
