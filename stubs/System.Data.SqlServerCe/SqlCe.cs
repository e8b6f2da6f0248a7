// Stand-in for SQL Server Compact (System.Data.SqlServerCe) on SQLite: only the members DataAccessProvider
// calls, each handing on to Microsoft.Data.Sqlite, so that "Data Source=<file>" opens a real database file.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : SqliteConnection
    {
    }

    public class SqlCeCommand : SqliteCommand
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection)
            : base(commandText, connection)
        {
        }
    }

    public class SqlCeParameter : SqliteParameter
    {
    }
}
