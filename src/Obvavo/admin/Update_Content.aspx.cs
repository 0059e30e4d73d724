/*
 * After an admin login check, rewrites the content of every mvc_info row. Page_Load flushes a
 * progress message and reads all ids and contents with a 9999 timeout. It runs each content
 * through Fun.ClearHTML and writes it back through Update, one parameterised statement per row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    /// <summary>
    /// 批量更新文章内容
    /// </summary>
    public class Update_Content : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin C = new Checklogin();
            C.Admincheck();

            Response.Write("正在更新……");
            // Flush sends the progress text to the browser before the long loop starts.
            Response.Flush();
            // Session.Timeout is in minutes, so 99999 keeps this session for about 69 days.
            Session.Timeout = 99999;

            string sql = "select id,[content] from  mvc_info ";
            int timeout = 9999;

            SqlDataReader sdr = DB.DataReader(sql, null, timeout);
            string content = "";
            int id = 0;

            while (sdr.Read())
            {
                id = Fun.Toint(sdr["id"].ToString());
                content = sdr["content"].ToString();
                content = Fun.ClearHTML(content);
                Update(content, id);
            }

            sdr.Close(); sdr.Dispose();

            Response.Write("文章内容更新完成!<br>本次更新使文章段落自动空两格！");
        }

        /// <summary>
        /// 更新一篇文章的内容
        /// </summary>
        protected int Update(string content, int id)
        {
            int timeout = 9999;
            string sql = "update [mvc_info]  set  [content]=@content where id=@id ";
            SqlParameter[] parameters = {
					new SqlParameter("@content", SqlDbType.NText, 0),
					new SqlParameter("@id", SqlDbType.Int, 4)};
            parameters[0].Value = content;
            parameters[1].Value = id;

            // Page_Load ignores the value returned here.
            return DB.ExecuteNonQuery(sql, parameters, timeout);
        }
    }
}
