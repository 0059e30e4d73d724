using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 评论 (e_ping): 网站设置要求审核 (e_setting.isshen) 时, 评论审核 (isshen=1) 后才显示
    /// </summary>
    public class E_pingbll
    {
        /// <summary>
        /// 发表评论或回复 (typeid 为回复的评论 id); 重复的评论返回 0, 成功返回 1
        /// </summary>
        public int Insert(int qiid, int editionid, int newsid, int pinglevel, string author, string img, string content, string ip, string plfrom, string pagename, string newstitle, string issuedate, int parentid, int istj, int isshen, int typeid, int point)
        {
            // Parameter i takes values[i] below, so this list and the values array must stay in
            // the same order.
            SqlParameter[] parms = {
                new SqlParameter("@qiid", SqlDbType.Int),
                new SqlParameter("@editionid", SqlDbType.Int),
                new SqlParameter("@newsid", SqlDbType.Int),
                new SqlParameter("@plsign", SqlDbType.NVarChar, 50),
                new SqlParameter("@pldetail", SqlDbType.NText),
                new SqlParameter("@plip", SqlDbType.VarChar, 50),
                new SqlParameter("@plfrom", SqlDbType.NVarChar, 100),
                new SqlParameter("@pagename", SqlDbType.VarChar, 50),
                new SqlParameter("@newstitle", SqlDbType.NVarChar, 250),
                new SqlParameter("@issuedate", SqlDbType.VarChar, 30),
                new SqlParameter("@parentid", SqlDbType.Int),
                new SqlParameter("@istj", SqlDbType.Int),
                new SqlParameter("@isshen", SqlDbType.Int),
                new SqlParameter("@typeid", SqlDbType.Int),
                new SqlParameter("@point", SqlDbType.Int)};
            // The author is cut to 50 characters to fit plsign's size of 50.
            object[] values = { qiid, editionid, newsid, Fun.left(author, 50), content, ip, plfrom, pagename, newstitle, issuedate, parentid, istj, isshen, typeid, point };
            for (int i = 0; i < values.Length; i++)
            {
                parms[i].Value = values[i];
            }
            // A comment is a duplicate when it has the same period, edition, article and IP and
            // the same text. The text is compared with LIKE, with \, % and _ escaped so they match
            // literally. The backslash is escaped first; otherwise the escapes added for % and _
            // would be doubled.
            if (DB.ExecuteScalar("select count(*) from e_ping where qiid=@qiid and editionid=@editionid and newsid=@newsid and plip=@plip and pldetail like replace(replace(replace(@pldetail,'\\','\\\\'),'%','\\%'),'_','\\_') escape '\\'", parms) > 0)
            {
                return 0;
            }
            // The caller's isshen is stored only when setting row 1 has isshen=1. Otherwise, or
            // when that row is missing (NULL), 1 is stored and the comment shows at once. The
            // return value is the number of rows affected.
            return DB.ExecuteNonQuery("insert into e_ping (qiid,editionid,newsid,plsign,pldetail,plip,plfrom,pagename,newstitle,issuedate,parentid,istj,isshen,typeid,point) values (@qiid,@editionid,@newsid,@plsign,@pldetail,@plip,@plfrom,@pagename,@newstitle,@issuedate,@parentid,@istj,case when (select isshen from e_setting where id=1)=1 then @isshen else 1 end,@typeid,@point)", parms);
        }

        private static string Where(int qiid, int editionid, int newsid, int userid)
        {
            // Only reviewed comments are ever selected. Any filter whose value is 0 or less is
            // left out.
            return "isshen=1" + (qiid > 0 ? " and qiid=" + qiid : "") + (editionid > 0 ? " and editionid=" + editionid : "") + (newsid > 0 ? " and newsid=" + newsid : "") + (userid > 0 ? " and userid=" + userid : "");
        }

        private static List<E_ping> List(DataTable dt)
        {
            List<E_ping> list = new List<E_ping>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(new E_ping { Id = Fun.Toint(dr["id"]), Plsign = dr["plsign"].ToString(), Pldetail = dr["pldetail"].ToString(), Plgood = Fun.Toint(dr["plgood"]), Point = Fun.Toint(dr["point"]), Typeid = Fun.Toint(dr["typeid"]), Addtime = Fun.Totime(dr["addtime"]), Isshen = E_settingbll.Int(dr["isshen"]) == 1 });
            }
            return list;
        }

        /// <summary>
        /// 显示的评论分页列表 (每页 20 条, 页码参数 pg); xmlpath 为列表页网址
        /// </summary>
        public List<E_ping> pinglistmorepage(string xmlpath, int qiid, int editionid, int newsid, int pinglevel, int userid, int pageindex, ref int totalR, ref string pagemsg)
        {
            string where = Where(qiid, editionid, newsid, userid);
            pageindex = pageindex > 0 ? pageindex : Math.Max(1, Fun.Toint(System.Web.HttpContext.Current.Request["pg"]));
            totalR = DB.ExecuteScalar("select count(*) from e_ping where " + where);
            DataTable dt = new DataTable();
            using (SqlDataReader dr = DB.bigpagedr("e_ping", "*", "id", 20, pageindex, 1, where))
            {
                dt.Load(dr);
            }
            // There are 20 per page, and the page count rounds up (41 rows gives 3 pages). The
            // extra query string carries the filters to the other pages.
            pagemsg = new Mvccom.Showpage().morepages(xmlpath, (totalR + 19) / 20, totalR, pageindex, 20, "&amp;qi=" + qiid + "&amp;pi=" + editionid + "&amp;ns=" + newsid);
            return List(dt);
        }

        /// <summary>
        /// 显示的评论, 第 xStart+1 到第 xEnd 条
        /// </summary>
        public List<E_ping> pagepinglist(int qiid, int editionid, int newsid, int pinglevel, int xEnd, int xStart, int userid)
        {
            List<E_ping> list = List(DB.ExecuteReader("select top " + xEnd + " * from e_ping where " + Where(qiid, editionid, newsid, userid) + " order by id desc"));
            // This reads the newest xEnd rows and skips the first xStart. For example, xStart 10
            // and xEnd 20 gives items 11 to 20. Fewer than xStart rows gives an empty list, not an
            // out-of-range error.
            return list.GetRange(Math.Min(xStart, list.Count), Math.Max(0, list.Count - xStart));
        }

        /// <summary>
        /// 显示的评论数
        /// </summary>
        public int pingtotals(int qiid, int editionid, int newsid)
        {
            return DB.ExecuteScalar("select count(*) from e_ping where " + Where(qiid, editionid, newsid, 0));
        }

        /// <summary>
        /// 评论的赞加 1
        /// </summary>
        public void Updateplgood(int pingid)
        {
            DB.ExecuteNonQuery("update e_ping set plgood=plgood+1 where id=" + pingid);
        }

        /// <summary>
        /// 评论 pingid 的前 topnum 条回复; isshen 为 1 时含未审核的 (后台), 否则只有审核过的
        /// </summary>
        public List<E_ping> pagereplylist(int topnum, int pingid, int isshen)
        {
            // Replies come oldest first.
            return List(DB.ExecuteReader("select top " + topnum + " * from e_ping where parentid=" + pingid + (isshen == 1 ? "" : " and isshen=1") + " order by id"));
        }

        /// <summary>
        /// 删除评论和它的回复, 成功返回 1
        /// </summary>
        public int Delping(int getid)
        {
            // Only direct replies (parentid = getid) are deleted along with the comment.
            return DB.ExecuteNonQuery("delete from e_ping where id=" + getid + " or parentid=" + getid) > 0 ? 1 : 0;
        }
    }
}
