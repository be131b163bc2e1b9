using CyraTra.Common.Sqlite;

namespace CyraTra.Tests;

public static class Rows
{
    /// <summary>Inserts a row through TableRowData on a connection of its own; returns its id.</summary>
    public static long Insert(Database db, TableRowData row)
    {
        using var conn = db.CreateConnection();
        using var cmd = conn.CreateCommand();
        row.ConfigureInsertCommand(cmd);
        cmd.ExecuteNonQuery();
        cmd.CommandText = row.GetLastInsertIdSql();
        return (long)cmd.ExecuteScalar()!;
    }
}
