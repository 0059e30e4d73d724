using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 订阅邮件 (e_body): 管理员写的邮件, issend 已群发, istxt 以附件文本为内容, emailnum 群发到的读者编号
    /// </summary>
    public class E_bodybll
    {
        /// <summary>
        /// Arguments are positional and must follow this order. bodystr is sent explicitly as
        /// NText; the other parameters take their type from the value.
        /// </summary>
        private static SqlParameter[] Parms(int adminid, string fromemail, string fromchen, string toemail, string passwd, string title, string bodystr, string addfile, string bodycode, int htmltype, int issend, int istxt, int id)
        {
            return new SqlParameter[] { new SqlParameter("@adminid", adminid), new SqlParameter("@fromemail", fromemail), new SqlParameter("@fromchen", fromchen),
                new SqlParameter("@toemail", toemail), new SqlParameter("@passwd", passwd), new SqlParameter("@title", title), new SqlParameter("@bodystr", SqlDbType.NText) { Value = bodystr },
                new SqlParameter("@addfile", addfile), new SqlParameter("@bodycode", bodycode), new SqlParameter("@htmltype", htmltype), new SqlParameter("@issend", issend),
                new SqlParameter("@istxt", istxt), new SqlParameter("@id", id) };
        }

        /// <summary>
        /// 保存邮件; issend 为 1 时已 (保存并) 发送, istxt 为 1 时以附件文本为内容
        /// </summary>
        public void Insert(int adminid, string fromemail, string fromchen, string toemail, string passwd, string titlestr, string bodystr, string txtname, string fromcode, int emailformat, int issend, int istxt)
        {
            // @id is 0 here and the insert never reads it.
            DB.ExecuteNonQuery("insert into e_body (adminid,fromemail,fromchen,toemail,passwd,title,bodystr,addfile,bodycode,htmltype,issend,istxt) values (@adminid,@fromemail,@fromchen,@toemail,@passwd,@title,@bodystr,@addfile,@bodycode,@htmltype,@issend,@istxt)",
                Parms(adminid, fromemail, fromchen, toemail, passwd, titlestr, bodystr, txtname, fromcode, emailformat, issend, istxt, 0));
        }

        /// <summary>
        /// 修改邮件
        /// </summary>
        public void Update(int adminid, string fromemail, string fromchen, string toemail, string frompass, string title, string bodystr, string addfile, string bodycode, int htmltype, int issend, int istxt, int id)
        {
            // frompass is stored in the passwd column.
            DB.ExecuteNonQuery("update e_body set adminid=@adminid,fromemail=@fromemail,fromchen=@fromchen,toemail=@toemail,passwd=@passwd,title=@title,bodystr=@bodystr,addfile=@addfile,bodycode=@bodycode,htmltype=@htmltype,issend=@issend,istxt=@istxt where id=@id",
                Parms(adminid, fromemail, fromchen, toemail, frompass, title, bodystr, addfile, bodycode, htmltype, issend, istxt, id));
        }

        /// <summary>
        /// 删除邮件
        /// </summary>
        public void Del(int id)
        {
            DB.ExecuteNonQuery("delete from e_body where id=" + id);
        }

        /// <summary>
        /// 一封邮件
        /// </summary>
        public E_body Bodysingle(int bodyid)
        {
            // bodyid must name an existing row, because dr is used without a null check.
            DataRow dr = DB.ExeDataRow("select fromemail,fromchen,title,bodystr,addfile,bodycode,htmltype,istxt,emailnum from e_body where id=" + bodyid, null);
            return new E_body { Fromemail = dr["fromemail"].ToString(), Fromchen = dr["fromchen"].ToString(), Title = dr["title"].ToString(), Bodystr = dr["bodystr"].ToString(),
                Addfile = dr["addfile"].ToString(), Bodycode = dr["bodycode"].ToString(), Htmltype = Fun.Toint(dr["htmltype"]), Istxt = Convert.ToBoolean(dr["istxt"]), Emailnum = Fun.Toint(dr["emailnum"]) };
        }

        /// <summary>
        /// 记下群发到的读者编号
        /// </summary>
        public void Updatenums(int bodyid, int userid)
        {
            // This overwrites the previous value, so emailnum holds only the latest reader number.
            DB.ExecuteNonQuery("update e_body set emailnum=" + userid + " where id=" + bodyid);
        }

        /// <summary>
        /// 群发完成
        /// </summary>
        public void Updatesuc(int bodyid)
        {
            // Sets issend only; emailnum is left as it was.
            DB.ExecuteNonQuery("update e_body set issend=1 where id=" + bodyid);
        }
    }
}
