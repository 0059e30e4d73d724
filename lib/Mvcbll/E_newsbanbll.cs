/*
 * Returns the ids of the pages an article appears on as one comma-separated string, in row id
 * order. An article on no page gives an empty string.
 */
using System.Collections.Generic;
using System.Data;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 文章所在的版面 (e_newsban)
    /// </summary>
    public class E_newsbanbll
    {
        /// <summary>
        /// 文章所在版面的 id, 逗号分隔
        /// </summary>
        public string Editionids(int id)
        {
            List<string> ids = new List<string>();
            foreach (DataRow dr in DB.ExecuteReader("select editionid from e_newsban where newsid=" + id + " order by id").Rows)
            {
                ids.Add(dr[0].ToString());
            }
            return string.Join(",", ids);
        }
    }
}
