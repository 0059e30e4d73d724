/*
 * Runs SQL Server commands through SqlClient against a connection string that is named by a config
 * key. SqlHelper opens a new connection for each call in Command. It then either hands back an
 * open reader, whose closing also closes the connection, or runs the command and disposes the
 * connection before returning. DB and DBIP are static front ends over one SqlHelper each, bound to
 * "Connstr" and "ConnstrIP"; their overloads pass null parameters and a zero timeout. Pagedr
 * builds a ROW_NUMBER query from SQL fragments the caller supplies, so it fetches only one page of
 * rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace FeiShareLibrary
{
    /// <summary>
    /// 数据库访问: 一个连接字符串上的 SqlClient 操作 (DB 用主库, DBIP 用新闻网站/旧数据库)
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// Passed to Fun.Setting on every command, so each new call picks up the current connection
        /// string.
        /// </summary>
        private readonly string connkey;

        public SqlHelper(string connkey)
        {
            this.connkey = connkey;
        }

        /// <summary>
        /// Returns a command whose connection is already open; the caller owns that connection and
        /// must close it.
        /// </summary>
        private SqlCommand Command(string sql, SqlParameter[] cmdParms, int timeout)
        {
            SqlConnection conn = new SqlConnection(Fun.Setting(connkey));
            SqlCommand cmd = new SqlCommand(sql, conn);
            // Zero or a negative value keeps SqlCommand's default timeout.
            if (timeout > 0)
            {
                cmd.CommandTimeout = timeout;
            }
            if (cmdParms != null)
            {
                foreach (SqlParameter parm in cmdParms)
                {
                    // A C# null is swapped for DBNull.Value so that the parameter is sent as SQL
                    // NULL and not treated as missing.
                    if (parm.Value == null)
                    {
                        parm.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parm);
                }
            }
            conn.Open();
            return cmd;
        }

        /// <summary>
        /// 返回 DataReader, 关闭 DataReader 时关闭连接
        /// </summary>
        public SqlDataReader DataReader(string sql, SqlParameter[] cmdParms, int timeout)
        {
            // With CloseConnection the connection lives as long as the reader, so the caller must
            // dispose the reader to release it.
            SqlCommand cmd = Command(sql, cmdParms, timeout);
            try
            {
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // If ExecuteReader throws, there is no reader to close the connection, so it is
                // closed here before the exception is rethrown.
                cmd.Connection.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行 SQL, 返回影响的行数
        /// </summary>
        public int ExecuteNonQuery(string sql, SqlParameter[] cmdParms, int timeout)
        {
            using (SqlCommand cmd = Command(sql, cmdParms, timeout))
            using (cmd.Connection)
            {
                int rows = cmd.ExecuteNonQuery();
                // Clearing detaches the parameters so the same SqlParameter objects can be added
                // to another command; a parameter can belong to only one collection at a time.
                cmd.Parameters.Clear();
                return rows;
            }
        }

        /// <summary>
        /// 第一行第一列转为整数, 没有时为 0
        /// </summary>
        public int ExecuteScalar(string sql, SqlParameter[] cmdParms)
        {
            using (SqlCommand cmd = Command(sql, cmdParms, 0))
            using (cmd.Connection)
            {
                object obj = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                // ExecuteScalar returns null when there is no row, which Fun.Toint turns into 0,
                // as the summary states.
                return Fun.Toint(obj);
            }
        }

        /// <summary>
        /// 查询结果填入 DataSet
        /// </summary>
        public DataSet ExecuteDataset(string sql, SqlParameter[] cmdParms)
        {
            using (SqlCommand cmd = Command(sql, cmdParms, 0))
            using (cmd.Connection)
            {
                DataSet ds = new DataSet();
                // The connection is already open, so Fill leaves it open and the using statements
                // close it.
                new SqlDataAdapter(cmd).Fill(ds);
                cmd.Parameters.Clear();
                return ds;
            }
        }

        /// <summary>
        /// 分页查询: table 可以是连接表达式, where 不含 where, ordertype 1 为降序, pageindex 从 1 开始
        /// </summary>
        public SqlDataReader Pagedr(string table, string fields, string orderfield, int pagesize, int pageindex, int ordertype, string where, string keyfield)
        {
            // With orderfield "addtime", ordertype 1 and keyfield "id", the order becomes "addtime
            // desc,id desc". The key breaks ties, so rows with equal order values keep a stable
            // position and pages don't overlap.
            string order = orderfield + (ordertype == 1 ? " desc" : " asc");
            if (keyfield != "" && keyfield != orderfield)
            {
                order = order + "," + keyfield + (ordertype == 1 ? " desc" : " asc");
            }
            // An empty filter becomes "1=1" so the " where " appended below always has a
            // condition.
            if (where == null || where.Trim() == "")
            {
                where = "1=1";
            }
            // Page numbers below 1 read the first page; there is no upper limit, and a page past
            // the end returns no rows.
            if (pageindex < 1)
            {
                pageindex = 1;
            }
            // The row range for pagesize 20 and pageindex 3 is "between 41 and 60". The table,
            // fields, where and order text are spliced in as given, with no parameters.
            string sql = "select * from (select row_number() over (order by " + order + ") as rownum," + fields + " from " + table +
                " where " + where + ") as t where rownum between " + ((pageindex - 1) * pagesize + 1) + " and " + (pageindex * pagesize) + " order by rownum";
            // The caller must close the returned reader to free the connection.
            return DataReader(sql, null, 0);
        }
    }

    /// <summary>
    /// 主数据库
    /// </summary>
    public static class DB
    {
        /// <summary>
        /// Holds only the config key, so all request threads can share it.
        /// </summary>
        private static readonly SqlHelper db = new SqlHelper("Connstr");

        public static SqlDataReader DataReader(string sql)
        {
            return db.DataReader(sql, null, 0);
        }

        public static SqlDataReader DataReader(string sql, SqlParameter[] cmdParms)
        {
            return db.DataReader(sql, cmdParms, 0);
        }

        public static SqlDataReader DataReader(string sql, SqlParameter[] cmdParms, int timeout)
        {
            return db.DataReader(sql, cmdParms, timeout);
        }

        public static int ExecuteNonQuery(string sql)
        {
            return db.ExecuteNonQuery(sql, null, 0);
        }

        public static int ExecuteNonQuery(string sql, SqlParameter[] cmdParms)
        {
            return db.ExecuteNonQuery(sql, cmdParms, 0);
        }

        public static int ExecuteNonQuery(string sql, SqlParameter[] cmdParms, int timeout)
        {
            return db.ExecuteNonQuery(sql, cmdParms, timeout);
        }

        public static int ExecuteScalar(string sql)
        {
            return db.ExecuteScalar(sql, null);
        }

        public static int ExecuteScalar(string sql, SqlParameter[] cmdParms)
        {
            return db.ExecuteScalar(sql, cmdParms);
        }

        /// <summary>
        /// 查询结果填入 DataTable
        /// </summary>
        public static DataTable ExecuteReader(string sql)
        {
            return ExecuteReader(sql, null);
        }

        public static DataTable ExecuteReader(string sql, SqlParameter[] cmdParms)
        {
            // Only the first result table is returned; any later result sets in the batch are
            // discarded.
            return db.ExecuteDataset(sql, cmdParms).Tables[0];
        }

        public static DataSet ExecuteDataset(string sql)
        {
            return db.ExecuteDataset(sql, null);
        }

        public static DataSet ExecuteDataset(string sql, SqlParameter[] cmdParms)
        {
            return db.ExecuteDataset(sql, cmdParms);
        }

        /// <summary>
        /// 第一行, 没有时为 null
        /// </summary>
        public static DataRow ExeDataRow(string sql, SqlParameter[] cmdParms)
        {
            DataTable dt = ExecuteReader(sql, cmdParms);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// 参数 @列名: cols 为逗号分隔的列名, values 按列的顺序
        /// </summary>
        public static SqlParameter[] Parms(string cols, params object[] values)
        {
            // Names and values are paired by position: Parms("id,name", 5, "a") gives @id=5 and
            // @name="a". Extra names are ignored, and fewer names than values throws
            // IndexOutOfRangeException.
            string[] names = cols.Split(',');
            SqlParameter[] parms = new SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                parms[i] = new SqlParameter("@" + names[i], values[i]);
            }
            return parms;
        }

        /// <summary>
        /// 分页 (keyfield 为主键, 排序相同时按主键)
        /// </summary>
        public static SqlDataReader mfpagedr(string table, string fields, string orderfield, int pagesize, int pageindex, int ordertype, string where, string keyfield)
        {
            // keyfield is added as a second sort column, so rows that tie on orderfield still come
            // back in a fixed order.
            return db.Pagedr(table, fields, orderfield, pagesize, pageindex, ordertype, where, keyfield);
        }

        /// <summary>
        /// 分页 (orderfield 为主键)
        /// </summary>
        public static SqlDataReader bigpagedr(string table, string fields, string orderfield, int pagesize, int pageindex, int ordertype, string where)
        {
            // With an empty keyfield, the order uses orderfield alone, so that column has to be
            // unique for pages to stay stable.
            return db.Pagedr(table, fields, orderfield, pagesize, pageindex, ordertype, where, "");
        }
    }

    /// <summary>
    /// 新闻网站数据库 (实时库), 也用于导入旧数据
    /// </summary>
    public static class DBIP
    {
        /// <summary>
        /// Bound to the "ConnstrIP" setting; this front end only offers overloads that take a
        /// parameter array.
        /// </summary>
        private static readonly SqlHelper db = new SqlHelper("ConnstrIP");

        public static SqlDataReader DataReader(string sql, SqlParameter[] cmdParms)
        {
            return db.DataReader(sql, cmdParms, 0);
        }

        public static SqlDataReader DataReader(string sql, SqlParameter[] cmdParms, int timeout)
        {
            return db.DataReader(sql, cmdParms, timeout);
        }

        public static int ExecuteScalar(string sql, SqlParameter[] cmdParms)
        {
            return db.ExecuteScalar(sql, cmdParms);
        }

        public static int ExecuteNonQuery(string sql, SqlParameter[] cmdParms)
        {
            return db.ExecuteNonQuery(sql, cmdParms, 0);
        }
    }
}
