namespace Mvcmode
{
    /// <summary>
    /// 友情链接 (e_link)
    /// </summary>
    public class E_link
    {
        /// <summary>
        /// Linkcount raises the hit count of the link whose Id is given as the linkid query value.
        /// </summary>
        public int Id { get; set; }
        public string Linkname { get; set; }
        public string Linkurl { get; set; }
        public string Linklogo { get; set; }
        public int Linktype { get; set; }
    }
}
