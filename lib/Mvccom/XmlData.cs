/*
 * Gathers API parameters by name in key order and serializes them with Json.NET as one JSON object
 * in that order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mvccom
{
    /// <summary>
    /// 接口的参数, 按参数名排序
    /// </summary>
    public class XmlData
    {
        private readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public void SetValue(string key, object value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by a caller show up in ToJson.
        /// </summary>
        public SortedDictionary<string, object> GetValues()
        {
            return values;
        }

        /// <summary>
        /// 参数的 JSON 对象
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(values);
        }
    }
}
