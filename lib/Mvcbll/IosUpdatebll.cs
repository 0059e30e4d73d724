using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// iOS 客户端的新版本 (Config/53bknet.config 的 IosVersion, IosUrl, IosDes)
    /// </summary>
    public static class IosUpdatebll
    {
        public static IosUpdate Get()
        {
            return new IosUpdate { Version = Fun.Setting("IosVersion"), Url = Fun.Setting("IosUrl"), Des = Fun.Setting("IosDes") };
        }
    }
}
