namespace Mvccom
{
    /// <summary>
    /// 大文件上传组件
    /// </summary>
    public static class Bigfile
    {
        /// <summary>
        /// 大文件上传组件 (IIS 的 ISAPI 筛选器) 是否可用: 本版本没有该组件
        /// </summary>
        public static bool IsISAPI
        {
            get { return false; }
        }
    }
}
