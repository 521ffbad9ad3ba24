/*
 * Runs the Logic data calls and an NHibernate session against one MySql-type database, and each
 * test rebuilds table t_items first. Error cases record the length of SIData.log before a failing
 * call and search only the text added after it. The tests share the database and the static
 * configuration, so the class sits in the Database collection.
 */
using NHibernate;
using RalleLor.TMS.SIData.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Xunit;

namespace RalleLor.TMS.SIData.Tests
{
    /// <summary>
    /// The data jobs against the local MariaDB, with the configuration that the host assigns.
    /// </summary>
    [Collection("Database")]
    public class LogicTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test; the built host
        /// is neither kept nor started.
        /// </summary>
        public LogicTests()
        {
            Program.CreateHostBuilder(new string[0]).Build();
        }

        /// <summary>
        /// Each test starts from a new table t_items with the rows 1 'one', 2 'two', 3 'two'.
        /// </summary>
        private static void CreateTable()
        {
            // Dropping the table first keeps each test free of rows left by earlier tests or by a
            // failed run.
            Logic.ExecuteIUQuery("DROP TABLE IF EXISTS t_items");
            Logic.ExecuteIUQuery("CREATE TABLE t_items (id INT PRIMARY KEY, name VARCHAR(20))");
            // Two rows share the name 'two' so the procedure and update tests can check matches of
            // more than one row.
            Logic.ExecuteIUQuery("INSERT INTO t_items VALUES (1, 'one'), (2, 'two'), (3, 'two')");
        }

        private static string Log()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "SIData.log");
            // Returns an empty string when nothing has been logged yet, so zero is a valid
            // starting offset.
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        [Fact]
        public void GetDataTableByQueryReturnsRowsOrAnEmptyTableAndLogs()
        {
            CreateTable();
            DataTable dt = Logic.GetDataTableByQuery("SELECT id, name FROM t_items ORDER BY id");
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal("one", dt.Rows[0]["name"]);

            // Older entries in the shared log cannot satisfy the later assertion, because only
            // text past this offset is searched.
            int logLength = Log().Length;
            DataTable missing = Logic.GetDataTableByQuery("SELECT * FROM t_missing");
            Assert.Empty(missing.Rows);
            // The expected message names the schema tms_sidata, so the test depends on that
            // database name.
            Assert.Contains("GetDataTableByQuery. Error: Table 'tms_sidata.t_missing' doesn't exist", Log().Substring(logLength));
        }

        [Fact]
        public void GetDataTableByProcedurePassesTheParameterByName()
        {
            CreateTable();
            Logic.ExecuteIUQuery("DROP PROCEDURE IF EXISTS p_by_name");
            Logic.ExecuteIUQuery("CREATE PROCEDURE p_by_name(IN p_name VARCHAR(20)) SELECT id FROM t_items WHERE name = p_name ORDER BY id");
            // The dictionary key matches the procedure's IN parameter name; 'two' selects ids 2
            // and 3.
            DataSet ds = Logic.GetDataTableByProcedure(new Dictionary<string, string> { { "p_name", "two" } }, "p_by_name");
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            // The expected values are boxed ints, so the id column must come back as Int32 for the
            // objects to compare equal.
            Assert.Equal(new object[] { 2, 3 }, new object[] { ds.Tables[0].Rows[0]["id"], ds.Tables[0].Rows[1]["id"] });
        }

        [Fact]
        public void ExecuteProcedureReturnsAffectedRowsOrZeroAndLogs()
        {
            CreateTable();
            Logic.ExecuteIUQuery("DROP PROCEDURE IF EXISTS p_rename");
            Logic.ExecuteIUQuery("CREATE PROCEDURE p_rename(IN p_name VARCHAR(20)) UPDATE t_items SET name = p_name WHERE name = 'two'");
            Assert.Equal(2, Logic.ExecuteProcedure(new Dictionary<string, string> { { "p_name", "six" } }, "p_rename"));
            Assert.Equal(2, Logic.GetDataTableByQuery("SELECT id FROM t_items WHERE name = 'six'").Rows.Count);

            int logLength = Log().Length;
            // A null dictionary leaves p_name unset; the test expects 0 and a logged error, not an
            // exception.
            Assert.Equal(0, Logic.ExecuteProcedure(null, "p_rename"));
            Assert.Contains("ExecuteProcedure. Error: Parameter 'p_name' not found", Log().Substring(logLength));
        }

        [Fact]
        public void ExecuteIUQueryReturnsAffectedRows()
        {
            CreateTable();
            Assert.Equal(1, Logic.ExecuteIUQuery("INSERT INTO t_items VALUES (4, 'four')"));
            // After the insert, ids 3 and 4 are above 2, giving 2 affected rows.
            Assert.Equal(2, Logic.ExecuteIUQuery("UPDATE t_items SET name = 'many' WHERE id > 2"));
            Assert.Equal(1, Logic.ExecuteIUQuery("DELETE FROM t_items WHERE id = 1"));
            DataTable dt = Logic.GetDataTableByQuery("SELECT name FROM t_items ORDER BY id");
            Assert.Equal(new object[] { "two", "many", "many" }, new object[] { dt.Rows[0][0], dt.Rows[1][0], dt.Rows[2][0] });
        }

        [Fact]
        public void OtherDbTypesReturnEmptyDefaults()
        {
            CreateTable();
            // Config.DbType reads the configuration on every access, so this switches later calls
            // to SqlServer.
            Config.Configuration["DbType"] = DbConnectionType.SqlServer.ToString();
            try
            {
                Assert.Empty(Logic.GetDataTableByQuery("SELECT * FROM t_items").Rows);
                Assert.Empty(Logic.GetDataTableByProcedure(null, "p_by_name").Tables);
                Assert.Equal(0, Logic.ExecuteProcedure(null, "p_rename"));
                Assert.Equal(0, Logic.ExecuteIUQuery("DELETE FROM t_items"));
            }
            finally
            {
                // Restores MySql even if an assertion fails, so later tests do not run with the
                // wrong type.
                Config.Configuration["DbType"] = DbConnectionType.MySql.ToString();
            }
            // Three rows prove the SqlServer-mode DELETE left the table untouched.
            Assert.Equal(3, Logic.GetDataTableByQuery("SELECT * FROM t_items").Rows.Count);
        }

        [Fact]
        public void NHibernateSessionReadsRowsWrittenThroughLogic()
        {
            CreateTable();
            using (ISession session = NHibernateDb.OpenSession())
            {
                IList<string> names = session.CreateSQLQuery("SELECT name FROM t_items ORDER BY id").List<string>();
                Assert.Equal(new[] { "one", "two", "two" }, names);
            }
        }
    }
}
