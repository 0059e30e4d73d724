namespace FeiShareLibrary
{
    /// <summary>
    /// 本版本的授权信息 (每个客户的版本编译时写入)
    /// </summary>
    public static class Data
    {
        /// <summary>
        /// 授权的报刊名称
        /// </summary>
        public static string Bkname
        {
            get { return "示例新闻快报"; }
        }

        /// <summary>
        /// 版本: 0 免费版, 3 增强版以上可用收费和跨域采集
        /// </summary>
        public static int ProductType
        {
            get { return 0; }
        }

        /// <summary>
        /// 产品: 1 电脑版报纸, 2 手机版报纸, 5 电子杂志, 6 手机版杂志
        /// </summary>
        public static int PriceType
        {
            get { return 1; }
        }

        /// <summary>
        /// 程序版本
        /// </summary>
        public static string AppVersion
        {
            get { return "6.0.5"; }
        }

        /// <summary>
        /// 配置文件中的授权码 (SN)
        /// </summary>
        public static string Key
        {
            get { return Fun.Setting("Key"); }
        }

        /// <summary>
        /// 按报刊名称计算出的授权码
        /// </summary>
        public static string KeyReal
        {
            get { return Fun.Md5("53bknet:" + Bkname + ":" + ProductType + ":" + PriceType).ToUpper(); }
        }

        /// <summary>
        /// 默认图片 (没有上传图片时的标志图, 相对网站目录): 不转换, 不删除
        /// </summary>
        public static string Defautlogo
        {
            get { return "images/logo.png"; }
        }

        /// <summary>
        /// 授权码在缓存中的名称
        /// </summary>
        public static string ProductCachename
        {
            get { return "53bkproductkey"; }
        }
    }
}
