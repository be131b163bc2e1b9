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
        var resp = await new MemorySufficient().Execute(new MemorySufficientReq { TargetVolumn = tmp.Path, SavePath = tmp.Path, FileSizeList = new() { 1 } });
        Assert.True(resp.IsDriveNoExist);
        Assert.False(resp.IsMemorySufficient);
    }

    [Fact]
    public async Task SpaceCheck_ClusterSizeNeedsKernel32_OffWindowsEndsAsErrorInHistory()
    {
        using var vol = new BackupVolume();
        long before = vol.LastHistoryId();
        var resp = await new MemorySufficient().Execute(new MemorySufficientReq { TargetVolumn = vol.Volume, SavePath = vol.Volume, FileSizeList = new() { 1 } });
        Assert.False(resp.IsMemorySufficient);
        Assert.False(resp.IsDriveNoExist);
        if (!OperatingSystem.IsWindows())
        {
            Assert.Contains(vol.HistoryMessagesSince(before), m => m.StartsWith("復元容量計算中にエラーが発生しました。"));
        }
    }
}
