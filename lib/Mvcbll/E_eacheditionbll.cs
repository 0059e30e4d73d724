using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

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
            SqlParameter[] parms = {
                new SqlParameter("@pagemap", SqlDbType.NText),
                new SqlParameter("@id", SqlDbType.Int)};
            parms[0].Value = pagemap;
            parms[1].Value = id;
            DB.ExecuteNonQuery("update e_eachedition set pagemap=@pagemap where id=@id", parms);
        }

        private const string Fields = "qiid,pageid,numberid,pagetitle,pagepic,pagepdf,pdfbig,zoompic,isurl,pdfurl,pagepath,ismany";

        private static SqlParameter[] Parms(object[] values)
        {
            string[] names = (Fields + ",id").Split(',');
            SqlParameter[] parms = new SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                parms[i] = new SqlParameter("@" + names[i], values[i]);
            }
            return parms;
        }

        /// <summary>
        /// 添加版面: 本期已有该版面时不添加, 返回 0; 成功为 1
        /// </summary>
        public static int Insert(int qiid, int pageid, int numberid, string pagetitle, string pagepic, string pagepdf, string pdfbig, string zoompic, int isurl, string pdfurl, string pagepath, int ismany)
        {
            if (DB.ExecuteScalar("select count(id) from e_eachedition where qiid=" + qiid + " and pageid=" + pageid) > 0)
            {
                return 0;
            }
            return DB.ExecuteNonQuery("insert into e_eachedition (" + Fields + ") values (@" + Fields.Replace(",", ",@") + ")",
                Parms(new object[] { qiid, pageid, numberid, pagetitle, pagepic, pagepdf, pdfbig, zoompic, isurl, pdfurl, pagepath, ismany }));
        }

        /// <summary>
        /// 修改版面
        /// </summary>
        public static void Update(int qiid, int pageid, int numberid, string pagetitle, string pagepic, string pagepdf, string pdfbig, string zoompic, int isurl, string pdfurl, string pagepath, int ismany, int id)
        {
            string set = "";
            foreach (string f in Fields.Split(','))
            {
                set += (set == "" ? "" : ",") + f + "=@" + f;
            }
            DB.ExecuteNonQuery("update e_eachedition set " + set + " where id=@id",
                Parms(new object[] { qiid, pageid, numberid, pagetitle, pagepic, pagepdf, pdfbig, zoompic, isurl, pdfurl, pagepath, ismany, id }));
        }

        /// <summary>
        /// 删除版面: 版面上还有文章时不删除, 返回 0; 成功为 1
        /// </summary>
        public static int Deledition(int id)
        {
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
        /// 本期中版面的上一版和下一版的网址 (相对网站目录, 按版序), 没有时为 no
        /// </summary>
        public static void EditionNext(int qiid, int editionid, string issuedate, ref string prelink, ref string nextlink)
        {
            DataRowCollection rows = DB.ExecuteReader("select a.id,b.classname from e_eachedition as a left join e_pageclass as b on a.pageid=b.id where a.qiid=" + qiid + " order by a.numberid,a.id").Rows;
            prelink = nextlink = "no";
            for (int i = 0; i < rows.Count; i++)
            {
                if (Fun.Toint(rows[i][0]) == editionid)
                {
                    prelink = i > 0 ? Link(issuedate, rows[i - 1]) : "no";
                    nextlink = i < rows.Count - 1 ? Link(issuedate, rows[i + 1]) : "no";
                }
            }
        }

        private static string Link(string issuedate, DataRow dr)
        {
            return Linkeachedition.eachedition_d(issuedate, dr[0] + "_" + dr[1], 0).Substring(Fun.Webdirectory.Length);
        }

        /// <summary>
        /// 保存版面的上一版和下一版网址
        /// </summary>
        public static void Update_Edition_Href(int editionid, string shref, string whref)
        {
            DB.ExecuteNonQuery("update e_eachedition set prelink=@prelink,nextlink=@nextlink where id=" + editionid,
                new SqlParameter[] { new SqlParameter("@prelink", shref), new SqlParameter("@nextlink", whref) });
        }
    }
}
