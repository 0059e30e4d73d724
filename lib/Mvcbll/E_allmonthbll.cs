/*
 * Keeps the list of year-month pairs stored in e_allmonth. GetAllmonth reads the distinct pairs in
 * whatever order the database returns. ComparerClass sorts those pairs by month alone, and Insert
 * adds a pair only if it is not already stored.
 */
using System.Collections.Generic;
using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 有刊期的年月 (e_allmonth)
    /// </summary>
    public class E_allmonthbll
    {
        /// <summary>
        /// 所有年月
        /// </summary>
        public static List<E_allmonth> GetAllmonth()
        {
            List<E_allmonth> list = new List<E_allmonth>();
            // distinct hides duplicate rows; with no order by, the order of the list is up to the
            // database.
            foreach (DataRow dr in DB.ExecuteReader("select distinct cyear,cmonth from e_allmonth").Rows)
            {
                list.Add(new E_allmonth { Cyear = Fun.Toint(dr[0]), Cmonth = Fun.Toint(dr[1]) });
            }
            return list;
        }

        /// <summary>
        /// 按月份排序
        /// </summary>
        public class ComparerClass : IComparer<E_allmonth>
        {
            public int Compare(E_allmonth x, E_allmonth y)
            {
                // Only months are compared, so 2023-05 and 2024-05 compare as equal (0).
                return x.Cmonth.CompareTo(y.Cmonth);
            }
        }

        /// <summary>
        /// 加入年月 (已有时不加)
        /// </summary>
        public void Insert(int nowyear, int nowmonth)
        {
            // One insert-select guarded by not exists: for nowyear 2024 and nowmonth 5, the row
            // (2024,5) is added only if no row with those values exists.
            DB.ExecuteNonQuery("insert into e_allmonth (cyear,cmonth) select " + nowyear + "," + nowmonth + " where not exists (select id from e_allmonth where cyear=" + nowyear + " and cmonth=" + nowmonth + ")");
        }
    }
}
