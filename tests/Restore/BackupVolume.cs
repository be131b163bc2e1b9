/*
 * Builds a backup volume for restore tests. The constructor creates the backup root folder, opens
 * a BackupDatabase there and writes one BackupInfo row holding the password, security question and
 * answer that sign-in and list calls are checked against. The Add helpers insert Directory and
 * File rows through Rows.Insert, each on a connection of its own. AddDesktopFile also writes the
 * copy to disk, with a hash of either its content or another text. The history helpers read
 * t_history from the shared service database, so a test can see the messages logged after a given
 * id.
 */
using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using Dir = CyraTra.Common.DB.Backup.Directory;
using File = CyraTra.Common.DB.Backup.File;

namespace CyraTra.Tests.Restore;

/// <summary>
/// A backup volume in a temporary folder, laid out the way the restore library reads it: the
/// backup database under volume + BackupDatabase.RelativeBackupDatabasePath.
/// </summary>
public sealed class BackupVolume : IDisposable
{
    readonly TempFolder tmp = new();
    public string Volume => Path.Combine(tmp.Path, "vol");
    public string BackupRoot => Volume + BackupDatabase.RelativeBackupDatabasePath;
    public BackupDatabase Db { get; }
    /// <summary>
    /// The service database sits under the test binaries' folder and is shared. That is why the
    /// test classes touching it join the "service database" collection, which keeps xUnit from
    /// running them in parallel.
    /// </summary>
    public ServiceDatabase ServiceDb { get; } = new(AppContext.BaseDirectory);

    public BackupVolume(string password = "pw", string question = "q", string answer = "a")
    {
        System.IO.Directory.CreateDirectory(BackupRoot);
        Db = new BackupDatabase(BackupRoot);
        // The defaults "pw", "q" and "a" are the right answers the sign-in and list tests pass.
        // Passing an empty question and answer gives a volume with no security question set.
        Insert(new BackupInfo { OwnerSid = "S-1-5-21", Password = password, SecurityQuestion = question, SecurityAnswer = answer, OriginalVolumn = "C:\\", BackupMaxSize = 0, SystemSku = "sku" });
    }

    public long Insert(TableRowData row) => Rows.Insert(Db, row);

    /// <summary>
    /// RealPath is the directory type number as text, and AddDesktopFile builds the same folder
    /// name on disk from Desktop's type.
    /// </summary>
    public long AddDirectory(long type, string originalPath) =>
        Insert(new Dir { DirectoryType = type, RealPath = type.ToString(), OriginalPath = originalPath, BackupType = Dir.BackupTypeEnum.Must, DeleteFlag = 0 });

    public long AddFile(long directoryId, string originalPath, long size, string hash = "") =>
        Insert(new File { DirectoryId = directoryId, RealPath = Path.GetFileName(originalPath), OriginalPath = originalPath, Hash = hash, Size = size, LastWriteTimeFT = 1 });

    /// <summary>A Desktop directory: its backup copies go under BackupRoot/Desktop/10, restores into SavePath/Desktop.</summary>
    public long AddDesktop() => AddDirectory(Dir.DirectoryTypeEnum.Desktop, "\\");

    /// <summary>A backed-up file with its copy under the backup root; hashOf gives another content's XXH3 (a broken copy).</summary>
    public long AddDesktopFile(long desktop, string name, string content, string? hashOf = null)
    {
        string folder = Path.Combine(BackupRoot, "Desktop", Dir.DirectoryTypeEnum.Desktop.ToString());
        System.IO.Directory.CreateDirectory(folder);
        System.IO.File.WriteAllText(Path.Combine(folder, name), content);
        // The hash is XXH3 over UTF-8 bytes, written as uppercase hex. With hashOf set, the stored
        // hash doesn't match the file's bytes, so the restore sees the copy as broken.
        string hash = Convert.ToHexString(System.IO.Hashing.XxHash3.Hash(System.Text.Encoding.UTF8.GetBytes(hashOf ?? content)));
        // The size stored is content.Length in characters, which equals the byte count for the
        // ASCII contents used here, e.g. "backup a" is 8.
        return AddFile(desktop, "\\" + name, content.Length, hash);
    }

    public List<string> HistoryMessagesSince(long id)
    {
        using var conn = ServiceDb.CreateConnection();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = "select message from t_history where id > @id order by id";
        cmd.Parameters.AddWithValue("@id", id);
        using var reader = cmd.ExecuteReader();
        var messages = new List<string>();
        while (reader.Read()) messages.Add(reader.GetString(0));
        return messages;
    }

    public long LastHistoryId()
    {
        using var conn = ServiceDb.CreateConnection();
        using var cmd = conn.CreateCommand();
        // ifnull gives 0 on an empty table, so HistoryMessagesSince(0) then returns every message.
        cmd.CommandText = "select ifnull(max(id), 0) from t_history";
        return (long)cmd.ExecuteScalar()!;
    }

    public void Dispose() => tmp.Dispose();
}
