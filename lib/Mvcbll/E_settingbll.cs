using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 网站设置 (e_setting 第 1 行)
    /// </summary>
    public class Sitesetting
    {
        public string Sitename { get; set; }
        public int E_type { get; set; }
        public string E_style { get; set; }
        public string M_style { get; set; }
        public string Editor { get; set; }
        public int Pwidth { get; set; }
        public int Pheight { get; set; }
        public int Mwidth { get; set; }
        public int Qualitynum { get; set; }
        public int Isping { get; set; }
        public int Ismobile { get; set; }
        public int Isfee { get; set; }
        public int Iscms { get; set; }
        public int Isintime { get; set; }
        public int Isuserlogin { get; set; }
        /// <summary>
        /// 期数按日期排序 (issort)
        /// </summary>
        public int Isdatesort { get; set; }
    }

    /// <summary>
    /// 网站设置 (e_setting), 缓存在 HttpRuntime.Cache
    /// </summary>
    public class E_settingbll
    {
        private const string Cachename = "sitesetting";

        /// <summary>
        /// bit 或 int 列转为整数
        /// </summary>
        public static int Int(object value)
        {
            // bit columns arrive as bool; any other value goes through Fun.Toint.
            return value is bool ? ((bool)value ? 1 : 0) : Fun.Toint(value);
        }

        /// <summary>
        /// 当前设置, 没有设置行时为 null
        /// </summary>
        public static Sitesetting Sitesetting
        {
            get
            {
                // The entry stays until Update_admin removes it or the runtime evicts it. After
                // that, the next read reloads it from row 1.
                Sitesetting model = HttpRuntime.Cache[Cachename] as Sitesetting;
                if (model == null)
                {
                    DataRow dr = DB.ExeDataRow("select * from e_setting where id=1", null);
                    if (dr == null)
                    {
                        // A missing row is not cached, so every read queries again until setup is
                        // done. Issetup depends on this null.
                        return null;
                    }
                    model = new Sitesetting
                    {
                        Sitename = dr["sitename"].ToString(),
                        E_type = Int(dr["e_type"]),
                        E_style = dr["e_style"].ToString(),
                        M_style = dr["m_style"].ToString(),
                        Editor = dr["editor"].ToString(),
                        Pwidth = Int(dr["pwidth"]),
                        Pheight = Int(dr["pheight"]),
                        Mwidth = Int(dr["mwidth"]),
                        Qualitynum = Int(dr["qualitynum"]),
                        Isping = Int(dr["isping"]),
                        Ismobile = Int(dr["ismobile"]),
                        Isfee = Int(dr["isfee"]),
                        Iscms = Int(dr["iscms"]),
                        Isintime = Int(dr["isintime"]),
                        Isuserlogin = Int(dr["isuserlogin"]),
                        Isdatesort = Int(dr["isdatesort"])
                    };
                    HttpRuntime.Cache.Insert(Cachename, model);
                }
                return model;
            }
        }

        /// <summary>
        /// 还没有安装 (没有网站设置)
        /// </summary>
        public static bool Issetup
        {
            get { return Sitesetting == null; }
        }

        /// <summary>
        /// 后台修改网站设置; mulattr 中的 iscms, isintime, isuserlogin, isdatesort 同时写入各自的列. 清除缓存
        /// </summary>
        public void Update_admin(string sitename, string sitedom, int e_type, int mwidth, string e_style, string m_style, string logo, int logotype, int issort, string icp, string declaration, int iscopy, int copytype, int isping, int isshen, int ismobile, int isfee, int pwidth, int pheight, string defaultpage, string editor, int qualitynum, string mulattr, int id)
        {
            Dictionary<string, object> set = new Dictionary<string, object> {
                { "sitename", sitename }, { "sitedom", sitedom }, { "e_type", e_type }, { "mwidth", mwidth }, { "e_style", e_style }, { "m_style", m_style },
                { "logo", logo }, { "logotype", logotype }, { "issort", issort }, { "icp", icp }, { "declaration", declaration }, { "iscopy", iscopy },
                { "copytype", copytype }, { "isping", isping }, { "isshen", isshen }, { "ismobile", ismobile }, { "isfee", isfee }, { "pwidth", pwidth },
                { "pheight", pheight }, { "defaultpage", defaultpage }, { "editor", editor }, { "qualitynum", qualitynum }, { "mulattr", mulattr } };
            // mulattr has the form "name:value,name:value". Entries without a colon, and names
            // other than these four, are ignored. A name that appears more than once takes its
            // last value.
            foreach (string[] attr in mulattr.Split(',').Select(a => a.Split(':')))
            {
                if (attr.Length > 1 && (attr[0] == "iscms" || attr[0] == "isintime" || attr[0] == "isuserlogin" || attr[0] == "isdatesort"))
                {
                    set[attr[0]] = Fun.Toint(attr[1]);
                }
            }
            // Column names come only from the fixed keys above, and the values are bound. A null
            // value is sent as "".
            DB.ExecuteNonQuery("update e_setting set " + string.Join(",", set.Keys.Select(k => k + "=@" + k)) + " where id=" + id,
                set.Select(kv => new SqlParameter("@" + kv.Key, kv.Value ?? "")).ToArray());
            // This is removed after the update so the next Sitesetting read loads the new values.
            HttpRuntime.Cache.Remove(Cachename);
        }
    }
}
