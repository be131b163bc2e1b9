/*
 * Exercises the backup database manager's queries against a fresh SQLite database for each test.
 * The constructor opens the database in a temporary folder and wraps it in the manager. Seed then
 * uses the manager's own insert calls to build one fixed layout of directories, extension groups
 * and targets. Each test checks query results against counts and sizes worked out by hand from
 * that layout, and a final test reads a priority-to-count CSV.
 */
using CyraTra.Backup;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.Sqlite;
using Microsoft.Data.Sqlite;
using Xunit;
using Dir = CyraTra.Common.DB.Backup.Directory;
using File = CyraTra.Common.DB.Backup.File;

namespace CyraTra.Tests.Service;

public sealed class BackupDBManagerTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own folder and database.
    /// </summary>
    readonly TempFolder tmp = new();
    readonly BackupDatabase db;
    readonly BackupDBManager mgr;
    /// <summary>
    /// Row ids set by Seed; they stay zero in tests that don't call it.
    /// </summary>
    long must, download, optional, off, deleted, pictures, music;

    public BackupDBManagerTests()
    {
        db = new BackupDatabase(tmp.Path);
        mgr = new BackupDBManager(db);
    }

    public void Dispose()
    {
        // The manager is disposed first so that its connection no longer holds the database file
        // when the folder is deleted.
        mgr.Dispose();
        tmp.Dispose();
    }

    long Insert(TableRowData row) => Rows.Insert(db, row);

    long AddDirectory(long type, long backupType, long deleteFlag = Dir.DeleteFlagEnum.Normal)
    {
        // The insert must report exactly one affected row. The new row's id is then taken to be
        // the largest id in the table.
        Assert.Equal(1, mgr.InsertDirectory(new Dir { DirectoryType = type, RealPath = "r", OriginalPath = $"C:\\d{type}", BackupType = backupType, DeleteFlag = deleteFlag }));
        return mgr.GetAllDirectory().Max(d => d.Id!.Value);
    }

    long AddGroup(string name) => Insert(new ExtensionGroup { Name = name, Priority = 1, DatePriority = 0, BackupFlag = 1, Type = 0, Category = 0, DeleteFlag = 0 });

    long AddTarget(long dir, long ext, long size, long status, string path)
    {
        mgr.InsertBackupTarget(new BackupTarget { DirectoryId = dir, OriginalAbsolutePath = "C:\\" + path, OriginalRelativePath = path, ExtensionId = ext, Hash = "", Size = size, LastWriteTimeFT = 1, Status = status });
        // The same largest-id lookup, limited to the target's directory.
        return mgr.GetBackupTargetByDirectoryId(dir).Max(t => t.Id!.Value);
    }

    void AddFile(long dir, string path, long size) =>
        mgr.InsertFile(new File { DirectoryId = dir, RealPath = path, OriginalPath = path, Hash = "", Size = size, LastWriteTimeFT = 1 });

    void Seed()
    {
        // Layout: must and download are Must directories, optional is Optional, off is Not, and
        // deleted is Must but flagged as deleted.
        must = AddDirectory(Dir.DirectoryTypeEnum.Desktop, Dir.BackupTypeEnum.Must);
        download = AddDirectory(Dir.DirectoryTypeEnum.Download, Dir.BackupTypeEnum.Must);
        optional = AddDirectory(Dir.DirectoryTypeEnum.Document, Dir.BackupTypeEnum.Optional);
        off = AddDirectory(Dir.DirectoryTypeEnum.Music, Dir.BackupTypeEnum.Not);
        deleted = AddDirectory(Dir.DirectoryTypeEnum.Video, Dir.BackupTypeEnum.Must, Dir.DeleteFlagEnum.Deleted);
        long jpg = Insert(new Extension { ExtensionGroupId = pictures = AddGroup("pictures"), Name = "jpg", BackupFlag = 1, Type = 0, DeleteFlag = 0 });
        long mp3 = Insert(new Extension { ExtensionGroupId = music = AddGroup("music"), Name = "mp3", BackupFlag = 1, Type = 0, DeleteFlag = 0 });
        // Sizes are powers of two, so each sum below names its rows: a.jpg 10, b.jpg 20 in
        // download, c.jpg 40 Complete, d.jpg 80 in optional, e.mp3 160.
        AddTarget(must, jpg, 10, BackupTarget.StatusEnum.Incomplete, "a.jpg");
        AddTarget(download, jpg, 20, BackupTarget.StatusEnum.Incomplete, "b.jpg");
        AddTarget(must, jpg, 40, BackupTarget.StatusEnum.Complete, "c.jpg");
        AddTarget(optional, jpg, 80, BackupTarget.StatusEnum.Incomplete, "d.jpg");
        AddTarget(must, mp3, 160, BackupTarget.StatusEnum.Incomplete, "e.mp3");
    }

    /// <summary>
    /// Sorted so the assertions don't depend on the order in which rows come back.
    /// </summary>
    static string[] Paths(IEnumerable<BackupTarget> targets) => targets.Select(t => t.OriginalRelativePath!).Order().ToArray();

    [Fact]
    public void BackupTargets_ByGroupBackupTypeAndStatus()
    {
        Seed();
        // Only Incomplete targets come back, so c.jpg drops out. The flag then splits by
        // directory: true keeps b.jpg from the download directory, and false keeps a.jpg from the
        // other one.
        Assert.Equal(new[] { "a.jpg", "b.jpg" }, Paths(mgr.GetBackupTargetByExtensionGroupIdAndDirectoryBackupType(pictures, Dir.BackupTypeEnum.Must)));
        Assert.Equal(new[] { "b.jpg" }, Paths(mgr.GetBackupTargetByExtensionGroupIdAndDirectoryBackupType(pictures, Dir.BackupTypeEnum.Must, true)));
        Assert.Equal(new[] { "a.jpg" }, Paths(mgr.GetBackupTargetByExtensionGroupIdAndDirectoryBackupType(pictures, Dir.BackupTypeEnum.Must, false)));
        Assert.Equal(new[] { "d.jpg" }, Paths(mgr.GetBackupTargetByExtensionGroupIdAndDirectoryBackupType(pictures, Dir.BackupTypeEnum.Optional)));
        Assert.Equal(new[] { "a.jpg", "b.jpg", "e.mp3" }, Paths(mgr.GetBackupTargetByDirectoryBackupType(Dir.BackupTypeEnum.Must)));
        // 190 leaves out c.jpg's 40 because c.jpg is Complete.
        Assert.Equal(10 + 20 + 160, mgr.GetBackupTargetTotalSizeByDirectoryBackupType(Dir.BackupTypeEnum.Must));
        Assert.Equal(new[] { "c.jpg" }, Paths(mgr.GetBackupTargetByStatus(BackupTarget.StatusEnum.Complete)));
        Assert.Equal(4, mgr.GetBackupTargetCountByStatus(BackupTarget.StatusEnum.Incomplete));

        var view = mgr.GetGa4Backup();
        // This view counts every status: the Must count of 4 and size of 230 = 10 + 20 + 40 + 160
        // include the Complete c.jpg, which is also the one complete file.
        Assert.Equal((1L, 4L, 1L, 230L, 80L), (view.CompleteFileCount, view.MustFileCount, view.OptionalFileCount, view.MustFileSize, view.OptionalFileSize));
    }

    [Fact]
    public void TargetsThatWereNotUpdated_AreDeleted()
    {
        Seed();
        Assert.Equal(1, mgr.GetUpdatedFileCount());
        // The one row counted and removed is c.jpg, the only Complete target, since the Incomplete
        // count stays at 4.
        Assert.Equal(1, mgr.DeleteNoUpdateBackupTarget());
        Assert.Equal(0, mgr.GetUpdatedFileCount());
        Assert.Equal(4, mgr.GetBackupTargetCountByStatus(BackupTarget.StatusEnum.Incomplete));
    }

    [Fact]
    public void Files_NotInTargets_SizesAndSummaries()
    {
        Seed();
        AddFile(must, "a.jpg", 1);       // still a target
        AddFile(must, "gone.JPG", 2);    // no target any more
        AddFile(optional, "x.txt", 4);   // no target any more
        AddFile(off, "y.mp3", 8);        // directory not backed up
        AddFile(deleted, "z", 16);       // directory deleted

        // gone.JPG and x.txt sit in backed-up directories with no matching target. a.jpg still has
        // a target, y.mp3 is in a Not directory and z is in a deleted one, so none of those three
        // is returned.
        Assert.Equal(new[] { "gone.JPG", "x.txt" }, mgr.GetFileNotInBackupTarget().Select(f => f.OriginalPath!).Order());
        // 31 = 1 + 2 + 4 + 8 + 16, so the total takes every file row whatever its directory.
        Assert.Equal(31, mgr.GetTotalSizeFromFile());
        var summary = mgr.GetGa4FileSummary();
        // Must covers a.jpg, gone.JPG and z: 1 + 2 + 16 = 19. The deleted directory still counts
        // here, while y.mp3 in the Not directory is left out.
        Assert.Equal((3L, 1L, 19L, 4L), (summary.MustFileCount, summary.OptionalFileCount, summary.MustFileSize, summary.OptionalFileSize));
        var counts = mgr.GetFileExtensionCounts();
        // gone.JPG is counted under lowercase jpg together with a.jpg, and z, which has no
        // extension, falls under なし.
        Assert.Equal(2, counts["jpg"]);
        Assert.Equal(1, counts["なし"]);
    }

    [Fact]
    public void SqliteErrors_DiskFullStopsAndOthersReconnectThenThrow()
    {
        // 13 and 1 are SQLite's SQLITE_FULL and SQLITE_ERROR result codes.
        Assert.True(BackupDBManager.IsDiskFullSqliteExtendedErrorCode(13));
        Assert.False(BackupDBManager.IsReconnectSqliteExtendedErrorCode(13));
        Assert.True(BackupDBManager.IsReconnectSqliteExtendedErrorCode(1));

        // Another error is retried on a new connection and rethrown once the retries are spent.
        using (var conn = db.CreateConnection())
        using (var cmd = conn.CreateCommand())
        {
            // The table is dropped on a separate connection, so the manager's next delete fails
            // with SQLITE_ERROR, which is a reconnect code.
            cmd.CommandText = "drop table t_backup_target";
            cmd.ExecuteNonQuery();
        }
        var other = Assert.Throws<SqliteException>(() => mgr.DeleteNoUpdateBackupTarget());
        Assert.Equal(1, other.SqliteErrorCode);

        // A full database becomes SqlDiskFullException.
        using (var tx = mgr.BeginTransaction())
        using (var cmd = tx.Connection!.CreateCommand())
        {
            cmd.Transaction = tx;
            // max_page_count holds only for the connection that sets it, so it is set through the
            // manager's own transaction. A limit below the current size stops the file from
            // growing.
            cmd.CommandText = "pragma max_page_count = 1";
            cmd.ExecuteNonQuery();
            tx.Commit();
        }
        // A 100,000-character path needs new pages, so this insert fails with SQLITE_FULL.
        Assert.Throws<SqlDiskFullException>(() => mgr.InsertDirectory(new Dir { DirectoryType = 0, RealPath = new string('x', 100_000), OriginalPath = "", BackupType = 0, DeleteFlag = 0 }));
    }

    [Fact]
    public void AntiBiasStrategy_ReadsCountsByPriority()
    {
        string csv = Path.Combine(tmp.Path, "strategy.csv");
        // The header row, the quoted "30" and the trailing newline all have to parse.
        System.IO.File.WriteAllText(csv, "priority,count\n0,5\n1,\"30\"\n2,10\n");
        var strategy = new AntiBiasStrategy(csv);
        Assert.Equal(30, strategy.GetNumberToCopy(1));
        // Priority 9 has no row and gets 5, the count on the priority 0 row.
        Assert.Equal(5, strategy.GetNumberToCopy(9));
    }
}
