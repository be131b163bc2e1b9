/*
 * Checks the SQLite layer three ways. A BackupDatabase is created encrypted with the expected
 * table set and reopens to the same tables. A File row written through the TableRowData insert and
 * update helpers reads back equal. An AppDatabase config upsert replaces the row with the same
 * key. Each test builds its database in a TempFolder that is removed on dispose, and Tables lists
 * table names from sqlite_master over a fresh connection.
 */
using CyraTra.Common.DB.App;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.Sqlite;
using Microsoft.Data.Sqlite;
using Xunit;
using File = CyraTra.Common.DB.Backup.File;

namespace CyraTra.Tests.Common;

public class DatabaseTests
{
    /// <summary>
    /// Names are ordered by name, so comparisons with an expected array don't depend on the order
    /// the tables were created in.
    /// </summary>
    static List<string> Tables(Database db)
    {
        using var conn = db.CreateConnection();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = "select name from sqlite_master where type = 'table' order by name";
        using var reader = cmd.ExecuteReader();
        var names = new List<string>();
        while (reader.Read()) names.Add(reader.GetString(0));
        return names;
    }

    [Fact]
    public void BackupDatabase_IsEncryptedAndGetsItsTablesFromRowDefine()
    {
        using var tmp = new TempFolder();
        var db = new BackupDatabase(tmp.Path);

        // A plain SQLite file starts with the 16-byte header "SQLite format 3\0", so if the first
        // 16 bytes differ, the file on disk is not a plain SQLite database.
        byte[] head = System.IO.File.ReadAllBytes(db.DataSource)[..16];
        Assert.NotEqual("SQLite format 3\0", System.Text.Encoding.ASCII.GetString(head));
        Assert.Equal(new[] { "t_backup_info", "t_backup_target", "t_database_info", "t_directory", "t_exclude_file",
            "t_extension", "t_extension_group", "t_file", "t_incomplete_file", "t_root_directory", "t_vss_snapshot" }, Tables(db));

        // Opening it again finds the version row and keeps the data.
        Assert.Equal(Tables(db), Tables(new BackupDatabase(tmp.Path)));
        // Pooling=False keeps this connection from reusing a pooled one that Database opened with
        // its key. Without that key, reading sqlite_master has to fail with SqliteException.
        using var plain = new SqliteConnection($"Data Source={db.DataSource};Pooling=False");
        plain.Open();
        using var cmd = plain.CreateCommand();
        cmd.CommandText = "select count(*) from sqlite_master";
        Assert.Throws<SqliteException>(() => cmd.ExecuteScalar());
    }

    [Fact]
    public void RowsWrittenThroughTableRowData_ReadBackEqual()
    {
        using var tmp = new TempFolder();
        var db = new BackupDatabase(tmp.Path);
        using var conn = db.CreateConnection();
        // ExtensionId and TakenDateFT start as null, so null columns go through the insert, and
        // one of them later goes through an update.
        var row = new File
        {
            DirectoryId = 3, RealPath = "a/b.txt", OriginalPath = "C:\\b.txt", ExtensionId = null,
            Hash = "h", Size = 42, LastWriteTimeFT = 133_000_000_000_000_000, TakenDateFT = null,
        };
        using (var cmd = conn.CreateCommand())
        {
            row.ConfigureInsertCommand(cmd);
            cmd.ExecuteNonQuery();
            // The same command and connection run the last-insert-id SQL, because SQLite keeps the
            // last inserted row id per connection.
            cmd.CommandText = row.GetLastInsertIdSql();
            row.Id = (long)cmd.ExecuteScalar()!;
        }
        // Changing one column after the insert checks that the update writes it, and "id = @id"
        // must match exactly one row.
        row.TakenDateFT = 7;
        using (var cmd = conn.CreateCommand())
        {
            row.ConfigureUpdateCommand(cmd, "id = @id", new SqliteParameter("@id", row.Id));
            Assert.Equal(1, cmd.ExecuteNonQuery());
        }

        using var select = conn.CreateCommand();
        select.CommandText = "select * from t_file";
        using var reader = select.ExecuteReader();
        Assert.True(reader.Read());
        // Rebuilding the row from the reader and comparing ToString output checks every column's
        // round trip; the asserts after it single out the null column and the updated value.
        var back = new File(reader);
        Assert.Equal(row.ToString(), back.ToString());
        Assert.Null(back.ExtensionId);
        Assert.Equal(7, back.TakenDateFT);
        Assert.False(reader.Read());
    }

    [Fact]
    public void AppDatabase_UpsertReplacesByTextKey()
    {
        using var tmp = new TempFolder();
        var db = new AppDatabase(tmp.Path);
        Assert.Contains("t_config", Tables(db));
        using var conn = db.CreateConnection();
        foreach (var value in new[] { "1", "2" })
        {
            using var cmd = conn.CreateCommand();
            // upsert: true with the same Key "k" twice means the second write replaces the first,
            // so one row with Value "2" remains.
            new Config { Key = "k", Value = value }.ConfigureInsertCommand(cmd, upsert: true);
            cmd.ExecuteNonQuery();
        }
        using var select = conn.CreateCommand();
        select.CommandText = "select * from t_config";
        using var reader = select.ExecuteReader();
        Assert.True(reader.Read());
        Assert.Equal("2", new Config(reader).Value);
        Assert.False(reader.Read());
    }
}
