/*
 * Writes the rows of e_pdf, one PDF job per id: deleting a job, rewriting all of its fields,
 * storing the extracted text and text file path, and setting the extracted flag on its own. Text
 * fields go through typed SqlParameters, while the integer ids and flags are joined into the SQL
 * text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// PDF 任务 (e_pdf): 提取 PDF 的文字和图片
    /// </summary>
    public class E_pdfbll
    {
        /// <summary>
        /// 删除 PDF 任务, 成功为 1
        /// </summary>
        public int Del(int id)
        {
            return DB.ExecuteNonQuery("delete from e_pdf where id=" + id);
        }

        /// <summary>
        /// 修改 PDF 任务; addtime 为空时为现在
        /// </summary>
        public void Update(int qiid, int editionid, string pname, string pcontent, string pdfpath, string addtime, int isextract, int id)
        {
            SqlParameter[] parms = {
                new SqlParameter("@pname", SqlDbType.NVarChar, 200),
                new SqlParameter("@pcontent", SqlDbType.NText),
                new SqlParameter("@pdfpath", SqlDbType.NVarChar, 255),
                new SqlParameter("@addtime", SqlDbType.DateTime) };
            parms[0].Value = pname;
            parms[1].Value = pcontent;
            parms[2].Value = pdfpath;
            // An empty addtime stamps the row with the current server time; any other string must
            // parse with Convert.ToDateTime under the current culture, or the call throws before
            // the update runs.
            parms[3].Value = addtime == "" ? DateTime.Now : Convert.ToDateTime(addtime);
            DB.ExecuteNonQuery("update e_pdf set qiid=" + qiid + ",editionid=" + editionid + ",pname=@pname,pcontent=@pcontent,pdfpath=@pdfpath,addtime=@addtime,isextract=" + isextract + " where id=" + id, parms);
        }

        /// <summary>
        /// 保存提取出的文字 (pcontent) 和文本文件路径 (textpath)
        /// </summary>
        public void UpdateText(string pdfcon, string filecon, int pdfid)
        {
            SqlParameter[] parms = {
                new SqlParameter("@pcontent", SqlDbType.NText),
                new SqlParameter("@textpath", SqlDbType.NVarChar, 255) };
            parms[0].Value = pdfcon;
            parms[1].Value = filecon;
            DB.ExecuteNonQuery("update e_pdf set pcontent=@pcontent,textpath=@textpath where id=" + pdfid, parms);
        }

        /// <summary>
        /// 设置是否已提取
        /// </summary>
        public void UpdateIsextract(int isextract, int pdfid)
        {
            // Touches only isextract, so the text written by UpdateText and the other fields stay
            // as they are.
            DB.ExecuteNonQuery("update e_pdf set isextract=" + isextract + " where id=" + pdfid);
        }
    }
}
