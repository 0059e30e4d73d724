/*
 * Reads and maintains the pages of each issue in e_eachedition. The private List query is the
 * shared reader: it joins the page class for the name and the issue for its date, sorts by page
 * number, and builds each page's link. The lookup methods pick one page from that list and hand it
 * back by ref, together with the issue from E_eachqibll. Insert refuses a second page of the same
 * class in one issue, Deledition keeps pages that still carry articles, and Topid read after
 * Insert gives the new row's id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 版面 (e_eachedition)
    /// </summary>
    public class E_eacheditionbll
    {
        /// <summary>
        /// 更新版面的热点图 (pagemap)
        /// </summary>
        public static void Update_pagemap(string pagemap, int id)
        {
            // The explicit NText type lets the hotspot map run to any length the column allows.
            SqlParameter[] parms = {
                new SqlParameter("@pagemap", SqlDbType.NText),
                new SqlParameter("@id", SqlDbType.Int)};
            parms[0].Value = pagemap;
            parms[1].Value = id;
            DB.ExecuteNonQuery("update e_eachedition set pagemap=@pagemap where id=@id", parms);
        }

        /// <summary>
        /// 一期的版面, 按版序; 版面名称取自版面分类, 网址用刊期的日期
        /// </summary>
        private static List<E_eachedition> List(int qiid)
        {
            // The left join keeps pages whose page class is missing; their pagename comes back as
            // "" because DBNull.ToString is empty. The inner join drops pages whose issue row is
            // missing. Sorting by id after numberid keeps the order fixed when two pages share a
            // number.
            string sql = "select a.*,b.classname as pagename,q.issuedate from e_eachedition as a left join e_pageclass as b on a.pageid=b.id inner join e_eachqi as q on a.qiid=q.id where a.qiid=" + qiid + " order by a.numberid,a.id";
            List<E_eachedition> list = new List<E_eachedition>();
            foreach (DataRow dr in DB.ExecuteReader(sql).Rows)
            {
                E_eachedition m = new E_eachedition { Id = Fun.Toint(dr["id"]), Numberid = Fun.Toint(dr["numberid"]), Pagename = dr["pagename"].ToString(), Pagetitle = dr["pagetitle"].ToString() };
                m.Pagepic = dr["pagepic"].ToString();
                m.Pagepdf = dr["pagepdf"].ToString();
                m.Pagemap = dr["pagemap"].ToString();
                m.Ismany = Fun.Toint(dr["ismany"]);
                m.Prelink = dr["prelink"].ToString();
                m.Nextlink = dr["nextlink"].ToString();
                // The link ends in "id_name", so page 12 named A gives the segment 12_A.
                // each_edition reads the id back from the part before the first underscore.
                m.Pagelink = Linkeachedition.eachedition_d(dr["issuedate"].ToString(), m.Id + "_" + m.Pagename, 0);
                list.Add(m);
            }
            return list;
        }

        /// <summary>
        /// 最新一期 (已发布) 和它的第一版
        /// </summary>
        public static void Lastedition(ref E_eachqi eqi, ref E_eachedition qi)
        {
            // When no issue comes back, both ref arguments keep the values the caller passed in.
            E_eachqi last = E_eachqibll.Lastqi(1);
            if (last != null)
            {
                eqi = last;
                List<E_eachedition> list = List(last.Id);
                // An issue with no pages leaves qi as the caller passed it rather than null.
                qi = list.Count > 0 ? list[0] : qi;
            }
        }

        /// <summary>
        /// 某天的刊期 (已发布) 和它的第一版; 没有刊期或刊期还没有版面时 qi 为 null
        /// </summary>
        public static void qi_edition(string yyyy, string mm, string dd, ref E_eachqi qi, ref E_eachedition pageinfo)
        {
            // qi.Id is read straight away, so getqi must return a model rather than null. A
            // missing issue is recognised by Id 0.
            qi = E_eachqibll.getqi(yyyy, mm, dd);
            List<E_eachedition> list = List(qi.Id);
            pageinfo = list.Count > 0 ? list[0] : pageinfo;
            // qi becomes null when the issue is missing or has no pages. pageinfo then holds
            // either the first page or the caller's value.
            qi = qi.Id == 0 || list.Count == 0 ? null : qi;
        }

        /// <summary>
        /// 某天的刊期和它的一版 (pageen: 版面id_版面名称); 找不到时 qi 为 null
        /// </summary>
        public static void each_edition(string yyyy, string mm, string dd, string pageen, ref E_eachqi qi, ref E_eachedition pageinfo)
        {
            qi = E_eachqibll.getqi(yyyy, mm, dd);
            // Only the part before the first underscore counts, so 12_A and 12_B both select page
            // 12.
            int id = Fun.Toint(pageen.Split('_')[0]);
            E_eachedition page = List(qi.Id).Find(e => e.Id == id);
            pageinfo = page ?? pageinfo;
            // A page id that belongs to another issue is not in this issue's list, so qi becomes
            // null.
            qi = page == null ? null : qi;
        }

        /// <summary>
        /// 文章所在的刊期 (已发布) 和版面 (找不到版面时为第一版); 没有刊期时 qi 为 null
        /// </summary>
        public static void view_edition(int Qiid, int editionid_sigle, ref E_eachqi qi, ref E_eachedition pageinfo)
        {
            // Only published issues (isshow=1) are read. The page list, however, is loaded from
            // Qiid either way, so pageinfo can be set while qi is null.
            DataRow dr = DB.ExeDataRow("select * from e_eachqi where isshow=1 and id=" + Qiid, null);
            qi = dr == null ? null : E_eachqibll.Model(dr);
            List<E_eachedition> list = List(Qiid);
            // Falls back to the first page when editionid_sigle is not in the issue, and to the
            // caller's value when the issue has no pages.
            pageinfo = list.Find(e => e.Id == editionid_sigle) ?? (list.Count > 0 ? list[0] : pageinfo);
        }

        /// <summary>
        /// 版面的热点图; pagepic 为版面图片的网址
        /// </summary>
        public static string Pagemap(E_eachedition pageinfo, int Id, ref string pagepic)
        {
            pagepic = pageinfo.Pagepic.Contains("http://") ? pageinfo.Pagepic : Fun.Webdirectory + pageinfo.Pagepic;
            return pageinfo.Pagemap;
        }

        /// <summary>
        /// 上一版和下一版的网址 (相对网站目录), 没有时为 no
        /// </summary>
        public static void EditionNext(int qiid, int editionid, string pubdate, ref string shref, ref string whref)
        {
            List<E_eachedition> list = List(qiid);
            int i = list.FindIndex(e => e.Id == editionid);
            // Links from List start with Fun.Webdirectory, so cutting that many characters leaves
            // a site-relative path. With pages [5,7,9] and editionid 7, i is 1: shref is page 5's
            // link and whref is page 9's. For editionid 5, shref is no. An id not in the list
            // gives i = -1 and no for both.
            int n = Fun.Webdirectory.Length;
            shref = i > 0 ? list[i - 1].Pagelink.Substring(n) : "no";
            whref = i >= 0 && i < list.Count - 1 ? list[i + 1].Pagelink.Substring(n) : "no";
        }

        /// <summary>
        /// 一期的所有版面
        /// </summary>
        public static List<E_eachedition> Editionlist(int qiid, string issuedate)
        {
            return List(qiid);
        }

        /// <summary>
        /// 一期的所有版面和各版的文章 (手机版, 电子杂志: 带文章内容)
        /// </summary>
        public static List<E_eachedition> EditionlistAddnews(int qiid, string issuedate)
        {
            List<E_eachedition> list = List(qiid);
            // Each page gets its articles from E_newsbll.Contentlist by page id and issue date,
            // which is one call per page.
            list.ForEach(e => e.Newslist = E_newsbll.Contentlist(e.Id, issuedate));
            return list;
        }

        /// <summary>
        /// 电脑版报纸: 一期的所有版面和各版的文章标题 (内容在版面热点的文章页)
        /// </summary>
        public static List<E_eachedition> EditionlistAddnews_PCBAO(int qiid, string issuedate)
        {
            List<E_eachedition> list = EditionlistAddnews(qiid, issuedate);
            // Content is cleared after loading, so this list carries titles without article
            // bodies.
            list.ForEach(e => e.Newslist.ForEach(n => n.Content = null));
            return list;
        }

        /// <summary>
        /// Returns the same sorted page list as Editionlist.
        /// </summary>
        public static List<E_eachedition> Geteditions(int qiid)
        {
            return List(qiid);
        }

        /// <summary>
        /// 几期 (id 逗号分隔) 各自的第一版
        /// </summary>
        public static void Threeedition(string qiids, ref List<E_eachedition> threeeditons)
        {
            // Ids are looked up in turn. An issue without pages adds nothing, so the result can be
            // shorter than the id list. Pages are appended to the caller's list, not put in place
            // of it.
            foreach (string id in qiids.Split(','))
            {
                List<E_eachedition> list = List(Fun.Toint(id));
                if (list.Count > 0)
                {
                    threeeditons.Add(list[0]);
                }
            }
        }

        /// <summary>
        /// Shared column list for Insert and Update; its order must match the value arrays passed
        /// to DB.Parms.
        /// </summary>
        private const string Fields = "qiid,pageid,numberid,pagetitle,pagepic,pagepdf,pdfbig,zoompic,isurl,pdfurl,pagepath,ismany";

        /// <summary>
        /// 添加版面: 本期已有该版面时不添加, 返回 0; 成功为 1
        /// </summary>
        public static int Insert(int qiid, int pageid, int numberid, string pagetitle, string pagepic, string pagepdf, string pdfbig, string zoompic, int isurl, string pdfurl, string pagepath, int ismany)
        {
            // One page per page class per issue: a second insert with the same qiid and pageid
            // returns 0 without writing.
            if (DB.ExecuteScalar("select count(id) from e_eachedition where qiid=" + qiid + " and pageid=" + pageid) > 0)
            {
                return 0;
            }
            // Fields.Replace turns the column list into parameter names, so qiid,pageid becomes
            // @qiid,@pageid.
            return DB.ExecuteNonQuery("insert into e_eachedition (" + Fields + ") values (@" + Fields.Replace(",", ",@") + ")",
                DB.Parms(Fields + ",id", new object[] { qiid, pageid, numberid, pagetitle, pagepic, pagepdf, pdfbig, zoompic, isurl, pdfurl, pagepath, ismany }));
        }

        /// <summary>
        /// 最后添加的版面 id
        /// </summary>
        public static int Topid
        {
            // As a max, it names the newest row only when read right after an insert, with no
            // other insert in between.
            get { return DB.ExecuteScalar("select max(id) from e_eachedition"); }
        }

        /// <summary>
        /// 修改版面
        /// </summary>
        public static void Update(int qiid, int pageid, int numberid, string pagetitle, string pagepic, string pagepdf, string pdfbig, string zoompic, int isurl, string pdfurl, string pagepath, int ismany, int id)
        {
            // Builds qiid=@qiid,pageid=@pageid,... from Fields. The id name is added to the
            // parameter list so the where clause can use @id.
            string set = "";
            foreach (string f in Fields.Split(','))
            {
                set += (set == "" ? "" : ",") + f + "=@" + f;
            }
            DB.ExecuteNonQuery("update e_eachedition set " + set + " where id=@id",
                DB.Parms(Fields + ",id", new object[] { qiid, pageid, numberid, pagetitle, pagepic, pagepdf, pdfbig, zoompic, isurl, pdfurl, pagepath, ismany, id }));
        }

        /// <summary>
        /// 删除版面: 版面上还有文章时不删除, 返回 0; 成功为 1
        /// </summary>
        public static int Deledition(int id)
        {
            // A page still linked to any article row in e_newsban is kept, and 0 is returned.
            if (DB.ExecuteScalar("select count(id) from e_newsban where editionid=" + id) > 0)
            {
                return 0;
            }
            return DB.ExecuteNonQuery("delete from e_eachedition where id=" + id);
        }

        /// <summary>
        /// 是否有版面用了该版面分类
        /// </summary>
        public static bool Isedition_pageid(int id)
        {
            return DB.ExecuteScalar("select count(id) from e_eachedition where pageid=" + id) > 0;
        }

        /// <summary>
        /// 保存版面的上一版和下一版网址
        /// </summary>
        public static void Update_Edition_Href(int editionid, string shref, string whref)
        {
            DB.ExecuteNonQuery("update e_eachedition set prelink=@prelink,nextlink=@nextlink where id=" + editionid,
                new SqlParameter[] { new SqlParameter("@prelink", shref), new SqlParameter("@nextlink", whref) });
        }

        /// <summary>
        /// 本期是否已有版面
        /// </summary>
        public static bool Isedition(int qiid)
        {
            return DB.ExecuteScalar("select count(id) from e_eachedition where qiid=" + qiid) > 0;
        }

        /// <summary>
        /// 版面 (id 逗号分隔) 的名称, 逗号分隔
        /// </summary>
        public static string Pagenames(string eid)
        {
            // Each id is looked up on its own, so "3,8" gives two class names joined by a comma.
            // An id without a page gives an empty entry, as in ",B".
            return string.Join(",", Array.ConvertAll(eid.Split(','), id => E_pageclassbll.Classn_edition(Fun.Toint(id))));
        }
    }
}
