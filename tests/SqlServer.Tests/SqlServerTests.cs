// Tests of the stand-in for SQL Server (a TDS server handing statements on to PostgreSQL), through System.Data.SqlClient as the program calls it.
using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace SqlServer.Tests
{
    public class SqlServerTests
    {
        /// <summary>
        /// The environment variable overrides the built-in connection string, so the tests can
        /// target another server without a rebuild.
        /// </summary>
        static readonly string Conn = Environment.GetEnvironmentVariable("ELRENO_SQL")
            ?? "Data Source=127.0.0.1,14330;Initial Catalog=elreno_test;User ID=sa;Password=elreno";

        static SqlConnection Open()
        {
            var c = new SqlConnection(Conn);
            c.Open();
            return c;
        }

        /// <summary>
        /// nameValues must hold name and value pairs in turn: the even positions are parameter
        /// names, the odd ones their values.
        /// </summary>
        static object Scalar(SqlConnection c, string sql, params object[] nameValues)
        {
            using (var cmd = new SqlCommand(sql, c))
            {
                for (int i = 0; i < nameValues.Length; i += 2) cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
                return cmd.ExecuteScalar();
            }
        }

        static int Exec(SqlConnection c, string sql) { using (var cmd = new SqlCommand(sql, c)) return cmd.ExecuteNonQuery(); }

        [Fact]
        public void ParameterizedInsertAndSelectReadBackTyped()
        {
            using (var c = Open())
            {
                Exec(c, "DROP TABLE IF EXISTS T_ITEM");
                // One column of each type read back below; IDENTITY starts at 1, so the only row
                // gets id 1.
                Exec(c, "CREATE TABLE [dbo].[T_ITEM] ([T_ITEM_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY, [NAME] nvarchar(255) NULL, [ACTIVE] bit NULL, " +
                        "[CREATED] datetime NULL, [PRICE] money NULL, [RATE] decimal(18,4) NULL, [SCORE] float NULL, [NOTES] ntext NULL, [DATA] image NULL, [GID] uniqueidentifier NULL)");
                // 500 milliseconds is a fraction datetime holds exactly, so the read-back value
                // must equal it.
                var when = new DateTime(2021, 3, 5, 14, 7, 9, 500);
                var gid = Guid.NewGuid();
                using (var cmd = new SqlCommand("INSERT INTO T_ITEM (NAME, ACTIVE, CREATED, PRICE, RATE, SCORE, NOTES, DATA, GID) VALUES (@Name, @Active, @Created, @Price, @Rate, @Score, @Notes, @Data, @Gid)", c))
                {
                    cmd.Parameters.AddWithValue("@Name", "Pump");
                    cmd.Parameters.AddWithValue("@Active", true);
                    cmd.Parameters.AddWithValue("@Created", when);
                    cmd.Parameters.AddWithValue("@Price", 12.5m);
                    cmd.Parameters.AddWithValue("@Rate", 0.1234m);
                    cmd.Parameters.AddWithValue("@Score", 2.5);
                    // Longer than 4000 characters, so the long-text path for the ntext column is
                    // used.
                    cmd.Parameters.AddWithValue("@Notes", new string('x', 5000));
                    cmd.Parameters.Add("@Data", SqlDbType.VarBinary).Value = new byte[] { 1, 2, 3 };
                    cmd.Parameters.AddWithValue("@Gid", gid);
                    Assert.Equal(1, cmd.ExecuteNonQuery());
                }
                using (var cmd = new SqlCommand("SELECT T_ITEM_ID, NAME, ACTIVE, CREATED, PRICE, RATE, SCORE, NOTES, DATA, GID FROM T_ITEM WHERE NAME = @Name", c))
                {
                    // The search value differs in case from the stored name, so the row is found
                    // only if comparison ignores case.
                    cmd.Parameters.AddWithValue("@Name", "PUMP");
                    using (var r = cmd.ExecuteReader())
                    {
                        Assert.True(r.Read());
                        // GetSqlInt32 needs the identity to arrive as a 32-bit int, not a wider
                        // type.
                        Assert.Equal(1, r.GetSqlInt32(0).Value);
                        Assert.Equal("Pump", r.GetString(1));
                        Assert.True(r.GetBoolean(2));
                        Assert.Equal(when, r.GetDateTime(3));
                        Assert.Equal(12.5m, r.GetDecimal(4));
                        Assert.Equal(0.1234m, r.GetDecimal(5));
                        Assert.Equal(2.5, r.GetDouble(6));
                        Assert.Equal(5000, r.GetString(7).Length);
                        Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])r[8]);
                        Assert.Equal(gid, r.GetGuid(9));
                        Assert.Equal("NAME", r.GetName(1));
                    }
                }
                // Unboxing to int fails if COUNT(*) comes back as a 64-bit value.
                Assert.Equal(1, (int)Scalar(c, "SELECT COUNT(*) FROM T_ITEM"));
            }
        }

        /// <summary>A fresh table T_UNIT (UNIT_ID, PARENT_UNIT_ID, NAME, LOGIN, FLAG, UPDATE_TIME) with three rows.</summary>
        static SqlConnection Units()
        {
            // Dropping and recreating gives every caller the same tree: row 1 is the root, row 2
            // its child and row 3 the child of row 2. The caller disposes the returned open
            // connection.
            var c = Open();
            Exec(c, "DROP TABLE IF EXISTS T_UNIT");
            Exec(c, "CREATE TABLE T_UNIT (UNIT_ID int NOT NULL PRIMARY KEY, PARENT_UNIT_ID int NULL, NAME nvarchar(255), [USER] nvarchar(50), FLAG bit NULL, UPDATE_TIME datetime NULL)");
            // The flags are 1, NULL and 0 for rows 1 to 3, which the ISNULL test relies on.
            Exec(c, "INSERT T_UNIT (UNIT_ID, PARENT_UNIT_ID, NAME, [USER], FLAG) VALUES (1, NULL, N'Root', 'Ann', 1), (2, 1, 'Child', 'Bob', NULL), (3, 2, 'Leaf', 'Cy', 0)");
            return c;
        }

        [Fact]
        public void TransactionRollsBack()
        {
            using (var c = Units())
            {
                using (var tx = c.BeginTransaction(IsolationLevel.Serializable))
                {
                    // a failing statement leaves the transaction usable, as in SQL Server
                    using (var cmd = new SqlCommand("UPDATE T_UNIT SET NO_SUCH_COLUMN = 1", c, tx)) Assert.Throws<SqlException>(() => cmd.ExecuteNonQuery());
                    // After the failed update the delete must still run and report one row, and
                    // the rollback then undoes it, leaving three rows.
                    using (var cmd = new SqlCommand("DELETE T_UNIT WHERE UNIT_ID = 3", c, tx)) Assert.Equal(1, cmd.ExecuteNonQuery());
                    tx.Rollback();
                }
                Assert.Equal(3, (int)Scalar(c, "SELECT COUNT(*) FROM T_UNIT"));
            }
        }

        [Fact]
        public void ErrorsComeBackAsSqlException()
        {
            using (var c = Open())
            {
                var e = Assert.Throws<SqlException>(() => Exec(c, "SELECT * FROM NO_SUCH_TABLE"));
                // 208 is SQL Server's error number for an invalid object name.
                Assert.Equal(208, e.Number);
                Assert.Equal(1, (int)Scalar(c, "SELECT 1"));   // the connection goes on
            }
        }

        [Fact]
        public void TopBracketsDboAndReservedNames()
        {
            // Two statements give two result sets: the first, with TOP 100 PERCENT, dbo and a
            // bracketed reserved name, is read only for its first row; TOP 1 descending returns
            // only row 3.
            using (var c = Units())
            using (var r = new SqlCommand("SELECT TOP 100 PERCENT [USER] FROM dbo.[T_UNIT] ORDER BY UNIT_ID; SELECT TOP 1 NAME FROM T_UNIT ORDER BY UNIT_ID DESC", c).ExecuteReader())
            {
                Assert.True(r.Read()); Assert.Equal("Ann", r.GetString(0));
                Assert.True(r.NextResult());
                Assert.True(r.Read()); Assert.Equal("Leaf", r.GetString(0)); Assert.False(r.Read());
            }
        }

        [Fact]
        public void IsNullKeepsTheColumnType()
        {
            // Row 2 has a NULL flag, a NULL update time and parent 1, so the first two ISNULL
            // calls take their fallbacks and the third keeps the stored value, each still typed as
            // bit, datetime and int.
            using (var c = Units())
            using (var r = new SqlCommand("SELECT ISNULL(FLAG,0), ISNULL(UPDATE_TIME,'1/1/1970'), ISNULL(PARENT_UNIT_ID,0) FROM T_UNIT WHERE UNIT_ID = 2", c).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.False(r.GetBoolean(0));
                Assert.Equal(new DateTime(1970, 1, 1), r.GetSqlDateTime(1).Value);
                Assert.Equal(1, r.GetInt32(2));
            }
        }

        [Fact]
        public void ConvertCastAndDateFormats()
        {
            using (var c = Open())
            {
                // Style 120 must accept single-digit month, day, hour, minute and second parts.
                Assert.Equal(new DateTime(2021, 3, 5, 14, 7, 9), (DateTime)Scalar(c, "SELECT CONVERT(datetime,'2021-3-5 14:7:9',120)"));
                Assert.Equal(new DateTime(2021, 3, 5, 14, 7, 9), (DateTime)Scalar(c, "SELECT CONVERT(DATETIME,'20210305 14:07:09')"));
                // A PM suffix on a 14:07 time keeps hour 14, and the seconds are 0.
                Assert.Equal(new DateTime(2021, 3, 5, 14, 7, 0), (DateTime)Scalar(c, "SELECT CONVERT(DATETIME,'2021-03-05 14:07 PM')"));
                Assert.Equal("12", (string)Scalar(c, "SELECT CAST(12 AS nvarchar(max))"));
                // DATEFORMAT persists on the connection, so the next conversion reads the day
                // first: 5/3 is day 5 of month 3.
                Exec(c, "SET DATEFORMAT DMY");
                Assert.Equal(new DateTime(2021, 3, 5), (DateTime)Scalar(c, "SELECT CONVERT(datetime, '5/3/2021')"));
            }
        }

        [Fact]
        public void PlusJoinsStrings()
        {
            // @Name + '%' must concatenate into the prefix ro%, which, with case ignored, matches
            // only the root name.
            using (var c = Units())
                Assert.Equal(1, (int)Scalar(c, "SELECT COUNT(UNIT_ID) FROM T_UNIT WHERE NAME LIKE @Name + '%'", "@Name", "ro"));
        }

        [Fact]
        public void DateArithmetic()
        {
            using (var c = Open())
            {
                Assert.Equal(new DateTime(2021, 3, 6), (DateTime)Scalar(c, "SELECT DATEADD(day, 1, CONVERT(DATETIME,'20210305 00:00:00'))"));
                // Integer 0 converts to the datetime base value, so one month is added to that
                // base.
                Assert.Equal(new DateTime(1900, 2, 1), (DateTime)Scalar(c, "SELECT DATEADD(MONTH, 1, 0)"));
                // A datetime converted to float counts days, so subtracting two month starts gives
                // the 31 days between them.
                Assert.Equal(31, Convert.ToInt32(Scalar(c, "SELECT ROUND(CONVERT(float,CONVERT(DATETIME,'20210401 00:00:00')) - CONVERT(float,CONVERT(DATETIME,'20210301 00:00:00')), 0)")));
                Assert.Equal(2, (int)Scalar(c, "SELECT DATEDIFF(day, '20210301', '20210303')"));
                Assert.True((DateTime)Scalar(c, "SELECT GETDATE()") > new DateTime(2020, 1, 1));
            }
        }

        [Fact]
        public void DeleteWithoutFromAndUpdateFrom()
        {
            using (var c = Units())
            {
                Assert.Equal(1, Exec(c, "DELETE T_UNIT WHERE UNIT_ID = 3"));
                // The delete has no FROM; the update uses the alias FROM join form, where row 2's
                // parent is row 1, so row 2 gets the parent name plus -sub.
                Assert.Equal(1, Exec(c, "UPDATE A SET A.NAME = B.NAME + '-sub' FROM T_UNIT A INNER JOIN T_UNIT B ON A.PARENT_UNIT_ID = B.UNIT_ID WHERE A.UNIT_ID = 2"));
                Assert.Equal("Root-sub", (string)Scalar(c, "SELECT NAME FROM T_UNIT WHERE UNIT_ID = 2"));
            }
        }

        [Fact]
        public void FunctionsViewsAndCrossApply()
        {
            using (var c = Units())
            {
                // An inline table-valued function, a view that renames the key column, and a
                // scalar function with a declared variable, each then queried against the tree.
                Exec(c, "CREATE FUNCTION [dbo].[GetUnitName](@unit_id int) RETURNS TABLE AS RETURN (SELECT NAME AS UNIT_NAME FROM T_UNIT WHERE UNIT_ID = @unit_id)");
                Exec(c, "CREATE VIEW [dbo].[T_UNIT_VIEW] AS SELECT UNIT_ID AS T_UNIT_VIEW_ID, NAME FROM dbo.T_UNIT");
                Exec(c, "CREATE FUNCTION dbo.CountChildren(@unit_id int) RETURNS int AS BEGIN DECLARE @n int SELECT @n = COUNT(*) FROM T_UNIT WHERE PARENT_UNIT_ID = @unit_id RETURN @n END");
                // CROSS APPLY calls the function, named without its dbo schema, with row 2's
                // parent, 1, and gets the root's name.
                Assert.Equal("Root", (string)Scalar(c, "SELECT D.UNIT_NAME FROM T_UNIT U CROSS APPLY GetUnitName(U.PARENT_UNIT_ID) AS D WHERE U.UNIT_ID = 2"));
                Assert.Equal("Leaf", (string)Scalar(c, "SELECT [NAME] FROM [T_UNIT_VIEW] WHERE T_UNIT_VIEW_ID = 3"));
                Assert.Equal(1, (int)Scalar(c, "SELECT dbo.CountChildren(1)"));
            }
        }

        [Fact]
        public void RecursiveCteInDeclareBatch()
        {
            // SET NOCOUNT, a variable and a recursive CTE inside BEGIN and END: starting from unit
            // 1 the recursion reaches units 2 and 3, so three rows come back.
            using (var c = Units())
            using (var r = new SqlCommand("BEGIN SET NOCOUNT ON; DECLARE @unit_id int SET @unit_id = 1; WITH RECURSIVE_SELECT (UNIT_ID, NAME) AS (SELECT UNIT_ID, NAME FROM T_UNIT WHERE UNIT_ID = @unit_id " +
                "UNION ALL SELECT U.UNIT_ID, U.NAME FROM T_UNIT U INNER JOIN RECURSIVE_SELECT R ON U.PARENT_UNIT_ID = R.UNIT_ID) SELECT UNIT_ID FROM RECURSIVE_SELECT ORDER BY NAME END", c).ExecuteReader())
            {
                int n = 0;
                while (r.Read()) { r.GetSqlInt32(0); n++; }
                Assert.Equal(3, n);
            }
        }

        [Fact]
        public void CursorAndIfInBatch()
        {
            using (var c = Units())
            {
                // Unit 1 takes the ELSE branch and adds 100, units 2 and 3 add their ids, giving
                // 105 in any fetch order.
                const string sql = "DECLARE @ID int, @TOTAL int SET @TOTAL = 0 DECLARE C CURSOR FOR SELECT UNIT_ID FROM T_UNIT OPEN C FETCH NEXT FROM C INTO @ID " +
                                   "WHILE @@FETCH_STATUS = 0 BEGIN IF (@ID > 1) SET @TOTAL = @TOTAL + @ID ELSE SET @TOTAL = @TOTAL + 100 FETCH NEXT FROM C INTO @ID END CLOSE C DEALLOCATE C SELECT @TOTAL AS TOTAL";
                Assert.Equal(105, (int)Scalar(c, sql));
            }
        }

        [Fact]
        public void StringComparisonIgnoresCase()
        {
            using (var c = Units())
            {
                // An upper-case parameter must match the mixed-case stored value, and a lower-case
                // column name and literal must match as well.
                Assert.Equal(1, (int)Scalar(c, "SELECT COUNT(*) FROM T_UNIT WHERE [USER] = @Login", "@Login", "ANN"));
                Assert.Equal(2, (int)Scalar(c, "SELECT UNIT_ID FROM T_UNIT WHERE name = 'child'"));
            }
        }

        [Fact]
        public void IdentityIsReadBack()
        {
            using (var c = Open())
            {
                Exec(c, "DROP TABLE IF EXISTS T_AUTO");
                Exec(c, "CREATE TABLE T_AUTO (T_AUTO_ID int IDENTITY(1,1) PRIMARY KEY, NAME nvarchar(20))");
                Exec(c, "INSERT INTO T_AUTO (NAME) VALUES ('a')");
                // After one earlier insert the second identity is 2; SCOPE_IDENTITY is decimal in
                // SQL Server, hence Convert rather than a cast.
                Assert.Equal(2, Convert.ToInt32(Scalar(c, "INSERT INTO T_AUTO (NAME) VALUES ('b'); SELECT SCOPE_IDENTITY()")));
                Assert.Equal(2, (int)Scalar(c, "SELECT MAX(T_AUTO_ID) AS MAXVAL FROM T_AUTO"));
            }
        }

        [Fact]
        public void SymmetricKeyAndLoginProcedures()
        {
            using (var c = Open())
            {
                // The key is never dropped, so IF NOT EXISTS makes its creation repeatable across
                // runs.
                Exec(c, "IF NOT EXISTS (SELECT 1 FROM SYS.SYMMETRIC_KEYS WHERE NAME = 'TestKey') CREATE SYMMETRIC KEY TestKey WITH ALGORITHM = RC2 ENCRYPTION BY PASSWORD = 'pw1'");
                Assert.Throws<SqlException>(() => Exec(c, "OPEN SYMMETRIC KEY TestKey DECRYPTION BY PASSWORD = N'wrong'"));
                Exec(c, "DROP TABLE IF EXISTS T_NOTE");
                Exec(c, "CREATE TABLE T_NOTE (T_NOTE_ID int PRIMARY KEY, [TEXT] nvarchar(max))");
                Exec(c, "INSERT INTO T_NOTE (T_NOTE_ID) VALUES (1)");
                // The wrappers call ENCRYPTBYKEY and DECRYPTBYKEY, which only work while the key
                // is open on this connection.
                Exec(c, "CREATE FUNCTION [EncryptLob] (@key uniqueidentifier, @text nvarchar(max)) RETURNS varbinary(max) AS BEGIN RETURN (SELECT ENCRYPTBYKEY(@key, @text)); END;");
                Exec(c, "CREATE FUNCTION [DecryptLob] (@cipher varbinary(max)) RETURNS varbinary(max) AS BEGIN RETURN (SELECT DECRYPTBYKEY(@cipher)); END;");
                Exec(c, "OPEN SYMMETRIC KEY TestKey DECRYPTION BY PASSWORD = N'pw1'");
                Assert.Equal(1, (int)Scalar(c, "UPDATE [T_NOTE] SET [TEXT] = dbo.EncryptLob(Key_GUID('TestKey'), @VALUE) WHERE T_NOTE_ID = 1; SELECT @@ROWCOUNT", "@VALUE", "secret"));
                const string read = "SELECT CONVERT(NVARCHAR(MAX), DBO.DECRYPTLOB(CONVERT(VARBINARY(MAX), ([TEXT])))) FROM [T_NOTE] WHERE T_NOTE_ID = 1";
                Assert.Equal("secret", Scalar(c, read).ToString());
                Exec(c, "CLOSE SYMMETRIC KEY TestKey");
                // With the key closed decryption yields NULL, which ExecuteScalar returns as
                // DBNull whose ToString is empty, so the plain text must not come back.
                Assert.Equal("", Scalar(c, read).ToString());
                Exec(c, "EXEC sp_grantlogin 'someone'");
                Exec(c, "EXEC sp_addrolemember 'db_owner', 'someone'");
            }
        }

        [Fact]
        public void BackupAndRestoreDatabase()
        {
            using (var c = Units())
            {
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "elreno_test.bak");
                // BACKUP returns no result set, so ExecuteScalar gives null; WITH FORMAT
                // overwrites the file on each run.
                Assert.Null(Scalar(c, "BACKUP DATABASE [elreno_test] TO DISK = @file WITH FORMAT, MEDIANAME = 'elreNoBackup', NAME = 'Full Backup'", "@file", file));
                Exec(c, "USE [master]");
                // Leaving for master first, then SINGLE_USER with ROLLBACK IMMEDIATE ends other
                // sessions on the copy before REPLACE overwrites it.
                Exec(c, "ALTER DATABASE [elreno_copy] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                Assert.Null(Scalar(c, "RESTORE DATABASE [elreno_copy] FROM DISK = @file WITH REPLACE", "@file", file));
                Exec(c, "USE [elreno_copy]");
                Assert.Equal(3, (int)Scalar(c, "SELECT COUNT(*) FROM T_UNIT"));
            }
        }

        [Fact]
        public void RestoreFromAFileThatIsNoBackupLeavesTheDatabase()
        {
            using (var c = Units())
            {
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "elreno_text.bak");
                // A text file in place of a backup makes the restore fail.
                System.IO.File.WriteAllText(file, "not a backup");
                Exec(c, "USE [master]");
                // The restore targets the live test database itself, which must still hold its
                // three rows after the error.
                Assert.Throws<SqlException>(() => Scalar(c, "RESTORE DATABASE [elreno_test] FROM DISK = @file WITH REPLACE", "@file", file));
                Exec(c, "USE [elreno_test]");
                Assert.Equal(3, (int)Scalar(c, "SELECT COUNT(*) FROM T_UNIT"));
            }
        }
    }
}
