using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>
    /// 版面 (e_eachedition, 版面名称 Pagename 取自 e_pageclass); Pagelink 为版面网址, Prelink/Nextlink 为上一版/下一版网址 (no 为没有); Newslist 为版面上的文章 (接口用)
    /// </summary>
    public class E_eachedition
    {
        public int Id { get; set; }
        public int Numberid { get; set; }
        public string Pagename { get; set; }
        public string Pagetitle { get; set; }
        public string Pagepic { get; set; }
        public string Pagepdf { get; set; }
        public string Pagemap { get; set; }
        public int Ismany { get; set; }
        public string Prelink { get; set; }
        public string Nextlink { get; set; }
        public string Pagelink { get; set; }
        public string Endlink { get; set; }
        public List<E_news> Newslist { get; set; }
    }
}
