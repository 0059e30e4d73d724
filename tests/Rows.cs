using System.Collections.Generic;
using FeiShareLibrary;

namespace Obvavo.Tests
{
    /// <summary>
    /// 测试数据: 插入一行, 读一个值, 表单字段
    /// </summary>
    public static class Rows
    {
        /// <summary>
        /// 执行 insert, 返回新行的 id
        /// </summary>
        public static int Insert(string sql)
        {
            // The identity select is appended so the scalar is the new row's id; the sql must be a
            // single insert.
            return DB.ExecuteScalar(sql + ";select @@identity");
        }

        public static string Cell(string sql)
        {
            return DB.ExecuteReader(sql).Rows[0][0].ToString();
        }

        /// <summary>
        /// 名称, 值, 名称, 值 ... 的表单字段
        /// </summary>
        public static Dictionary<string, string> Form(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // An odd count throws on pairs[i + 1]; a repeated name keeps its last value.
                form[pairs[i]] = pairs[i + 1];
            }
            return form;
        }
    }
}
