using System;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 新闻网站 (实时库, DBIP) 上的文章副本: 内容 mvc_info, 分类索引 mvc_news
    /// </summary>
    public class Mvc_newsbll
    {
        /// <summary>
        /// 最后添加的分类索引 id
        /// </summary>
        public int Topid
        {
            // This is read from DBIP, the news site's database, not the local one.
            get { return DBIP.ExecuteScalar("select max(id) from mvc_news", null); }
        }

        /// <summary>
        /// 最后添加的文章内容 id
        /// </summary>
        public int InfoTopid()
        {
            return DBIP.ExecuteScalar("select max(id) from mvc_info", null);
        }

        /// <summary>
        /// 添加文章内容的副本
        /// </summary>
        public void Insert_mvcinfo(string jiantitle, string title, string subtitle, string classname, string content, string from, string fromurl, string author, string reporter, string editer, string auditor, string keyword, string infowords, string refer, int isrefer, int istj, int ispics, int showtype, string pics, string dyzid, string sdyzid, int isonepic, int cmsdepth2, int istv, string tvmap, int inputer, int lanmu_fine, int fehnewsid, DateTime inputtime)
        {
            // cmsdepth2 is stored in cmsdepth and tvmap in tvurl. Arguments must follow this
            // column order.
            string fields = "jiantitle,title,subtitle,classname,content,froms,fromsurl,author,reporter,editer,auditor,keywords,infowords,referurl,isrefer,istj,ispic,showtype,picsmall,dyzid,sdyzid,isonepic,cmsdepth,istv,tvurl,inputer,lanmu_fine,fehnewsid,addtime";
            // edittime takes @addtime, so the new copy starts with equal added and edited times.
            DBIP.ExecuteNonQuery("insert into mvc_info (" + fields + ",edittime) values (@" + fields.Replace(",", ",@") + ",@addtime)",
                Mvc_info.Parms(fields, jiantitle, title, subtitle, classname, content, from, fromurl, author, reporter, editer, auditor, keyword, infowords, refer, isrefer, istj, ispics, showtype, pics, dyzid, sdyzid, isonepic, cmsdepth2, istv, tvmap, inputer, lanmu_fine, fehnewsid, inputtime));
        }

        /// <summary>
        /// 修改文章内容的副本 infoidvalue
        /// </summary>
        public void Update_mvcinfo(string subtitle, string title, string jiantitle, string content, string froms, string fromsurl, string author, string reporter, string editer, string auditor, string keywords, string infowords, string referurl, int isrefer, int showtype, string picsmall, string picsmall2, int istv, string tvurl, DateTime edittime, int infoidvalue)
        {
            string fields = "subtitle,title,jiantitle,content,froms,fromsurl,author,reporter,editer,auditor,keywords,infowords,referurl,isrefer,showtype,picsmall,picsmall2,istv,tvurl,edittime";
            // The last value, infoidvalue, binds to @id. The column list differs in order from
            // Insert_mvcinfo, so the argument order here is its own.
            DBIP.ExecuteNonQuery("update mvc_info set " + Mvc_info.Set(fields) + " where id=@id",
                Mvc_info.Parms(fields, subtitle, title, jiantitle, content, froms, fromsurl, author, reporter, editer, auditor, keywords, infowords, referurl, isrefer, showtype, picsmall, picsmall2, istv, tvurl, edittime, infoidvalue));
        }

        /// <summary>
        /// 添加分类索引
        /// </summary>
        public void Insert(int bigclassid, int classid, int faclassid, int mvcbllnewsid)
        {
            // infoid is the copy's mvc_info id on the news site, not the local id.
            DBIP.ExecuteNonQuery("insert into mvc_news (bigclassid,classid,faclassid,infoid) values (" + bigclassid + "," + classid + "," + faclassid + "," + mvcbllnewsid + ")", null);
        }

        /// <summary>
        /// 修改分类索引 inpartid 的分类
        /// </summary>
        public void Update(int classid, int infoidvalue, int inpartid)
        {
            // This also re-points the index row to infoidvalue, not only its class.
            DBIP.ExecuteNonQuery("update mvc_news set classid=" + classid + ",infoid=" + infoidvalue + " where id=" + inpartid, null);
        }

        /// <summary>
        /// 保存文章副本在新闻网站上的网址
        /// </summary>
        public void Update_Info(string infourl, int mvcbllnewsid)
        {
            DBIP.ExecuteNonQuery("update mvc_info set infourl=@infourl where id=@id", Mvc_info.Parms("infourl", infourl, mvcbllnewsid));
        }

        /// <summary>
        /// 新闻网站上文章的网址 (相对新闻网站): {分类目录}/yyyyMMdd/{id}.html
        /// </summary>
        public string detail(string classen, string addtime, int id, int type, int mode)
        {
            // type and mode do not affect the result. For example, id 15 ends in "/15.html", after
            // eight digits of year, month and day.
            return classen + "/" + Fun.Totime(addtime).ToString("yyyyMMdd") + "/" + id + ".html";
        }
    }
}
