/*
 * Reads and edits reading packages in e_package. Every reader goes through the private List query,
 * which sorts by sortid and works out each package's reading window. The window is either the
 * fixed dates in pfixed or a span around today from daypre and daynext. Insert and Update share
 * one parameter builder, and Del refuses a package that any order still uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// 阅读套餐 (e_package); pfixed 为 "开始日期,结束日期" 或空
    /// </summary>
    public class E_packagebll
    {
        /// <summary>
        /// 套餐, 没有时 Id 为 0
        /// </summary>
        public static E_package Getpackage(int id)
        {
            // A missing id gives an empty model with Id 0 instead of null.
            List<E_package> list = List("id=" + id);
            return list.Count > 0 ? list[0] : new E_package();
        }

        /// <summary>
        /// 逗号分隔的 packageids 中的套餐
        /// </summary>
        public static List<E_package> GetPackageList(string packageids)
        {
            // Each item passes through Fun.Toint before being joined back, so the in list holds
            // only numbers. Prepending "" turns a null argument into an empty string before Split.
            return List("id in (" + string.Join(",", Array.ConvertAll(("" + packageids).Split(','), Fun.Toint)) + ")");
        }

        /// <summary>
        /// 所有套餐 (前台选择套餐)
        /// </summary>
        public static List<E_package> GetPackageList()
        {
            return List("1=1");
        }

        private static List<E_package> List(string where)
        {
            List<E_package> list = new List<E_package>();
            foreach (DataRow dr in DB.ExecuteReader("select * from e_package where " + where + " order by sortid", null).Rows)
            {
                // A pfixed of "start,end" splits into two parts. An empty or single-value pfixed
                // gives one part, and the window is then taken from today.
                string[] fixeds = dr["pfixed"].ToString().Split(',');
                int daypre = Fun.Toint(dr["daypre"]), daynext = Fun.Toint(dr["daynext"]);
                list.Add(new E_package
                {
                    Id = Fun.Toint(dr["id"]),
                    Pname = dr["pname"].ToString(),
                    Pfee = Convert.ToDecimal(dr["pfee"]),
                    Pdes = dr["pdes"].ToString(),
                    Daypre = daypre,
                    Daynext = daynext,
                    Pfixed = dr["pfixed"].ToString(),
                    Startdate = fixeds.Length > 1 ? fixeds[0] : DateTime.Today.AddDays(-daypre).ToString("yyyy-MM-dd"),
                    Enddate = fixeds.Length > 1 ? fixeds[1] : DateTime.Today.AddDays(daynext).ToString("yyyy-MM-dd")
                });
            }
            return list;
        }

        /// <summary>
        /// Builds all nine parameters in one place so Insert and Update name them alike; types are
        /// inferred from the values.
        /// </summary>
        private static SqlParameter[] Parms(string pname, decimal pfee, string pdes, int daypre, string daypredes, int daynext, string daynextdes, string pfixed, int sortid)
        {
            return new[] {
                new SqlParameter("@pname", pname), new SqlParameter("@pfee", pfee), new SqlParameter("@pdes", pdes),
                new SqlParameter("@daypre", daypre), new SqlParameter("@daypredes", daypredes), new SqlParameter("@daynext", daynext),
                new SqlParameter("@daynextdes", daynextdes), new SqlParameter("@pfixed", pfixed), new SqlParameter("@sortid", sortid)};
        }

        /// <summary>
        /// 添加套餐
        /// </summary>
        public void Insert(string pname, decimal pfee, string pdes, int daypre, string daypredes, int daynext, string daynextdes, string pfixed, int sortid)
        {
            DB.ExecuteNonQuery("insert into e_package (pname,pfee,pdes,daypre,daypredes,daynext,daynextdes,pfixed,sortid) values (@pname,@pfee,@pdes,@daypre,@daypredes,@daynext,@daynextdes,@pfixed,@sortid)",
                Parms(pname, pfee, pdes, daypre, daypredes, daynext, daynextdes, pfixed, sortid));
        }

        /// <summary>
        /// 修改套餐
        /// </summary>
        public void Update(int id, string pname, decimal pfee, string pdes, int daypre, string daypredes, int daynext, string daynextdes, string pfixed, int sortid)
        {
            DB.ExecuteNonQuery("update e_package set pname=@pname,pfee=@pfee,pdes=@pdes,daypre=@daypre,daypredes=@daypredes,daynext=@daynext,daynextdes=@daynextdes,pfixed=@pfixed,sortid=@sortid where id=" + id,
                Parms(pname, pfee, pdes, daypre, daypredes, daynext, daynextdes, pfixed, sortid));
        }

        /// <summary>
        /// 删除套餐; 有订单用它时不删除, 返回 0; 删除了返回 1
        /// </summary>
        public int Del(int id)
        {
            // Any order row pointing at the package, paid or not, blocks the delete and returns 0.
            if (DB.ExecuteScalar("select count(id) from e_order where packageid=" + id) > 0)
            {
                return 0;
            }
            DB.ExecuteNonQuery("delete from e_package where id=" + id);
            // Returns 1 even when no row had that id, because the delete's own count is not used.
            return 1;
        }
    }
}
