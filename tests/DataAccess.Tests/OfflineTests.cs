/*
 * Tests that need no MySQL server: the per-database factory methods, the SqlCompact type working
 * on a temporary file, and the CLR-to-DbType mapping. Compact supplies a provider for each test,
 * both as the object whose factory methods are called and as a real database for the file test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using DataAccess.Helper;
using Xunit;

namespace DataAccess.Tests
{
    public class OfflineTests
    {
        private static DataAccessProvider Compact()
        {
            // Each call uses a new temporary file, so tests never see each other's rows.
            return new DataAccessProvider("Data Source=" + Path.GetTempFileName(), DatabaseType.SqlCompact);
        }

        [Theory]
        [InlineData(DatabaseType.MSSql, "Sql", "Data Source=db;Initial Catalog=shop")]
        [InlineData(DatabaseType.MySql, "MySql", "server=db;database=shop")]
        [InlineData(DatabaseType.Oracle, "Oracle", "Data Source=db")]
        [InlineData(DatabaseType.SqlCompact, "SqlCe", "Data Source=shop.sdf")]
        public void ProviderObjectsFollowTheDatabaseType(DatabaseType type, string prefix, string connectionString)
        {
            DataAccessProvider db = Compact();
            IDbConnection conn = db.CreateConnection(connectionString, type);
            // The class name is the prefix plus the kind, for example MySqlConnection or
            // SqlCeConnection.
            Assert.Equal(prefix + "Connection", conn.GetType().Name);
            Assert.Equal(connectionString, conn.ConnectionString);

            IDbCommand command = db.CreateCommand("Select 1", conn);
            Assert.Equal(prefix + "Command", command.GetType().Name);
            Assert.Equal("Select 1", command.CommandText);
            Assert.Same(conn, command.Connection);

            IDataParameter parameter = db.CreateParameter("@n", DbType.Int32, 5, type);
            Assert.Equal(prefix + "Parameter", parameter.GetType().Name);
            Assert.Equal(("@n", DbType.Int32, (object)5), (parameter.ParameterName, parameter.DbType, parameter.Value));
        }

        [Fact]
        public void UnknownDatabaseGivesNoParameter()
        {
            // Unknown yields null instead of throwing.
            Assert.Null(Compact().CreateParameter("@n", DbType.Int32, 5, DatabaseType.Unknown));
        }

        [Fact]
        public void SqlCompactStoresRowsInAFile()
        {
            DataAccessProvider db = Compact();
            // An Integer Primary Key column gets its values from the database, so the notes
            // receive IDs 1, 2 and later 3, read into the long NoteID.
            db.ExecuteNonQuery("Create Table Note (NoteID Integer Primary Key, Text Text)");
            db.Insert(new Note { Text = "one" });
            db.Insert(new Note { Text = "two" });
            // Update picks note 2 by NoteID; the delete then removes "one", leaving only (2,
            // "TWO").
            Assert.Equal(1, db.Update(new Note { NoteID = 2, Text = "TWO" }));
            Assert.Equal(1, db.Delete<Note>(n => n.Text == "one"));
            Note note = db.SelectAll<Note>().Single();
            Assert.Equal((2L, "TWO"), (note.NoteID, note.Text));

            // A null property is stored as NULL and read back as null for the third note.
            db.Insert(new Note { Text = null });
            Assert.Null(db.SelectAll<Note>().Single(n => n.NoteID == 3).Text);
        }

        /// <summary>
        /// Nullable types map like their underlying type, byte[] has its own entry, and an unmapped
        /// type such as Uri falls back to Object.
        /// </summary>
        [Theory]
        [InlineData(typeof(int?), DbType.Int32)]
        [InlineData(typeof(DateTime?), DbType.DateTime)]
        [InlineData(typeof(byte[]), DbType.Binary)]
        [InlineData(typeof(Uri), DbType.Object)]
        public void DbTypeConverterRules(Type type, DbType expected)
        {
            Assert.Equal(expected, DbTypeConverter.ConvertFromSystemType(type));
        }
    }
}
