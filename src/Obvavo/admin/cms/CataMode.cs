/*
 * Plain data holder with six readable and settable string properties and no logic of its own.
 */
namespace Obvavo.admin.cms
{
    public class CataMode
    {
        public string clAss { get; set; }
        public string classifyCode { get; set; }
        public string layerCode { get; set; }
        public string typeCode { get; set; }
        public string name { get; set; }

        public string type { get; set; }
    }
}
