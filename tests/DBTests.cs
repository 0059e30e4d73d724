using System.Collections.Generic;
using System.Data.SqlClient;
using FeiShareLibrary;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// FeiShareLibrary.DB 的分页
    /// </summary>
    [Collection("site")]
    public class DBTests
    {
        public DBTests(SiteFixture site)
        {
        }

        private static List<int> Ids(SqlDataReader reader)
        {
            var ids = new List<int>();
            using (reader)
            {
                while (reader.Read())
                {
                    // The reader is disposed once all ids are read.
                    ids.Add(Fun.Toint(reader["id"]));
                }
            }
            return ids;
        }

        [Fact]
        public void Mfpagedr_returns_the_rows_of_the_page_in_order_from_a_join_with_a_where()
        {
            DB.ExecuteNonQuery("create table t_page (id int IDENTITY (1, 1) NOT NULL, sortid int NULL, groupid int NULL)");
            DB.ExecuteNonQuery("create table t_group (id int NOT NULL, groupname nvarchar (20) NULL)");
            DB.ExecuteNonQuery("insert into t_group (id,groupname) values (1,N'甲')");
            DB.ExecuteNonQuery("insert into t_group (id,groupname) values (2,N'乙')");
            foreach (var row in new[] { "5,1", "3,1", "5,1", "1,2", "2,1", "4,1", "9,1", "3,1" })
            {
                DB.ExecuteNonQuery("insert into t_page (sortid,groupid) values (" + row + ")");
            }
            string table = " t_page as a left join t_group as b on a.groupid=b.id ";
            // 降序; sortid 相同时按主键: 9(7) 5(3) 5(1) | 4(6) 3(8) 3(2) | 2(5)
            Assert.Equal(new List<int> { 6, 8, 2 }, Ids(DB.mfpagedr(table, "a.id,b.groupname", "a.sortid", 3, 2, 1, " b.groupname=N'甲' ", "a.id")));
            Assert.Equal(new List<int> { 5 }, Ids(DB.mfpagedr(table, "a.id,b.groupname", "a.sortid", 3, 3, 1, " b.groupname=N'甲' ", "a.id")));
            // 升序, 没有条件: 1 2 | 3 4 | ...
            Assert.Equal(new List<int> { 3, 4 }, Ids(DB.bigpagedr("t_page", "id", "id", 2, 2, 0, "")));
        }
    }
}
