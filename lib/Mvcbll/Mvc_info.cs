using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 文章内容 (mvc_info)
    /// </summary>
    public class Mvc_info
    {
        /// <summary>
        /// 点击数加 1
        /// </summary>
        public static void Updatehits(int infoid)
        {
            DB.ExecuteNonQuery("update mvc_info set hits=hits+1 where id=" + infoid);
        }

        /// <summary>
        /// 点赞数加 1
        /// </summary>
        public static void Updategood(int infoid)
        {
            DB.ExecuteNonQuery("update mvc_info set goods=isnull(goods,0)+1 where id=" + infoid);
        }
    }
}
