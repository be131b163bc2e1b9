/*
 * Drives whole backup passes through the running service's gRPC client. Each test uses AS031003 to
 * save settings for its own temporary volume, then starts or interrupts a pass with AS041001 or a
 * restore. It follows the pass on the TS001001 status stream and afterwards checks the copied
 * files and what AS041002 or AS061001 report. All tests share one service instance through the
 * class fixture, and the collection keeps them from running in parallel with other tests in that
 * collection.
 */
using BackupDatabase = CyraTra.Common.DB.Backup.BackupDatabase;
using CyraTra.Common.Network.Message;
using Grpc.Core;
using Xunit;
using static CyraTra.Common.Network.Message.App2Service;
using Status = CyraTra.Common.Network.Message.TS001001Response.Types.Status;

namespace CyraTra.Tests.Service;

/// <summary>A backup pass started and followed through the running service.</summary>
[Collection("service database")]
public class BackupRunTests : IClassFixture<RunningService>
{
    readonly App2ServiceClient client;
    public BackupRunTests(RunningService service) => client = service.Client;

    /// <summary>Saves settings for a target volume in tmp: the given source folders (must), one group backing up .txt.</summary>
    string Setup(TempFolder tmp, params string[] sources) => Setup(tmp, 0, sources);

    /// <summary>
    /// maxSize is sent as BackupMaxSize; the overload above always passes 0.
    /// </summary>
    string Setup(TempFolder tmp, long maxSize, params string[] sources)
    {
        // The backup volume lives inside tmp, so the copied files and the backup database are
        // deleted along with it.
        string volume = Path.Combine(tmp.Path, "vol");
        System.IO.Directory.CreateDirectory(volume);
        // Folders of type Other are relative to the backed-up volume; the empty volume makes these absolute paths that.
        var req = new AS031003Request { TargetVolumn = volume, OriginalVolumn = "", UserSid = "S-1", UserGuid = "g", Password = "pw", BackupMaxSize = maxSize };
        // Each source becomes a Must folder of type Other.
        foreach (var source in sources)
            req.Directories.Add(new AS031003Request.Types.Directory { Name = source, DirectoryType = AS031003Request.Types.Directory.Types.DirectoryType.Other, BackupType = AS031003Request.Types.Directory.Types.BackupType.Must });
        // .txt is the only extension in the only group, so files with any other extension are not
        // copied.
        var group = new AS031003Request.Types.ExtensionGroup { Name = "docs", Priority = 1, BackupFlag = AS031003Request.Types.ExtensionGroup.Types.BackupFlag.Backup, Category = AS031003Request.Types.ExtensionGroup.Types.Category.Document };
        group.Extensions.Add(new AS031003Request.Types.ExtensionGroup.Types.Extension { Name = "txt", BackupFlag = AS031003Request.Types.ExtensionGroup.Types.Extension.Types.BackupFlag.Backup });
        req.ExtensionGroups.Add(group);
        // AS031003 must accept the settings before a pass can run on them.
        Assert.Equal(AS031003Response.Types.Result.Ok, client.AS031003(req).Result);
        // Backup root: the volume path followed by the relative database path. Copied files are
        // looked for beneath it.
        return volume + BackupDatabase.RelativeBackupDatabasePath;
    }

    /// <summary>Sends the operation and returns the statuses TS001001 streams until the pass has ended.</summary>
    Task<List<Status>> RunUntilEnded(params AS041001Request.Types.Operation[] operations) => RunUntilEnded(() =>
    {
        foreach (var operation in operations)
            Assert.Equal(AS041001Response.Types.Result.Ok, client.AS041001(new AS041001Request { Operation = operation }).Result);
        return Task.CompletedTask;
    });

    /// <summary>Runs act and returns the statuses TS001001 streams until the pass has ended.</summary>
    async Task<List<Status>> RunUntilEnded(Func<Task> act)
    {
        // Bounds the whole wait, so a pass that never ends fails the test instead of hanging it.
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        // The subscription is made before act runs, so no status the pass sends is missed.
        using var stream = client.TS001001(new TS001001Request(), cancellationToken: cts.Token);
        // The first message is the current status. It must not be Backuping, or a pass left over
        // from another test would be followed instead.
        Assert.True(await stream.ResponseStream.MoveNext(cts.Token));
        Assert.NotEqual(Status.Backuping, stream.ResponseStream.Current.Status);
        await act();
        var seen = new List<Status>();
        // Reading stops at the first Idle or BackupError after act. The Count check makes sure at
        // least one status is read.
        while (seen.Count == 0 || seen[^1] is not (Status.Idle or Status.BackupError))
        {
            Assert.True(await stream.ResponseStream.MoveNext(cts.Token));
            seen.Add(stream.ResponseStream.Current.Status);
        }
        return seen;
    }

    [Fact]
    public async Task Start_CopiesOnlyBackedUpExtensions_LockedFileIncomplete_StateReported()
    {
        using var tmp = new TempFolder();
        string docs = Path.Combine(tmp.Path, "docs"), work = Path.Combine(tmp.Path, "work");
        System.IO.Directory.CreateDirectory(Path.Combine(work, "sub"));
        System.IO.Directory.CreateDirectory(docs);
        File.WriteAllText(Path.Combine(docs, "a.txt"), "12345");
        File.WriteAllText(Path.Combine(docs, "b.xyz"), "not backed up");
        File.WriteAllText(Path.Combine(work, "sub", "c.txt"), "locked");
        string root = Setup(tmp, docs, work);

        List<Status> statuses;
        // The file is opened with FileShare.None so the service can't read c.txt while the pass
        // runs.
        using (new FileStream(Path.Combine(work, "sub", "c.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            statuses = await RunUntilEnded(AS041001Request.Types.Operation.Start);

        // The locked file still lets the pass end with Idle rather than BackupError.
        Assert.Equal(new[] { Status.Backuping, Status.Idle }, statuses);
        // b.xyz is not copied because no group holds its extension, and c.txt is not copied
        // because it was locked. The database file under the root is ignored.
        Assert.Equal(new[] { "a.txt" }, System.IO.Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).Select(Path.GetFileName).Where(n => n != BackupDatabase.DataSourceFileName));

        var state = client.AS041002(new AS041002Request());
        Assert.Equal(AS041002Response.Types.BackupFlag.NotBackup, state.BackupFlag);
        Assert.True(state.HasBackupDate);
        // c.txt holds six bytes, so 5 in both sizes means only a.txt is counted.
        Assert.Equal((5L, 5L), (state.DocumentFileSize, state.BackupFileSize));
        var byPath = state.Directories.ToDictionary(d => d.OriginalPath);
        Assert.Equal("a.txt", Assert.Single(byPath[docs].CompleteFiles).Name);
        Assert.Empty(byPath[work].CompleteFiles);
        // The locked file is reported as incomplete under its own directory.
        Assert.Equal("c.txt", Assert.Single(byPath[work].IncompleteFiles).Name);
    }

    /// <summary>Settings whose pass copies 300 files: long enough to be stopped while it runs.</summary>
    string SetupLongPass(TempFolder tmp)
    {
        string docs = Path.Combine(tmp.Path, "docs");
        System.IO.Directory.CreateDirectory(docs);
        // 300 one-byte files keep the pass running long enough for the next request to arrive
        // during it.
        for (int i = 0; i < 300; i++) File.WriteAllText(Path.Combine(docs, $"{i}.txt"), "x");
        return Setup(tmp, docs);
    }

    [Fact]
    public async Task Stop_DuringPass_StopsIt()
    {
        using var tmp = new TempFolder();
        string root = SetupLongPass(tmp);

        // Stop is sent as soon as Start has been accepted.
        var statuses = await RunUntilEnded(AS041001Request.Types.Operation.Start, AS041001Request.Types.Operation.Stop);

        Assert.Equal(new[] { Status.Backuping, Status.BackupStopping, Status.Idle }, statuses);
        // Fewer than 300 copies shows that the pass ended before every file was copied.
        Assert.True(System.IO.Directory.EnumerateFiles(root, "*.txt", SearchOption.AllDirectories).Count() < 300);
        // The first history entry must carry the stop message.
        Assert.Equal("バックアップを中止しました。", client.AS061001(new AS061001Request()).Histories.First().Message);
    }

    [Fact]
    public async Task Restore_DuringPass_StopsIt()
    {
        using var tmp = new TempFolder();
        SetupLongPass(tmp);

        var statuses = await RunUntilEnded(async () =>
        {
            // Start's result is not checked here; the restore request follows at once on the same
            // volume.
            client.AS041001(new AS041001Request { Operation = AS041001Request.Types.Operation.Start });
            using var restore = client.AS053003();
            await restore.RequestStream.WriteAsync(new AS053003Request { TargetVolumn = Path.Combine(tmp.Path, "vol"), SavePath = tmp.Path });
            // Draining the restore responses lets act complete.
            await restore.ResponseStream.ReadAllAsync().ToListAsync();
        });

        // Starting a restore takes the running pass through BackupStopping to Idle.
        Assert.Equal(new[] { Status.Backuping, Status.BackupStopping, Status.Idle }, statuses);
    }

    [Fact]
    public async Task Start_FileOverTheSizeLimit_IsExcludedNotCopied()
    {
        using var tmp = new TempFolder();
        string docs = Path.Combine(tmp.Path, "docs");
        System.IO.Directory.CreateDirectory(docs);
        File.WriteAllText(Path.Combine(docs, "small.txt"), "12345");
        // 100 bytes is over the limit of 50, while small.txt's 5 bytes fit.
        File.WriteAllText(Path.Combine(docs, "large.txt"), new string('x', 100));
        Setup(tmp, 50, docs);

        Assert.Equal(Status.Idle, (await RunUntilEnded(AS041001Request.Types.Operation.Start)).Last());

        var state = client.AS041002(new AS041002Request());
        // Only small.txt's 5 bytes are backed up, and the limit is reported back as it was set.
        Assert.Equal((5L, 50L), (state.BackupFileSize, state.BackupMaxSize));
        Assert.Equal("small.txt", Assert.Single(state.Directories.Single().CompleteFiles).Name);
        // The oversized file is listed as excluded rather than as a complete or incomplete file.
        Assert.Equal("large.txt", Assert.Single(state.ExcludeFiles).Name);
    }
}
