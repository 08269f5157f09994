/*
 * Runs the database helpers against SQLite files in a TestDir: cDatabase and DatabaseManager with
 * parameterized commands, and sdSQLStatements saving and reading a named statement file under
 * Core.BasePath. It also has Dbf read a dBase table and memo file built byte by byte. Each failing
 * case checked returns false, null or an empty table instead of throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using LORDELIX.Database;
using LORDELIX.SQLStatements;
using Xunit;

namespace LORDELIX.Tests.Lib001
{
    public class DatabaseTests
    {
        /// <summary>
        /// The provider invariant name given to both cDatabase and DatabaseManager.
        /// </summary>
        private const string Provider = "Mono.Data.Sqlite";

        [Fact]
        public void CDatabaseCreatesInsertsWithParametersAndSelects()
        {
            using (var dir = new TestDir())
            {
                var db = new cDatabase();
                Assert.True(db.Initialize(Provider, "Data Source=" + dir["c.db"] + ";Version=3"));
                Assert.True(db.Data_Set("CREATE TABLE Dealer (Id INTEGER, Name TEXT)"));

                var insert = db.Create_DbCommand();
                insert.CommandText = "INSERT INTO Dealer (Id, Name) VALUES (@id, @name)";
                insert.Parameters.Add(db.Create_DbParameter("@id", DbType.Int32, 7));
                // An apostrophe would end a SQL string literal, so reading the name back unchanged
                // shows it went as a parameter.
                insert.Parameters.Add(db.Create_DbParameter("@name", DbType.String, "Möbel O'Hara"));
                Assert.True(db.Data_Set(insert));

                DataSet ds = db.Data_Get("SELECT Id, Name FROM Dealer");
                Assert.Equal("Möbel O'Hara", ds.Tables[0].Rows[0]["Name"]);
                // Convert.ToInt64 accepts whichever integer type the provider returns for an
                // INTEGER column.
                Assert.Equal(7L, Convert.ToInt64(ds.Tables[0].Rows[0]["Id"]));
                Assert.Null(db.Data_Get("SELECT * FROM Missing"));
                Assert.False(new cDatabase().Initialize("No.Such.Provider", "x"));
            }
        }

        [Fact]
        public void DatabaseManagerRunsSqlCommands()
        {
            using (var dir = new TestDir())
            {
                var manager = new DatabaseManager(Provider, "Data Source=" + dir["m.db"] + ";Version=3");
                Assert.True(manager.Initalize());
                using (SQLCommand cmd = manager.GetSQLCommand())
                {
                    cmd.SetCommand("CREATE TABLE Version (Name TEXT, Released TEXT)");
                    Assert.True(cmd.SetData());
                }
                using (SQLCommand cmd = manager.GetSQLCommand())
                {
                    cmd.SetCommand("INSERT INTO Version (Name, Released) VALUES (@n, @r)");
                    cmd.AddParam("@n", "2.4");
                    // AddParam binds without a DbType and AddMSParam with one; both work in the
                    // same command.
                    cmd.AddMSParam("@r", DbType.String, "2020-05-17");
                    Assert.True(cmd.SetData());
                }
                using (SQLCommand cmd = manager.GetSQLCommand())
                {
                    cmd.SetCommand("SELECT Released FROM Version WHERE Name = @n");
                    cmd.AddParam("@n", "2.4");
                    Assert.Equal("2020-05-17", cmd.GetData().Tables[0].Rows[0][0]);
                }
                Assert.False(new DatabaseManager("", "").Initalize());
            }
        }

        [Fact]
        public void SqlStatementsAreSavedEncryptedAndReadBack()
        {
            using (var dir = new TestDir())
            {
                var statements = new sdSQLStatements();
                Assert.DoesNotContain('\0', statements.Serialize());
                Assert.True(statements.Add("GetDealer", "SELECT * FROM Dealer WHERE Id = @id",
                    new Parameter { Name = "@id", DbType = DbType.Int32, DefaultValue = "0" }));
                // The name differs only in case, so this Add is refused; the lookups below use
                // other cases as well.
                Assert.False(statements.Add("getdealer", "SELECT 1"));
                // Core.BasePath is static and is reset in finally; Save and Read resolve names
                // against it, giving queries.sql in the test folder.
                Core.BasePath = dir.Path;
                try
                {
                    Assert.True(statements.Save("queries"));
                    // The saved file does not hold the statement text in plain form.
                    Assert.DoesNotContain("Dealer", File.ReadAllText(dir["queries.sql"]));
                    SQLStatement read = sdSQLStatements.Read("queries").Get("GETDEALER");
                    Assert.Equal("SELECT * FROM Dealer WHERE Id = @id", read.SQLText);
                    Assert.Equal(DbType.Int32, read.Parameters.Get("@ID").DbType);
                    Assert.Null(sdSQLStatements.Read("missing"));
                }
                finally
                {
                    Core.BasePath = null;
                }
            }
        }

        [Fact]
        public void DbfReadsATableFile()
        {
            using (var dir = new TestDir())
            {
                // dBase III: ID I4 (a type read as no column), NAME C10, QTY N5, PRICE N(7,2), DAT D8, OK L1, BIG N12,
                // NOTE M10 (a block number in the .fpt); the second record is deleted.
                var fields = new[] { ("ID", 'I', 4, 0), ("NAME", 'C', 10, 0), ("QTY", 'N', 5, 0), ("PRICE", 'N', 7, 2), ("DAT", 'D', 8, 0), ("OK", 'L', 1, 0), ("BIG", 'N', 12, 0), ("NOTE", 'M', 10, 0) };
                // Each record starts with its deletion flag, blank or '*', then the fields at
                // their widths: 1+4+10+5+7+8+1+12+10 = 58 bytes, the record length in the header.
                var records = new[] { $" 0001{"Stuhl",-10}{3,5}{"12.50",7}20200517T{12345678901,12}{8,10}", $"*0002{"Alt",-10}{1,5}{"1.00",7}19991231N{1,12}{"",10}", $" 0003{"Tür",-10}{12,5}{"9.90",7}20210102N{7,12}{10,10}" };
                var ansi = Encoding.GetEncoding(1252);
                // The memo file: a 512-byte header with the block size 64, then a memo of two blocks (8 and 9) and one in block 10.
                string longMemo = new string('m', 100);
                using (var w = new BinaryWriter(File.Create(dir["t.fpt"])))
                {
                    // The next free block, 11, and the block size, both big-endian; 504 zero bytes
                    // fill the header to 512, so the first memo starts at block 512/64 = 8.
                    w.Write(new byte[] { 0, 0, 0, 11, 0, 0, 0, 64 });
                    w.Write(new byte[504]);
                    foreach (string memo in new[] { longMemo, "kurz" })
                    {
                        // Each memo begins with type 1 and its length, big-endian; one byte holds
                        // the length because both memos are shorter than 256 characters.
                        w.Write(new byte[] { 0, 0, 0, 1, 0, 0, 0, (byte)memo.Length });
                        w.Write(ansi.GetBytes(memo));
                        // Pads to the block boundary: 100+8 = 108 needs 20 more, filling blocks 8
                        // and 9; "kurz" takes 12+52 bytes in block 10.
                        w.Write(new byte[(64 - (memo.Length + 8) % 64) % 64]);
                    }
                }
                using (var w = new BinaryWriter(File.Create(dir["t.dbf"])))
                {
                    w.Write(new byte[] { 3, 120, 5, 17 });
                    // The record count includes the deleted record and is written as a
                    // little-endian Int32.
                    w.Write(records.Length);
                    // 32 header bytes, 32 per field and the 0x0D terminator: 289.
                    w.Write((short)(32 + 32 * fields.Length + 1));
                    w.Write((short)58);
                    w.Write(new byte[20]);
                    foreach (var (name, type, len, decimals) in fields)
                    {
                        var descriptor = new byte[32];
                        // Descriptor layout: name from byte 0, type at 11, length at 16, decimal
                        // count at 17.
                        ansi.GetBytes(name).CopyTo(descriptor, 0);
                        descriptor[11] = (byte)type;
                        descriptor[16] = (byte)len;
                        descriptor[17] = (byte)decimals;
                        w.Write(descriptor);
                    }
                    w.Write((byte)0x0D);
                    foreach (string r in records)
                        w.Write(ansi.GetBytes(r));
                }

                // A culture whose decimal separator is a comma reads the same numbers.
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                DataTable dt;
                try
                {
                    dt = LORDELIX.Dbf.Dbf.Read(dir["t.dbf"]);
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
                // The record flagged '*' is skipped, so the third record becomes row 1.
                Assert.Equal(2, dt.Rows.Count);
                // Character fields keep their trailing blanks; ü is one byte in code page 1252, so
                // the field stays 10 wide.
                Assert.Equal("Tür       ", dt.Rows[1]["NAME"]);
                Assert.Equal(12, dt.Rows[1]["QTY"]);
                Assert.Equal(12.50m, dt.Rows[0]["PRICE"]);
                Assert.Equal(new DateTime(2020, 5, 17), dt.Rows[0]["DAT"]);
                Assert.Equal(new object[] { true, false }, new[] { dt.Rows[0]["OK"], dt.Rows[1]["OK"] });
                // BIG comes back as decimal, and 12345678901 would not fit an Int32, while the
                // narrower QTY column gives an int.
                Assert.Equal(new object[] { 12345678901m, 7m }, new[] { dt.Rows[0]["BIG"], dt.Rows[1]["BIG"] });
                // The NOTE fields hold block numbers 8 and 10, which lead to the long memo and
                // "kurz" in the .fpt.
                Assert.Equal(new object[] { longMemo, "kurz" }, new[] { dt.Rows[0]["NOTE"], dt.Rows[1]["NOTE"] });
                Assert.Empty(LORDELIX.Dbf.Dbf.Read(dir["missing.dbf"]).Columns);
            }
        }
    }
}
