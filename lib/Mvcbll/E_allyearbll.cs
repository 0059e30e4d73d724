using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 有刊期的年份 (e_allyear)
    /// </summary>
    public class E_allyearbll
    {
        /// <summary>
        /// 加入年份 (已有时不加)
        /// </summary>
        public void Insert(int nowyear)
        {
            DB.ExecuteNonQuery("insert into e_allyear (cyear) select " + nowyear + " where not exists (select id from e_allyear where cyear=" + nowyear + ")");
        }
    }
}
