using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 每期的文章 (e_news, 内容在 mvc_info)
    /// </summary>
    public class E_newsbll
    {
        /// <summary>
        /// 文章的标题, 没有时为 ""
        /// </summary>
        public static string Newstitle(int newsid)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = newsid;
            // This is an inner join, so an e_news row whose infoid has no mvc_info row also gives
            // "".
            DataRow dr = DB.ExeDataRow("select b.title from e_news as a inner join mvc_info as b on a.infoid=b.id where a.id=@id", parms);
            return dr == null ? "" : dr[0].ToString();
        }

        /// <summary>
        /// The aliases keep b.id (the content id) as "id" and rename e_news.id to newsid and
        /// issuedate to qidate. Model reads these names, so changing an alias breaks Model.
        /// </summary>
        private const string Fields = "b.*,a.id as newsid,a.qiid,a.editionids,a.issuedate as qidate";
        private const string Tables = "e_news as a inner join mvc_info as b on a.infoid=b.id";

        private static E_news Model(DataRow dr)
        {
            E_news m = new E_news { Id = Fun.Toint(dr["newsid"]), Infoid = Fun.Toint(dr["id"]), Qiid = Fun.Toint(dr["qiid"]), Editionids = dr["editionids"].ToString(), Issuedate = Fun.Totime(dr["qidate"]) };
            m.Jiantitle = dr["jiantitle"].ToString();
            m.Title = dr["title"].ToString();
            m.SubTitle = dr["subtitle"].ToString();
            m.Content = dr["content"].ToString();
            m.Author = dr["author"].ToString();
            m.Reporter = dr["reporter"].ToString();
            m.Editer = dr["editer"].ToString();
            m.Auditor = dr["auditor"].ToString();
            m.Keywords = dr["keywords"].ToString();
            m.Hits = Fun.Toint(dr["hits"]);
            m.Goods = Fun.Toint(dr["goods"]);
            m.Edittime = Fun.Totime(dr["edittime"]);
            string tvurl = dr["tvurl"].ToString();
            // Values of 3 characters or fewer are kept as they are. Longer ones get
            // Fun.Webdirectory in front; for example "a.mp4" (5 characters) is prefixed.
            m.Tvurl = tvurl.Length > 3 ? Fun.Webdirectory + tvurl : tvurl;
            // The column may come back as bit or int; Int maps true to 1.
            m.Isrefer = E_settingbll.Int(dr["isrefer"]) == 1;
            m.Referurl = dr["referurl"].ToString();
            m.Prelink = dr["prelink"].ToString();
            m.Nextlink = dr["nextlink"].ToString();
            m.Pretitle = dr["pretitle"].ToString();
            m.Nexttitle = dr["nexttitle"].ToString();
            return m;
        }

        /// <summary>
        /// 显示的文章 (where 为其他条件, 参数 @id)
        /// </summary>
        private static List<E_news> List(string where, int id, int topnum = 0)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = id;
            List<E_news> list = new List<E_news>();
            // The where text is appended after "b.isshow=1 and", so it must start with a condition
            // and may end with an order by. Only @id is bound. A topnum of 0 or less means no top.
            foreach (DataRow dr in DB.ExecuteReader("select " + (topnum > 0 ? "top " + topnum + " " : "") + Fields + " from " + Tables + " where b.isshow=1 and " + where, parms).Rows)
            {
                list.Add(Model(dr));
            }
            return list;
        }

        /// <summary>
        /// 推送到 CMS 的文章 (不论是否显示), 没有时为 null
        /// </summary>
        public static E_news GetNewsIntimes(int Newsid)
        {
            // There is no isshow filter here, unlike List, so hidden articles are returned too.
            DataRow dr = DB.ExeDataRow("select " + Fields + " from " + Tables + " where a.id=" + Newsid, null);
            if (dr == null)
            {
                return null;
            }
            E_news m = Model(dr);
            m.Froms = dr["froms"].ToString();
            m.Fromsurl = dr["fromsurl"].ToString();
            m.Picsmall = dr["picsmall"].ToString();
            m.Doccode = dr["doccode"].ToString();
            return m;
        }

        /// <summary>
        /// 文章在文档接口 (GZ) 中的文档编码, 没有时为 ""
        /// </summary>
        public static string Doccode(int Newsid)
        {
            DataRow dr = DB.ExeDataRow("select b.doccode from " + Tables + " where a.id=" + Newsid, null);
            return dr == null ? "" : dr[0].ToString();
        }

        /// <summary>
        /// 一个版面的文章
        /// </summary>
        public static List<E_news> Contentlist(int editionid, string issuedate)
        {
            // This is the sortid, then id order that EnewsNext uses to pick the neighbours.
            return List("a.id in (select newsid from e_newsban where editionid=@id) order by b.sortid,a.id", editionid);
        }

        /// <summary>
        /// 点击最多的 topnum 篇文章: qiid 为 0 时不限刊期, classid 为 0 时不限分类, istj 为 1 时只要推荐的
        /// </summary>
        public static List<E_news> Newslist(int topnum, int qiid, int classid, int istj)
        {
            // @id holds qiid, so qiid 0 makes "@id=0" true and drops the period filter. Ties on
            // hits put the newest id first.
            return List("(a.qiid=@id or @id=0)" + (classid > 0 ? " and a.classid=" + classid : "") + (istj == 1 ? " and b.istj=1" : "") + " order by b.hits desc,a.id desc", qiid, topnum);
        }

        /// <summary>
        /// 一个分类 (含下级分类) 的文章分页列表; pagesize 为 0 时每页 20 篇, pageindex 为 0 时用参数 pg
        /// </summary>
        public static void Newspagelist(string parentpath, int pagesize, string pageurl, int pageindex, ref List<E_news> ENewsList, ref int rowTotalCount, ref string pagemsg)
        {
            pagesize = pagesize > 0 ? pagesize : 20;
            // A pageindex of 0 or less falls back to the request's pg, with a minimum of 1. This
            // needs a current HttpContext.
            pageindex = pageindex > 0 ? pageindex : Math.Max(1, Fun.Toint(HttpContext.Current.Request["pg"]));
            // Quotes are removed because parentpath is written into the SQL text.
            parentpath = parentpath.Replace("'", "");
            // This matches the category itself and every path that starts with it followed by a
            // comma. For example, "1,5" matches "1,5" and "1,5,9" but not "1,50". isshow is added
            // here because this query does not go through List.
            string where = "b.isshow=1 and a.classid in (select id from e_class where parentpath='" + parentpath + "' or parentpath like '" + parentpath + ",%')";
            rowTotalCount = DB.ExecuteScalar("select count(*) from " + Tables + " where " + where);
            DataTable dt = new DataTable();
            using (SqlDataReader dr = DB.mfpagedr(Tables, Fields, "a.id", pagesize, pageindex, 1, where, ""))
            {
                dt.Load(dr);
            }
            foreach (DataRow row in dt.Rows)
            {
                ENewsList.Add(Model(row));
            }
            // The page count rounds up: 41 rows at 20 per page gives (41+19)/20 = 3.
            pagemsg = new Mvccom.Showpage().morepages(pageurl, (rowTotalCount + pagesize - 1) / pagesize, rowTotalCount, pageindex, pagesize, "");
        }

        /// <summary>
        /// 一篇文章; pagename 为标题, keywords 为关键字, description 为内容的开头; 没有时为 null
        /// </summary>
        public static E_news GetNews(int newsid, ref string pagemap, ref string pagename, ref string NewKeywords, ref string NewDescription)
        {
            List<E_news> list = List("a.id=@id", newsid);
            if (list.Count == 0)
            {
                return null;
            }
            pagename = list[0].Title;
            NewKeywords = list[0].Keywords;
            // The content has its HTML stripped and is trimmed, and then the first 100 characters
            // are kept.
            NewDescription = Fun.left(Fun.Htmlno(list[0].Content).Trim(), 100);
            return list[0];
        }

        /// <summary>
        /// 列表中文章的上一篇和下一篇的网址和标题, 没有时为 ""
        /// </summary>
        private static void Near(List<E_news> list, int newsid, ref string prelink, ref string nextlink, ref string pretitle, ref string nexttitle)
        {
            // An index of -1 (not found) leaves both links empty. The first item has no previous
            // one and the last has no next one.
            int i = list.FindIndex(n => n.Id == newsid);
            E_news pre = i > 0 ? list[i - 1] : null;
            E_news next = i >= 0 && i < list.Count - 1 ? list[i + 1] : null;
            prelink = pre == null ? "" : Linknews.detail(pre.Id, pre.Issuedate.ToString(), 1, 0);
            pretitle = pre == null ? "" : pre.Title;
            nextlink = next == null ? "" : Linknews.detail(next.Id, next.Issuedate.ToString(), 1, 0);
            nexttitle = next == null ? "" : next.Title;
        }

        /// <summary>
        /// 同一版面上的上一篇和下一篇
        /// </summary>
        public static void EnewsNext(int editionid, int newsid, string pubdate, ref string prelink, ref string nextlink, ref string pretitle, ref string nexttitle)
        {
            Near(Contentlist(editionid, pubdate), newsid, ref prelink, ref nextlink, ref pretitle, ref nexttitle);
        }

        /// <summary>
        /// 同一期的上一篇和下一篇
        /// </summary>
        public static void EnewsNext_Qi(int qiid, int newsid, string issuedate, ref string prenewslink, ref string nextnewslink, ref string pretitle, ref string nexttitle)
        {
            Near(List("a.qiid=@id order by b.sortid,a.id", qiid), newsid, ref prenewslink, ref nextnewslink, ref pretitle, ref nexttitle);
        }

        /// <summary>
        /// 修改期的发行日期后, 修改本期文章的发行日期
        /// </summary>
        public static void UpdateIssuedate(DateTime issuedate, int id)
        {
            DB.ExecuteNonQuery("update e_news set issuedate=@issuedate where qiid=" + id, new SqlParameter[] { new SqlParameter("@issuedate", issuedate) });
        }

        /// <summary>
        /// 版面 id 改到另一期时, 版面上的文章随之改到新的一期
        /// </summary>
        public void Update_Qi(int id, int qiid, int oldqiid)
        {
            // Only articles that are still in oldqiid and placed on edition id are moved. Their
            // issuedate is copied from the new period's e_eachqi row.
            DB.ExecuteNonQuery("update e_news set qiid=" + qiid + ",issuedate=(select issuedate from e_eachqi where id=" + qiid + ") where qiid=" + oldqiid + " and id in (select newsid from e_newsban where editionid=" + id + ")");
        }

        /// <summary>
        /// 期目录下是否有文章
        /// </summary>
        public static bool Isnews_qiclassid(int id)
        {
            return DB.ExecuteScalar("select count(id) from e_news where qiclid=" + id) > 0;
        }

        /// <summary>
        /// 新闻分类下是否有文章
        /// </summary>
        public static bool Isnews_classid(int id)
        {
            return DB.ExecuteScalar("select count(id) from e_news where classid=" + id) > 0;
        }

        /// <summary>
        /// 最后添加的文章 id
        /// </summary>
        public int Topid
        {
            // This is the highest id in the table, whichever call inserted it.
            get { return DB.ExecuteScalar("select max(id) from e_news"); }
        }

        private static SqlParameter[] Parms(int classid, int qiclid, int infoid, int qiid, DateTime issuedate, string editionids, int id)
        {
            return new SqlParameter[] { new SqlParameter("@classid", classid), new SqlParameter("@qiclid", qiclid), new SqlParameter("@infoid", infoid), new SqlParameter("@qiid", qiid),
                new SqlParameter("@issuedate", issuedate), new SqlParameter("@editionids", editionids), new SqlParameter("@id", id) };
        }

        /// <summary>
        /// 文章放到版面上 (editionids 逗号分隔)
        /// </summary>
        private static void Newsban(int id, string editionids)
        {
            // Old placements are removed first, so the list replaces the placements instead of
            // adding to them. Empty entries are skipped. A repeated edition id inserts a repeated
            // row.
            DB.ExecuteNonQuery("delete from e_newsban where newsid=" + id);
            foreach (string editionid in editionids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                DB.ExecuteNonQuery("insert into e_newsban (newsid,editionid) values (" + id + "," + Fun.Toint(editionid) + ")");
            }
        }

        /// <summary>
        /// 文章 id 所在版面的文章存的上一篇/下一篇清空, 显示时重新计算
        /// </summary>
        private static void Emptylinks(int id)
        {
            // Every article that shares an edition with article id has its stored neighbours
            // cleared, because its neighbours may change. This reads e_newsban, so it must run
            // before those rows are rewritten or deleted.
            DB.ExecuteNonQuery("update mvc_info set prelink='',nextlink='',pretitle='',nexttitle='' where id in (select a.infoid from e_news as a inner join e_newsban as b on a.id=b.newsid where b.editionid in (select editionid from e_newsban where newsid=" + id + "))");
        }

        /// <summary>
        /// 添加文章 (内容 infoid) 所在的分类, 期目录, 期和版面
        /// </summary>
        public void Insert(int classid, int qiclid, int infoid, int qiid, DateTime issuedate, string editionids)
        {
            // "select @@identity" returns the new e_news id, and Newsban uses it as newsid.
            Newsban(DB.ExecuteScalar("insert into e_news (classid,qiclid,infoid,qiid,issuedate,editionids) values (@classid,@qiclid,@infoid,@qiid,@issuedate,@editionids);select @@identity",
                Parms(classid, qiclid, infoid, qiid, issuedate, editionids, 0)), editionids);
        }

        /// <summary>
        /// 修改文章 newsid 所在的分类, 期目录, 期和版面
        /// </summary>
        public void Update(int classid, int qiclid, int infoid, int qiid, DateTime issuedate, string editionids, int newsid)
        {
            DB.ExecuteNonQuery("update e_news set classid=@classid,qiclid=@qiclid,infoid=@infoid,qiid=@qiid,issuedate=@issuedate,editionids=@editionids where id=@id",
                Parms(classid, qiclid, infoid, qiid, issuedate, editionids, newsid));
            // This runs before Newsban, so the articles on the old editions are cleared while the
            // old placements still exist.
            Emptylinks(newsid);
            Newsban(newsid, editionids);
        }

        /// <summary>
        /// 删除文章和它的内容
        /// </summary>
        public static void Delnews(int id)
        {
            // The mvc_info rows are found through e_news.infoid, and Emptylinks needs e_newsban.
            // So both run before the e_newsban and e_news rows are deleted.
            DB.ExecuteNonQuery("delete from mvc_info where id in (select infoid from e_news where id=" + id + ")");
            Emptylinks(id);
            DB.ExecuteNonQuery("delete from e_newsban where newsid=" + id);
            DB.ExecuteNonQuery("delete from e_news where id=" + id);
        }
    }
}
