/*
 * Reads and maintains the page classes in e_pageclass, a tree whose rows carry parentid, depth and
 * a parentpath string. Name lookups share the private Field helper, which gives "" for a missing
 * row. After a class is added, Maxid gives its id and UpdateParentpath fills its path from the
 * parent's, so the parent must already have its own path. PageidFromNum maps a page number in a
 * whole-issue PDF to a child class by sort order.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 版面分类 (e_pageclass)
    /// </summary>
    public class E_pageclassbll
    {
        /// <summary>
        /// 后台首页调用: 版面分类每次都从数据库读取, 没有要预先读入的缓存
        /// </summary>
        public static void Pageclasslist()
        {
        }

        /// <summary>
        /// 版面所属版面分类的名称, 没有时为 ""
        /// </summary>
        public static string Classn_edition(int editionid)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = editionid;
            // Goes from a page id to its class through e_eachedition.pageid; a page without a
            // matching class gives "".
            DataRow dr = DB.ExeDataRow("select b.classname from e_eachedition as a inner join e_pageclass as b on a.pageid=b.id where a.id=@id", parms);
            return dr == null ? "" : dr[0].ToString();
        }

        private static string Field(string field, int id)
        {
            // field is placed into the SQL as a column name, so it cannot be a parameter. The
            // callers in this class pass only classname and parentpath.
            DataRow dr = DB.ExeDataRow("select " + field + " from e_pageclass where id=" + id, null);
            return dr == null ? "" : dr[0].ToString();
        }

        /// <summary>
        /// 版面名称 (ismany 为 1 时是跨版)
        /// </summary>
        public static string Classn(int pageid, int ismany)
        {
            // Class A with ismany 1 gives A(跨版); any other ismany gives just A.
            return Field("classname", pageid) + (ismany == 1 ? "(跨版)" : "");
        }

        /// <summary>
        /// 列表 (mode 0) 和表单 (mode 3) 中的版面名称
        /// </summary>
        public static string Classns(int pageid, int ismany, int mode)
        {
            return Classn(pageid, ismany);
        }

        /// <summary>
        /// 版面保存在版面表中的名称 (pagepath)
        /// </summary>
        public static string Pagepath(int selpageid)
        {
            return Field("classname", selpageid);
        }

        /// <summary>
        /// 上级路径 (0,一级id,...), 没有时为 ""
        /// </summary>
        public static string Classpath(int pageid)
        {
            return Field("parentpath", pageid);
        }

        /// <summary>
        /// 最大级数
        /// </summary>
        public static int Depth()
        {
            return DB.ExecuteScalar("select max(depth) from e_pageclass");
        }

        /// <summary>
        /// 添加版面分类
        /// </summary>
        public static void Insert(string classname, string classen, string classdes, int parentid, int depth, int sortid, int isrefer, string referurl)
        {
            // parentpath is not set here, so UpdateParentpath must be called afterwards with the
            // new id from Maxid.
            DB.ExecuteNonQuery("insert into e_pageclass (classname,classen,classdes,parentid,depth,sortid,isrefer,referurl) values (@classname,@classen,@classdes," + parentid + "," + depth + "," + sortid + "," + isrefer + ",@referurl)",
                new SqlParameter[] { new SqlParameter("@classname", classname), new SqlParameter("@classen", classen), new SqlParameter("@classdes", classdes), new SqlParameter("@referurl", referurl) });
        }

        /// <summary>
        /// 修改版面分类
        /// </summary>
        public static void Update(string classname, string classen, string classdes, int sortid, int isrefer, string referurl, int id)
        {
            // Parent and depth are not changed here, so a class keeps its place in the tree and
            // its parentpath stays as it was.
            DB.ExecuteNonQuery("update e_pageclass set classname=@classname,classen=@classen,classdes=@classdes,sortid=" + sortid + ",isrefer=" + isrefer + ",referurl=@referurl where id=" + id,
                new SqlParameter[] { new SqlParameter("@classname", classname), new SqlParameter("@classen", classen), new SqlParameter("@classdes", classdes), new SqlParameter("@referurl", referurl) });
        }

        /// <summary>
        /// 是否有下级分类
        /// </summary>
        public static bool Ischildclass(int id)
        {
            return DB.ExecuteScalar("select count(id) from e_pageclass where parentid=" + id) > 0;
        }

        /// <summary>
        /// 最新添加的分类 id
        /// </summary>
        public int Maxid()
        {
            // Names the newest class only while no other insert happens in between.
            return DB.ExecuteScalar("select max(id) from e_pageclass");
        }

        /// <summary>
        /// 重算分类的上级路径: 一级为 0, 下级为上级的路径加上级 id
        /// </summary>
        public void UpdateParentpath(int maxid)
        {
            Parentpath("e_pageclass", maxid);
        }

        /// <summary>
        /// Works on any table with id, parentid and parentpath columns. A row whose parent row is
        /// missing, as at the top level, gets "0". Otherwise it gets the parent's path plus the
        /// parent's id, so parent 4 with path 0,1 gives 0,1,4.
        /// </summary>
        internal static void Parentpath(string table, int id)
        {
            int parentid = DB.ExecuteScalar("select parentid from " + table + " where id=" + id);
            DataRow dr = DB.ExeDataRow("select parentpath from " + table + " where id=" + parentid, null);
            DB.ExecuteNonQuery("update " + table + " set parentpath=@parentpath where id=" + id,
                new SqlParameter[] { new SqlParameter("@parentpath", dr == null ? "0" : dr[0] + "," + parentid) });
        }

        /// <summary>
        /// 整期 PDF 的第 pagenumcount 页对应的版面分类: bigpageid 下按排序的第 pagenumcount 个; language 为它的名称. 没有时为 0
        /// </summary>
        public static int PageidFromNum(int pagenumcount, int bigpageid, ref string language)
        {
            // Children of bigpageid in sortid-then-id order; position n in this list is page n of
            // the PDF, counting from 1.
            DataTable dt = DB.ExecuteReader("select id,classname from e_pageclass where parentid=" + bigpageid + " order by sortid,id");
            // A page number past the last child returns 0 and leaves language unchanged.
            if (pagenumcount > dt.Rows.Count)
            {
                return 0;
            }
            // For pagenumcount 2 with children [A,B,C], row index 1 is read, so language becomes B
            // and B's id is returned.
            language = dt.Rows[pagenumcount - 1][1].ToString();
            return Fun.Toint(dt.Rows[pagenumcount - 1][0]);
        }
    }
}
