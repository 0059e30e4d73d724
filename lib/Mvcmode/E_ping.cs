using System;

namespace Mvcmode
{
    /// <summary>
    /// 评论 (e_ping); Typeid 为回复的评论 id
    /// </summary>
    public class E_ping
    {
        public int Id { get; set; }
        public string Plsign { get; set; }
        public string Pldetail { get; set; }
        public int Plgood { get; set; }
        public int Point { get; set; }
        /// <summary>
        /// Typeid holds the parent comment id for a reply; JqueryController.Plgood updates Plgood
        /// by comment Id.
        /// </summary>
        public int Typeid { get; set; }
        public DateTime Addtime { get; set; }
        public bool Isshen { get; set; }
    }
}
