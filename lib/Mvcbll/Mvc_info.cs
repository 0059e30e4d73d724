using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 文章内容 (mvc_info)
    /// </summary>
    public class Mvc_info
    {
        /// <summary>
        /// 点击数加 1
        /// </summary>
        public static void Updatehits(int infoid)
        {
            // A NULL hits stays NULL here, unlike goods below.
            DB.ExecuteNonQuery("update mvc_info set hits=hits+1 where id=" + infoid);
        }

        /// <summary>
        /// 点赞数加 1
        /// </summary>
        public static void Updategood(int infoid)
        {
            // isnull makes the first like on a NULL goods give 1.
            DB.ExecuteNonQuery("update mvc_info set goods=isnull(goods,0)+1 where id=" + infoid);
        }

        /// <summary>
        /// Leading columns shared by Insert and Update. Their order must match the order of the
        /// arguments passed to Parms.
        /// </summary>
        private const string Fields = "jiantitle,title,subtitle,content,waptitle,waplayouts,froms,fromsurl,author,reporter,editer,auditor,keywords,hits,referurl,isrefer,istj,ispic,showtype,picsmall";

        /// <summary>
        /// 按列名 (逗号分隔) 的参数, 多出的一个值为 @id
        /// </summary>
        internal static SqlParameter[] Parms(string fields, params object[] values)
        {
            // "id" is appended so one extra value binds to @id. For example, four fields with five
            // values make the fifth @id. More values than that throws.
            string[] names = (fields + ",id").Split(',');
            SqlParameter[] parms = new SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                parms[i] = new SqlParameter("@" + names[i], values[i]);
            }
            return parms;
        }

        /// <summary>
        /// update 的 set: 列名=@列名
        /// </summary>
        internal static string Set(string fields)
        {
            // "a,b" becomes "a=@a,b=@b".
            return string.Join(",", Array.ConvertAll(fields.Split(','), f => f + "=@" + f));
        }

        /// <summary>
        /// 添加文章内容 (inputtime 为添加和修改时间)
        /// </summary>
        public static void Insert(string jiantitle, string title, string subtitle, string content, string waptitle, string mcontent, string from, string fromurl, string author, string reporter, string editer, string auditor, string keyword, int hits, string refer, int isrefer, int istj, int ispics, int showtype, string pics, string dyzid, string sdyzid, int isonepic, string tvmap, int sortid, DateTime inputtime)
        {
            // tvmap is stored in tvurl and inputtime in addtime. Arguments must follow this column
            // order.
            string fields = Fields + ",dyzid,sdyzid,isonepic,tvurl,sortid,addtime";
            // edittime takes @addtime, so a new row starts with equal added and edited times.
            DB.ExecuteNonQuery("insert into mvc_info (" + fields + ",edittime) values (@" + fields.Replace(",", ",@") + ",@addtime)",
                Parms(fields, jiantitle, title, subtitle, content, waptitle, mcontent, from, fromurl, author, reporter, editer, auditor, keyword, hits, refer, isrefer, istj, ispics, showtype, pics, dyzid, sdyzid, isonepic, tvmap, sortid, inputtime));
        }

        /// <summary>
        /// 修改文章内容 inshowid
        /// </summary>
        public static void Update(string jiantitle, string title, string subtitle, string content, string waptitle, string waplayouts, string froms, string fromsurl, string author, string reporter, string editer, string auditor, string keywords, int hits, string referurl, int isrefer, int istj, int ispic, int showtype, string picsmall, string picsmall2, string picsmall3, int isshow, string tvurl, DateTime edittime, int sortid, int inshowid)
        {
            string fields = Fields + ",picsmall2,picsmall3,isshow,tvurl,edittime,sortid";
            // The last value, inshowid, binds to @id.
            DB.ExecuteNonQuery("update mvc_info set " + Set(fields) + " where id=@id",
                Parms(fields, jiantitle, title, subtitle, content, waptitle, waplayouts, froms, fromsurl, author, reporter, editer, auditor, keywords, hits, referurl, isrefer, istj, ispic, showtype, picsmall, picsmall2, picsmall3, isshow, tvurl, edittime, sortid, inshowid));
        }

        /// <summary>
        /// 导入旧版数据的文章内容 (contentshort 为手机版内容, cometxt 来源, editor 编辑, proofreader 审核, istop 和 newalink 为外部链接,
        /// isding 为是否显示, posttime 为添加时间); 旧版的皮肤, 栏目, 笔名, 电话, 标题样式和旧 id (rec) 等在这里没有对应的列
        /// </summary>
        public static void InsertUpdatedata(string newsskin, string title, string news_cate, string content, string news_site, string contentshort, string cometxt, string pen, string author, string phone, string editor, string proofreader, string filename, string picaddress, int istop, int ispic, int isruning, int istopslide, string titlefont, string istopstyle, string imageurl, int isding, string newalink, int istoplb, DateTime posttime, int newshits, int rec)
        {
            // Fifteen columns. The other arguments have no column and are not passed.
            string fields = "title,content,waplayouts,froms,author,editer,auditor,picsmall,isrefer,ispic,isshow,referurl,hits,addtime,edittime";
            DB.ExecuteNonQuery("insert into mvc_info (" + fields + ") values (@" + fields.Replace(",", ",@") + ")",
                Parms(fields, title, content, contentshort, cometxt, author, editor, proofreader, picaddress, istop, ispic, isding, newalink, newshits, posttime, posttime));
        }

        /// <summary>
        /// 最后添加的文章内容 id
        /// </summary>
        public static int Topid()
        {
            return DB.ExecuteScalar("select max(id) from mvc_info");
        }

        /// <summary>
        /// 保存同一版面上的上一篇和下一篇 (网址和标题, 没有时网址为 no)
        /// </summary>
        public static void Update_News_Href(int infoid, string prelink, string nextlink, string pretitle, string nexttitle)
        {
            string fields = "prelink,nextlink,pretitle,nexttitle";
            // infoid is the fifth value and binds to @id.
            DB.ExecuteNonQuery("update mvc_info set " + Set(fields) + " where id=@id", Parms(fields, prelink, nextlink, pretitle, nexttitle, infoid));
        }

        /// <summary>
        /// 记下文章在新闻网站上的 id (mvc_news.id)
        /// </summary>
        public static void Updateinnewsid(int fid, int newid)
        {
            DB.ExecuteNonQuery("update mvc_info set innewsid=" + fid + " where id=" + newid);
        }

        /// <summary>
        /// 记下文章内容 Infoid 在文档接口 (GZ) 中的文档编码
        /// </summary>
        public static void UpdateDoccode(string docCode, int Infoid)
        {
            // docCode binds to @doccode and Infoid to @id.
            DB.ExecuteNonQuery("update mvc_info set doccode=@doccode where id=@id", Parms("doccode", docCode, Infoid));
        }

        /// <summary>
        /// 文章 newsid 已推送到 CMS (iscms 为 1, 修改时不再默认推送)
        /// </summary>
        public static void UpdateIntime(int newsid)
        {
            // This marks every info row referenced by the e_news row newsid.
            DB.ExecuteNonQuery("update mvc_info set iscms=1 where id in (select infoid from e_news where id=" + newsid + ")");
        }

        /// <summary>
        /// 新闻网站上文章副本的小图: 三图模式 (showtype 2) 用文章内容的前三张图片, 否则用上传的小图 pics
        /// </summary>
        public static void Makepic(int showtype, string pics, int newid, int mvcbllnewsid)
        {
            // The default is the uploaded small picture, with blank second and third pictures.
            List<object> p = new List<object> { pics, "", "" };
            DataRowCollection rows = DB.ExecuteReader("select top 3 picurl from mvc_infopic where infoid=" + newid + " order by id").Rows;
            // Three-picture mode needs exactly three pictures. With fewer, the default is kept
            // even when showtype is 2.
            if (showtype == 2 && rows.Count == 3)
            {
                p = new List<object> { rows[0][0], rows[1][0], rows[2][0] };
            }
            // This becomes the fourth value, so it binds to @id. It is the copy's id on the news
            // site.
            p.Add(mvcbllnewsid);
            // Pictures are read from DB, but the update goes to the copy in DBIP.
            DBIP.ExecuteNonQuery("update mvc_info set " + Set("picsmall,picsmall2,picsmall3") + " where id=@id", Parms("picsmall,picsmall2,picsmall3", p.ToArray()));
        }
    }
}
