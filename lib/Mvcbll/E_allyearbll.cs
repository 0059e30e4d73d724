/*
 * Reads and records the years that have issues, using the e_allyear table. GetAllyear returns each
 * distinct year, newest first, and the type argument plays no part in its query. Insert adds a
 * year only when no row holds it yet.
 */
using System.Collections.Generic;
using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 有刊期的年份 (e_allyear)
    /// </summary>
    public class E_allyearbll
    {
        /// <summary>
        /// 所有年份, 从近到远
        /// </summary>
        public static List<E_allyear> GetAllyear(int type)
        {
            List<E_allyear> list = new List<E_allyear>();
            foreach (DataRow dr in DB.ExecuteReader("select distinct cyear from e_allyear order by cyear desc").Rows)
            {
                // Only the single cyear column is read, so each model has nothing but Cyear set.
                list.Add(new E_allyear { Cyear = Fun.Toint(dr[0]) });
            }
            return list;
        }

        /// <summary>
        /// 加入年份 (已有时不加)
        /// </summary>
        public void Insert(int nowyear)
        {
            // The not-exists guard turns a repeat call with the same year into a no-op.
            DB.ExecuteNonQuery("insert into e_allyear (cyear) select " + nowyear + " where not exists (select id from e_allyear where cyear=" + nowyear + ")");
        }
    }
}
