using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using System.Collections.Generic;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 友情链接 (e_link)
    /// </summary>
    public class E_linkbll
    {
        /// <summary>
        /// Parameters must stay in this order, because the assignments below set them by index 0 to
        /// 5. Insert passes id 0, which its statement never reads.
        /// </summary>
        private static SqlParameter[] Parms(string linkname, string linkurl, string linklogo, int linktype, int linkpage, int id)
        {
            SqlParameter[] parms = {
                new SqlParameter("@linkname", SqlDbType.NVarChar, 100),
                new SqlParameter("@linkurl", SqlDbType.NVarChar, 255),
                new SqlParameter("@linklogo", SqlDbType.NVarChar, 255),
                new SqlParameter("@linktype", SqlDbType.Int),
                new SqlParameter("@linkpage", SqlDbType.Int),
                new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = linkname;
            parms[1].Value = linkurl;
            parms[2].Value = linklogo;
            parms[3].Value = linktype;
            parms[4].Value = linkpage;
            parms[5].Value = id;
            return parms;
        }

        /// <summary>
        /// 添加链接: linktype 为链接类型, linkpage 为显示页面
        /// </summary>
        public void Insert(string name, string url, string pic, int linktype, int linkpage)
        {
            DB.ExecuteNonQuery("insert into e_link (linkname,linkurl,linklogo,linktype,linkpage,addtime) values (@linkname,@linkurl,@linklogo,@linktype,@linkpage,getdate())",
                Parms(name, url, pic, linktype, linkpage, 0));
        }

        /// <summary>
        /// 修改链接
        /// </summary>
        public void Update(string linkname, string linkurl, string linklogo, int linktype, int linkpage, int id)
        {
            DB.ExecuteNonQuery("update e_link set linkname=@linkname,linkurl=@linkurl,linklogo=@linklogo,linktype=@linktype,linkpage=@linkpage where id=@id",
                Parms(linkname, linkurl, linklogo, linktype, linkpage, id));
        }

        /// <summary>
        /// 删除链接
        /// </summary>
        public void Del(int id)
        {
            SqlParameter[] parms = { new SqlParameter("@id", SqlDbType.Int) };
            parms[0].Value = id;
            DB.ExecuteNonQuery("delete from e_link where id=@id", parms);
        }

        /// <summary>
        /// 前 topnum 个链接; linktype, linkpage 为 0 时不限
        /// </summary>
        public List<E_link> linklist(int topnum, int linktype, int linkpage)
        {
            // A linktype or linkpage of 0 makes its "or 0=0" branch true, which drops that filter.
            // For example, linktype 0 with linkpage 2 returns the page-2 links of every type. Rows
            // come in id order.
            string sql = "select top " + topnum + " * from e_link where (linktype=" + linktype + " or " + linktype + "=0) and (linkpage=" + linkpage + " or " + linkpage + "=0) order by id";
            List<E_link> list = new List<E_link>();
            foreach (DataRow dr in DB.ExecuteReader(sql).Rows)
            {
                // Linkpage is not copied into the model.
                list.Add(new E_link { Id = Fun.Toint(dr["id"]), Linkname = dr["linkname"].ToString(), Linkurl = dr["linkurl"].ToString(), Linklogo = dr["linklogo"].ToString(), Linktype = Fun.Toint(dr["linktype"]) });
            }
            return list;
        }

        /// <summary>
        /// 点击数加 1
        /// </summary>
        public static void Updatehits(int linkid)
        {
            // The increment is done inside the single update, so each click adds one to the stored
            // value.
            DB.ExecuteNonQuery("update e_link set hits=hits+1 where id=" + linkid);
        }
    }
}
