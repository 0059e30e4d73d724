/*
 * Plain data for one article as the site and API read it, with no logic of its own. Issuedate and
 * Edittime are non-nullable DateTime, so an unset one reads as DateTime.MinValue, while unset
 * strings stay null and unset counts such as Hits and Goods stay 0.
 */
using System;

namespace Mvcmode
{
    /// <summary>
    /// 文章 (e_news 与内容 mvc_info); Id 为 e_news.id, Infoid 为 mvc_info.id
    /// </summary>
    public class E_news
    {
        public int Id { get; set; }
        public int Infoid { get; set; }
        public int Qiid { get; set; }
        /// <summary>
        /// Held as a single string rather than a list; callers split it themselves.
        /// </summary>
        public string Editionids { get; set; }
        public DateTime Issuedate { get; set; }
        public string Classname { get; set; }
        public string Jiantitle { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Content { get; set; }
        public string Author { get; set; }
        public string Reporter { get; set; }
        public string Editer { get; set; }
        public string Auditor { get; set; }
        public string Keywords { get; set; }
        public int Hits { get; set; }
        public int Goods { get; set; }
        public DateTime Edittime { get; set; }
        public string Tvurl { get; set; }
        public bool Isrefer { get; set; }
        public string Referurl { get; set; }
        public string Prelink { get; set; }
        public string Nextlink { get; set; }
        public string Pretitle { get; set; }
        public string Nexttitle { get; set; }
        public string Froms { get; set; }
        public string Fromsurl { get; set; }
        public string Picsmall { get; set; }
        /// <summary>
        /// 文档接口 (GZ) 中的文档编码
        /// </summary>
        public string Doccode { get; set; }
    }
}
