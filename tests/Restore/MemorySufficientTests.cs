/*
 * Checks MemorySufficient's space check. A target volume without the backup folder reports
 * IsDriveNoExist. With a real volume, a one-byte request fits and one a terabyte over the save
 * drive's free space does not.
 */
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Services;
using Xunit;

namespace CyraTra.Tests.Restore;

[Collection("service database")]
public class MemorySufficientTests
{
    [Fact]
    public async Task SpaceCheck_MissingBackupFolder_ReportsNoDrive()
    {
        using var tmp = new TempFolder();
        // tmp.Path has no backup database folder under it, so the check reports the drive missing
        // and does not call the space sufficient.
        var resp = await new MemorySufficient().Execute(new MemorySufficientReq { TargetVolumn = tmp.Path, SavePath = tmp.Path, FileSizeList = new() { 1 } });
        Assert.True(resp.IsDriveNoExist);
        Assert.False(resp.IsMemorySufficient);
    }

    [Fact]
    public async Task SpaceCheck_SmallRequestFits_ATerabyteOverTheFreeSpaceDoesNot()
    {
        using var vol = new BackupVolume();
        using var save = new TempFolder();
        // Fits sends one request with a single file size and returns only IsMemorySufficient.
        Task<bool> Fits(long size) => new MemorySufficient().Execute(new MemorySufficientReq { TargetVolumn = vol.Volume, SavePath = save.Path, FileSizeList = new() { size } }).ContinueWith(t => t.Result.IsMemorySufficient);
        Assert.True(await Fits(1));
        // far over it: other processes on the disk may free some between the two reads
        Assert.False(await Fits(new DriveInfo(save.Path).AvailableFreeSpace + (1L << 40)));
    }
}
