/*
 * Builds an HTML pager line for admin lists: the totals, first and previous links past page 1,
 * page numbers around the current one (bold and unlinked), then next and last links before the
 * final page.
 */
using System.Text;

namespace Mvccom
{
    /// <summary>
    /// 后台列表的分页链接: 页码参数 pg, 总数参数 tl
    /// </summary>
    public class Showpage
    {
        /// <param name="pageurl">列表页</param>
        /// <param name="pagecount">总页数</param>
        /// <param name="total">总记录数</param>
        /// <param name="page">当前页</param>
        /// <param name="pagesize">每页记录数</param>
        /// <param name="more">其他参数, 可以不以 &amp;amp; 开始</param>
        public string morepages(string pageurl, int pagecount, int total, int page, int pagesize, string more)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("共 " + total + " 条记录 每页 " + pagesize + " 条 第 " + page + "/" + pagecount + " 页 ");
            // A null more throws here. An empty more, or one starting with &, is appended as is;
            // anything else gets &amp; first. url ends in pg= so each link only appends a page
            // number.
            string url = pageurl + "?tl=" + total + (more == "" || more.StartsWith("&") ? more : "&amp;" + more) + "&amp;pg=";
            if (page > 1)
            {
                sb.Append("<a href=\"" + url + "1\">首页</a> <a href=\"" + url + (page - 1) + "\">上一页</a> ");
            }
            // The window runs from page-4 to page+4, clipped to 1..pagecount: page 2 of 20 lists
            // pages 1 to 6.
            for (int i = page - 4; i <= page + 4; i++)
            {
                if (i >= 1 && i <= pagecount)
                {
                    sb.Append(i == page ? "<b>" + i + "</b> " : "<a href=\"" + url + i + "\">" + i + "</a> ");
                }
            }
            if (page < pagecount)
            {
                sb.Append("<a href=\"" + url + (page + 1) + "\">下一页</a> <a href=\"" + url + pagecount + "\">尾页</a>");
            }
            return sb.ToString();
        }
    }
}
