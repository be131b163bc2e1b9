/*
 * Starts the service in-process on a named pipe of its own and calls it through the App2Service
 * gRPC client. Calls covered: start checks, sign-in, settings save and load, the restore calls
 * with their duplex streams, history and the analytics consent flag. It also checks that a call
 * without an API key is refused, and outside Windows that a separately started service ends on
 * SIGTERM. RunningService is a class fixture, so every test here shares one server and client,
 * created once and disposed after the class.
 */
using System.IO.Pipes;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using CyraTra.Service;
using CyraTra.Tests.Restore;
using Grpc.Core;
using Grpc.Net.Client;
using Xunit;
using static CyraTra.Common.Network.Message.App2Service;

namespace CyraTra.Tests.Service;

/// <summary>The service started as Program.Start does it, on a pipe of its own, and a client through RpcChannel.</summary>
public sealed class RunningService : IDisposable
{
    /// <summary>
    /// The process id in the pipe name keeps test runs that happen at the same time from sharing a
    /// pipe.
    /// </summary>
    public string Pipe { get; } = "sb_test_" + Environment.ProcessId;
    readonly RpcServer server;
    readonly RpcChannel channel;
    public App2ServiceClient Client { get; }

    public RunningService()
    {
        server = Program.Start(Pipe);
        channel = new RpcChannel(Pipe);
        Client = channel.CreateClient<App2ServiceClient>();
    }

    public void Dispose()
    {
        channel.Dispose();
        // The channel is closed first. Stop is then waited on synchronously, since Dispose cannot
        // await.
        server.Stop().Wait();
    }
}

[Collection("service database")]
public class App2ServiceTests : IClassFixture<RunningService>
{
    readonly RunningService service;
    App2ServiceClient Client => service.Client;
    public App2ServiceTests(RunningService service) => this.service = service;

    [Fact]
    public void StartChecks_SystemVolumeListedAsNormal_DocumentVersionsSentBack()
    {
        // The EULA and privacy versions sent in the request must come back unchanged in the
        // response.
        var resp = Client.AS000001(new AS000001Request { CallerType = AS000001Request.Types.CallerType.InitialSetup, EulaVersion = "3", PrivacyVersion = "5" });
        // On Windows the system volume is the root of the system directory without its trailing
        // backslash, e.g. "C:\Windows\system32" gives root "C:\" and then "C:". Elsewhere it is
        // "/".
        string system = OperatingSystem.IsWindows() ? Path.GetPathRoot(Environment.SystemDirectory)!.TrimEnd('\\') : "/";
        Assert.Equal(AS000001Response.Types.Volumn.Types.Status.Normal, resp.AvailableTargetVolumn.Single(v => v.VolumnName == system).VolumnStatus);
        Assert.Equal(("3", "5"), (resp.EulaVersion, resp.PrivacyVersion));
    }

    [Fact]
    public void SignIn_RightPasswordOrAnswerPasses_WrongFails_OwnerOverwritten()
    {
        using var vol = new BackupVolume();
        // SignIn fixes the question at "q" to match BackupVolume's default and always sends the
        // new SID "S-new".
        AS000002Response SignIn(string password, string answer, bool overwrite = false) => Client.AS000002(new AS000002Request
        { TargetVolumn = vol.Volume, Password = password, SecurityQuestion = "q", SecurityAnswer = answer, UserSid = "S-new", OverwriteOwner = overwrite, UserGuid = "guid" });

        // A wrong password with a wrong answer fails, while the right answer alone passes.
        Assert.Equal(AS000002Response.Types.Result.Failed, SignIn("bad", "bad").Result);
        Assert.Equal(AS000002Response.Types.Result.Ok, SignIn("bad", "a").Result);
        // With the right password and overwrite set, the owner SID in t_backup_info becomes
        // "S-new", which is read directly from the backup database below.
        var ok = SignIn("pw", "", overwrite: true);
        Assert.Equal((AS000002Response.Types.Result.Ok, AS000002Response.Types.Usage.Private), (ok.Result, ok.Usage));
        using var conn = vol.Db.CreateConnection();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = "select owner_sid from t_backup_info";
        Assert.Equal("S-new", cmd.ExecuteScalar());
    }

    [Fact]
    public void Settings_SavedWithAS031003_ReadBackWithAS031001()
    {
        using var tmp = new TempFolder();
        // AS035003 returns the default extension groups for a usage, and the business defaults
        // must include an xlsx extension.
        var defaults = Client.AS035003(new AS035003Request { Usage = AS035003Request.Types.Usage.Business });
        Assert.Contains(defaults.ExtensionGroups, g => g.Category == AS035003Response.Types.ExtensionGroup.Types.Category.Business && g.Extensions.Any(e => e.Name == "xlsx"));

        // A folder with no database yields the default directories and extension groups, which are
        // then used to build the save request.
        var fresh = Client.AS031001(new AS031001Request { TargetVolumn = tmp.Path, Usage = AS031001Request.Types.Usage.Business });
        Assert.True(fresh.IsDefaultDirectories);
        Assert.False(fresh.IsHasDatabase);

        var save = new AS031003Request { TargetVolumn = tmp.Path, Password = "pw", SecurityQuestion = "q", SecurityAnwser = "a", BackupMaxSize = 100, UserSid = "S-1", UserGuid = "g" };
        save.Directories.Add(new AS031003Request.Types.Directory { Name = "D:\\work", DirectoryType = AS031003Request.Types.Directory.Types.DirectoryType.Other, BackupType = AS031003Request.Types.Directory.Types.BackupType.Must });
        // The response and request ExtensionGroup are separate message types. Serializing one and
        // parsing the bytes as the other carries over the fields whose numbers match.
        save.ExtensionGroups.AddRange(fresh.ExtensionGroups.Take(2).Select(g => AS031003Request.Types.ExtensionGroup.Parser.ParseFrom(Google.Protobuf.MessageExtensions.ToByteArray(g))));
        // The second group is saved with its delete flag set, so only the first group is read
        // back.
        save.ExtensionGroups[1].DeleteFlag = true;
        Assert.Equal(AS031003Response.Types.Result.Ok, Client.AS031003(save).Result);
        // A folder that does not exist is rejected with InvalidVolumn.
        Assert.Equal(AS031003Response.Types.Result.InvalidVolumn, Client.AS031003(new AS031003Request { TargetVolumn = Path.Combine(tmp.Path, "none") }).Result);

        var read = Client.AS031001(new AS031001Request { TargetVolumn = tmp.Path });
        Assert.True(read.IsHasDatabase);
        Assert.False(read.IsDefaultDirectories);
        Assert.Equal(("pw", "q", "a", 100L), (read.Password, read.SecurityQuestion, read.SecurityAnswer, read.BackupMaxSize));
        Assert.Equal("D:\\work", Assert.Single(read.Directories).Name);
        var group = Assert.Single(read.ExtensionGroups);
        Assert.Equal((fresh.ExtensionGroups[0].Name, fresh.ExtensionGroups[0].Extensions.Count), (group.Name, group.Extensions.Count));
        // After a successful save, the service reports itself as initialized.
        Assert.Equal(AS000000Response.Types.InitFlag.Inited, Client.AS000000(new AS000000Request()).InitFlag);

        // A loaded group sent back with delete_flag (D031 after D035's reset) is deleted; a new one is added.
        var reset = new AS031003Request { TargetVolumn = tmp.Path, UserSid = "S-1" };
        // The loaded group is referred to by its id alone, with only DeleteFlag set.
        reset.ExtensionGroups.Add(new AS031003Request.Types.ExtensionGroup { Id = group.Id, DeleteFlag = true });
        reset.ExtensionGroups.Add(new AS031003Request.Types.ExtensionGroup { Name = "mine" });
        Assert.Equal(AS031003Response.Types.Result.Ok, Client.AS031003(reset).Result);
        // After the reset, only the newly added group remains.
        Assert.Equal("mine", Assert.Single(Client.AS031001(new AS031001Request { TargetVolumn = tmp.Path }).ExtensionGroups).Name);
    }

    [Fact]
    public async Task Restore_FileList_SpaceCheck_DuplexRestoreWithSameNameFileAnswered_Result()
    {
        using var vol = new BackupVolume();
        using var save = new TempFolder();
        long desktop = vol.AddDesktop();
        long a = vol.AddDesktopFile(desktop, "a.txt", "backup a");
        long b = vol.AddDesktopFile(desktop, "b.txt", "backup b");
        string restoreDir = Path.Combine(save.Path, "Desktop");
        System.IO.Directory.CreateDirectory(restoreDir);
        System.IO.File.WriteAllText(Path.Combine(restoreDir, "a.txt"), "mine");

        // The right password lists both desktop files in the single folder.
        var list = Client.AS051001(new AS051001Request { TargetVolumn = vol.Volume, Password = "pw" });
        Assert.Equal(AS051001Response.Types.Result.Success, list.Result);
        var ids = list.Folders.Single().Files.Select(f => f.FileId).ToList();
        Assert.Equal(new[] { a, b }, ids.Order());

        // Each size is 8 because "backup a" and "backup b" are 8 bytes each.
        var space = Client.AS052002(new AS052002Request { TargetVolumn = vol.Volume, SavePath = save.Path, FileIdList = { ids }, FileSizeList = { 8, 8 } });
        Assert.True(space.IsMemorySufficient);

        using (var restore = Client.AS053003())
        {
            // Mode 0 leaves same-name files to the user. One request is written, and the last
            // response carries the list of clashes.
            await restore.RequestStream.WriteAsync(new AS053003Request { TargetVolumn = vol.Volume, SavePath = save.Path, Mode = 0, FileIdList = { ids } });
            // ReadAllAsync drains the stream until the server ends it, and only the final message
            // is checked.
            var last = (await restore.ResponseStream.ReadAllAsync().ToListAsync()).Last();
            Assert.True(last.IsCompleted && last.IsSuccess);
            var same = Assert.Single(last.FileList);
            Assert.Equal(a, same.FileId);
            // FileOriginalDate is the existing a.txt's last write time as text, compared with a
            // one-second tolerance.
            Assert.Equal(System.IO.File.GetLastWriteTime(Path.Combine(restoreDir, "a.txt")), DateTime.Parse(same.FileOriginalDate), TimeSpan.FromSeconds(1));
        }
        using (var sameName = Client.AS053004())
        {
            // ProcessMethod 1 overwrites the clashing a.txt with the backup copy.
            await sameName.RequestStream.WriteAsync(new AS053004Request { TargetVolumn = vol.Volume, SameNameFileList = { new AS053004Request.Types.SameNameFileEntity { FileId = a, ProcessMethod = 1 } } });
            Assert.True((await sameName.ResponseStream.ReadAllAsync().ToListAsync()).Last().IsComplete);
        }
        Assert.Equal("backup a", System.IO.File.ReadAllText(Path.Combine(restoreDir, "a.txt")));

        var result = Client.AS053005(new AS053005Request { TargetVolumn = vol.Volume });
        Assert.True(result.IsGetDataSuccess);
        // b was written directly and a by overwrite, so there are two successes and no failure.
        Assert.Equal((2L, 0L), (result.SuccessFileNum, result.FaileFileNum));
    }

    [Fact]
    public async Task Restore_RetryWhileFileStaysLocked_PromptsAgain()
    {
        using var vol = new BackupVolume();
        using var save = new TempFolder();
        long a = vol.AddDesktopFile(vol.AddDesktop(), "a.txt", "backup a");
        string target = Path.Combine(save.Path, "Desktop", "a.txt");
        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(target)!);
        System.IO.File.WriteAllText(target, "mine");
        // The 30-second cap makes a stream that never ends cancel the call instead of hanging the
        // run.
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        using var restore = Client.AS053003(cancellationToken: cts.Token);
        // NextPrompt reads responses until one waits for the user and returns its locked path. An
        // empty string means the stream ended without a prompt.
        async Task<string> NextPrompt()
        {
            while (await restore.ResponseStream.MoveNext(cts.Token))
                if (restore.ResponseStream.Current.IsWaitingForUser) return restore.ResponseStream.Current.LockedFilePath;
            return "";
        }
        var retry = new AS053003Request { UserAction = AS053003Request.Types.UserAction.Retry };
        // FileShare.None holds the target locked for the whole block, so the mode 2 restore cannot
        // write it and prompts; the retry inside the block meets the same lock and prompts again.
        using (new FileStream(target, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
        {
            await restore.RequestStream.WriteAsync(new AS053003Request { TargetVolumn = vol.Volume, SavePath = save.Path, Mode = 2, FileIdList = { a } });
            Assert.Equal(target, await NextPrompt());
            await restore.RequestStream.WriteAsync(retry);
            Assert.Equal(target, await NextPrompt());
        }
        // Disposing the FileStream released the lock, so this retry completes and the backup copy
        // replaces the file.
        await restore.RequestStream.WriteAsync(retry);
        Assert.True((await restore.ResponseStream.ReadAllAsync(cts.Token).ToListAsync()).Last().IsSuccess);
        Assert.Equal("backup a", System.IO.File.ReadAllText(target));
    }

    [Fact]
    public void StartedByHand_EndsOnSigterm()
    {
        // The kill command and SIGTERM are only used outside Windows, so on Windows this test
        // returns at once.
        if (OperatingSystem.IsWindows()) return;
        using var tmp = new TempFolder();
        var start = new System.Diagnostics.ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) { RedirectStandardOutput = true };
        start.Environment["TMPDIR"] = tmp.Path; // its own socket path, not the one of a service started by hand
        using var process = System.Diagnostics.Process.Start(start)!;
        // Standard output is read until a line starts with the service name. A null from ReadLine,
        // meaning the output ended, is replaced by that name so the loop also stops.
        while (!(process.StandardOutput.ReadLine() ?? Program.ServiceName).StartsWith(Program.ServiceName)) { }
        System.Diagnostics.Process.Start("kill", $"-TERM {process.Id}")!.WaitForExit();
        // The process gets up to 10 seconds to exit. If it is still running it is killed, so it
        // does not outlive the test when the assert fails.
        bool exited = process.WaitForExit(10_000);
        if (!exited) process.Kill();
        Assert.True(exited);
    }

    [Fact]
    public void History_AddedListedAndDeleted()
    {
        // AS000003 adds a history message, and the first entry AS061001 lists is taken as the one
        // just added.
        Client.AS000003(new AS000003Request { Message = "from the app" });
        var added = Client.AS061001(new AS061001Request()).Histories.First();
        Assert.Equal("from the app", added.Message);

        // Delete mode One without an Id is refused as InvalidParam.
        Assert.Equal(AS061002Response.Types.Result.InvalidParam, Client.AS061002(new AS061002Request { DeleteMode = AS061002Request.Types.DeleteMode.One }).Result);
        Client.AS061002(new AS061002Request { DeleteMode = AS061002Request.Types.DeleteMode.One, Id = added.Id });
        Assert.DoesNotContain(Client.AS061001(new AS061001Request()).Histories, h => h.Id == added.Id);
        // Mode All empties the history of the shared service database.
        Client.AS061002(new AS061002Request { DeleteMode = AS061002Request.Types.DeleteMode.All });
        Assert.Empty(Client.AS061001(new AS061001Request()).Histories);
    }

    [Fact]
    public void Ga4Consent_SetThenGet()
    {
        Client.AS071001(new AS071001Request { Ga4Flag = AS071001Request.Types.GA4Flag.Enabled });
        var on = Client.AS071002(new AS071002Request());
        Assert.Equal(AS071002Response.Types.GA4Flag.Enabled, on.Ga4Flag);
        // The consent response also carries a non-empty service version.
        Assert.False(string.IsNullOrEmpty(on.ServiceVersion));
        Client.AS071001(new AS071001Request { Ga4Flag = AS071001Request.Types.GA4Flag.Disabled });
        Assert.Equal(AS071002Response.Types.GA4Flag.Disabled, Client.AS071002(new AS071002Request()).Ga4Flag);
    }

    [Fact]
    public void CallWithoutApiKey_IsRefused()
    {
        // The handler connects straight to the service's pipe through a plain gRPC channel rather
        // than RpcChannel, so the call carries no API key.
        var handler = new SocketsHttpHandler
        {
            ConnectCallback = async (_, token) =>
            {
                var pipe = new NamedPipeClientStream(".", service.Pipe, PipeDirection.InOut, PipeOptions.Asynchronous);
                await pipe.ConnectAsync(token);
                return pipe;
            },
        };
        using var channel = GrpcChannel.ForAddress("http://localhost", new GrpcChannelOptions { HttpHandler = handler });
        var e = Assert.Throws<RpcException>(() => new App2ServiceClient(channel).AS000000(new AS000000Request()));
        // The service must refuse the call with Unauthenticated rather than answer it.
        Assert.Equal(StatusCode.Unauthenticated, e.StatusCode);
    }
}
