/*
 * Reads and maintains an issue's directory tree in e_qiclass, where each row has a parent id and a
 * derived parent path. Path rebuilding is handed to E_pageclassbll.Parentpath. Update_Parentpath
 * repairs a copied issue: it maps parent ids by position from the source issue, then rebuilds
 * paths from the shallowest rows down.
 */
using System.Collections.Generic;
using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 期目录 (e_qiclass)
    /// </summary>
    public class E_qiclassbll
    {
        /// <summary>
        /// 一期中上级为 parentid 的前 topnum 个目录 (0 为全部)
        /// </summary>
        public List<E_qiclass> e_qiclass_list(int qiid, int parentid, int depth, int topnum)
        {
            List<E_qiclass> list = new List<E_qiclass>();
            // A topnum of 0 or less leaves out the TOP clause and returns every child. Ordering by
            // sortid, then id, fixes the order.
            foreach (DataRow dr in DB.ExecuteReader("select " + (topnum > 0 ? "top " + topnum : "") + " id,classname from e_qiclass where qiid=" + qiid + " and parentid=" + parentid + " order by sortid,id").Rows)
            {
                list.Add(new E_qiclass { Id = Fun.Toint(dr["id"]), Classname = dr["classname"].ToString() });
            }
            return list;
        }

        /// <summary>
        /// 本期是否已有目录
        /// </summary>
        public static bool Isqiclass(int qiid)
        {
            return DB.ExecuteScalar("select count(id) from e_qiclass where qiid=" + qiid) > 0;
        }

        /// <summary>
        /// 是否有下级目录
        /// </summary>
        public static bool Ischildclass(int id, int qiid)
        {
            return DB.ExecuteScalar("select count(id) from e_qiclass where parentid=" + id + " and qiid=" + qiid) > 0;
        }

        /// <summary>
        /// 最新添加的目录 id
        /// </summary>
        public int Maxid()
        {
            return DB.ExecuteScalar("select max(id) from e_qiclass");
        }

        /// <summary>
        /// 重算目录的上级路径
        /// </summary>
        public void UpdateParentpath(int maxid)
        {
            E_pageclassbll.Parentpath("e_qiclass", maxid);
        }

        private static List<int> Ids(string where)
        {
            List<int> ids = new List<int>();
            // Ordering by id makes list position follow insertion order, and Update_Parentpath
            // relies on that to pair each copy with its source.
            foreach (DataRow dr in DB.ExecuteReader("select id from e_qiclass where " + where + " order by id").Rows)
            {
                ids.Add(Fun.Toint(dr[0]));
            }
            return ids;
        }

        /// <summary>
        /// 从别的期复制来的目录: 上级 id 按复制的顺序换成本期的目录, 再重算上级路径
        /// </summary>
        public void Update_Parentpath(int ele_qiid)
        {
            List<int> ids = Ids("qiid=" + ele_qiid);
            foreach (int id in ids)
            {
                int parentid = DB.ExecuteScalar("select parentid from e_qiclass where id=" + id);
                // A parent outside this issue's ids still points into the source issue.
                if (parentid > 0 && !ids.Contains(parentid))
                {
                    List<int> from = Ids("qiid=(select qiid from e_qiclass where id=" + parentid + ")");
                    // The parent's index among the source issue's ids picks the copy at the same
                    // index. For source ids 10, 11 and 12 and copies 20, 21 and 22, parent 11
                    // becomes 21.
                    DB.ExecuteNonQuery("update e_qiclass set parentid=" + ids[from.IndexOf(parentid)] + " where id=" + id);
                }
            }
            // Ordering by depth rebuilds parents before their children, so each child reads a
            // parent path that is already updated.
            foreach (DataRow dr in DB.ExecuteReader("select id from e_qiclass where qiid=" + ele_qiid + " order by depth,id").Rows)
            {
                UpdateParentpath(Fun.Toint(dr[0]));
            }
        }
    }
}
