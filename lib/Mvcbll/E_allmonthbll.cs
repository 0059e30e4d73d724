using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 有刊期的年月 (e_allmonth)
    /// </summary>
    public class E_allmonthbll
    {
        /// <summary>
        /// 加入年月 (已有时不加)
        /// </summary>
        public void Insert(int nowyear, int nowmonth)
        {
            DB.ExecuteNonQuery("insert into e_allmonth (cyear,cmonth) select " + nowyear + "," + nowmonth + " where not exists (select id from e_allmonth where cyear=" + nowyear + " and cmonth=" + nowmonth + ")");
        }
    }
}
