using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// Android 客户端的新版本 (Config/53bknet.config 的 AndroidVersion, AndroidUrl, AndroidDes)
    /// </summary>
    public static class AndroidUpdatebll
    {
        public static AndroidUpdate Get()
        {
            return new AndroidUpdate { Version = Fun.Setting("AndroidVersion"), Url = Fun.Setting("AndroidUrl"), Des = Fun.Setting("AndroidDes") };
        }
    }
}
