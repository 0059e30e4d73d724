using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>
    /// 收费阅读的规则 (Config/53bknet.config 的 FeeAllNum, FeeLastNum, FeeLastDay):
    /// 往期 AllNum 版以后, 最新一期 LastNum 版以后, 往期中 LastDay 天以前的要登录或付费; -1 为全部
    /// </summary>
    public class FeeConfig
    {
        public int AllNum { get; set; }
        public int LastNum { get; set; }
        public int LastDay { get; set; }

        public static FeeConfig Feesetting
        {
            get { return new FeeConfig { AllNum = Fun.Toint(Fun.Setting("FeeAllNum")), LastNum = Fun.Toint(Fun.Setting("FeeLastNum")), LastDay = Fun.Toint(Fun.Setting("FeeLastDay")) }; }
        }
    }
}
