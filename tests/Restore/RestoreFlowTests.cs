/*
 * Four desktop files are backed up: one has a hash from other text, and two clash with files
 * already in the save path. RestoreAndGetSameFile writes the free file, returns the clashes in
 * state.Result and logs the broken one. SameNameFileProcess then resolves the clashes, and
 * GetRestoreResult counts the outcome held by the process-wide GetRestoreResultManager.
 */
using CyraTra.Restore.Managers;
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Services;
using Xunit;

namespace CyraTra.Tests.Restore;

/// <summary>
/// Restore into a save path (mode 0: same-name files wait for the user), then the same-name
/// processing (overwrite and keep both), then the result. The work folder is staged at the root
/// of the save path, as the library does it.
/// </summary>
[Collection("service database")]
public class RestoreFlowTests
{
    [Fact]
    public async Task Restore_SameNameFiles_ThenOverwriteAndKeepBoth_ThenResultCounts()
    {
        // The manager is a single instance for the process, so results left by an earlier restore
        // would change the counts checked at the end.
        GetRestoreResultManager.Instance.Clear();
        using var vol = new BackupVolume();
        using var save = new TempFolder();
        long desktop = vol.AddDesktop();
        string restoreDir = Path.Combine(save.Path, "Desktop");
        System.IO.Directory.CreateDirectory(restoreDir);
        long a = vol.AddDesktopFile(desktop, "a.txt", "backup a"), b = vol.AddDesktopFile(desktop, "b.txt", "backup b"), c = vol.AddDesktopFile(desktop, "c.txt", "backup c");
        long broken = vol.AddDesktopFile(desktop, "d.txt", "backup d", hashOf: "something else");
        System.IO.File.WriteAllText(Path.Combine(restoreDir, "a.txt"), "mine");
        System.IO.File.WriteAllText(Path.Combine(restoreDir, "b.txt"), "mine");
        long before = vol.LastHistoryId();

        var state = new RestoreTaskState();
        await new RestoreAndGetSameFile().Execute(state, CancellationToken.None, new RestoreAndGetSameFileReq
        { TargetVolumn = vol.Volume, FileIdList = new() { a, b, c, broken }, SavePath = save.Path, Mode = 0 });

        Assert.True(state.IsCompleted);
        Assert.Null(state.ErrorMessage);
        // Only a and b clash with files already in restoreDir, so they come back as same-name
        // files and are left as they were; c is written.
        Assert.Equal(new[] { a, b }, state.Result!.File.Select(f => f.FileId).Order());
        Assert.Equal("backup c", System.IO.File.ReadAllText(Path.Combine(restoreDir, "c.txt")));
        Assert.Equal("mine", System.IO.File.ReadAllText(Path.Combine(restoreDir, "a.txt")));
        // d.txt's stored hash was made from other text, so it is logged as broken instead of being
        // restored.
        Assert.Contains(vol.HistoryMessagesSince(before), m => m.Contains("d.txt") && m.Contains("破損"));

        using var sameState = new SameNameFileProcessTaskState();
        // ProcessMethod 1 overwrites a.txt with the backup copy. Method 3 keeps both, writing the
        // backup as b_1.txt beside the user's b.txt.
        await new SameNameFileProcess().Execute(sameState, CancellationToken.None, new SameNameFileProcessReq
        {
            TargetVolumn = vol.Volume,
            SameNameFileList = new() { new() { FileId = a, ProcessMethod = 1 }, new() { FileId = b, ProcessMethod = 3 } },
        });
        Assert.True(sameState.IsCompleted);
        Assert.Equal("backup a", System.IO.File.ReadAllText(Path.Combine(restoreDir, "a.txt")));
        Assert.Equal("mine", System.IO.File.ReadAllText(Path.Combine(restoreDir, "b.txt")));
        Assert.Equal("backup b", System.IO.File.ReadAllText(Path.Combine(restoreDir, "b_1.txt")));

        var result = await new GetRestoreResult().Execute(new GetRestoreResultReq { TargetVolumn = vol.Volume });
        Assert.True(result.isGetDataSuccess);
        // The successes are a, b and c, which makes 3; the one failure is d.
        Assert.Equal((3L, 1L), (result.SuccessFileNum, result.FailureFileNum));
        Assert.Equal(Path.Combine(restoreDir, "d.txt"), Assert.Single(result.FailureFileList));
        // 24 B is the three restored copies "backup a", "backup b" and "backup c" at 8 bytes each;
        // d's 8 bytes are not counted.
        Assert.Equal("24 B", result.FileSize);
    }
}
