/*
 * Writes a command's SQL to Trace and then runs it; the cast throws InvalidCastException unless
 * the command is a SqliteCommand.
 */
using System.Data.Common;
using System.Diagnostics;

using Microsoft.Data.Sqlite;

namespace CyraTra.Restore.Utils
{
    public static class DbExtensions
    {
        public static SqliteDataReader ExecuteReaderWithLog(this DbCommand cmd)
        {
            var sql = cmd.CommandText;
            Trace.WriteLine("[SQL] : " + sql);

            return (SqliteDataReader)cmd.ExecuteReader();
        }
    }
}
