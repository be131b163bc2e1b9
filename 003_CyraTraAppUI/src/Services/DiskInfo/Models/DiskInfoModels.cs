/*
 * Plain data for one physical disk with its logical drives, plus the arguments of a drive-change
 * event. All properties are init-only except LogicalDrives, a list created empty and filled after
 * construction.
 */
using CyraTra.AppUI.Infrastructure.DriveMonitor;
using CyraTra.AppUI.Services.DiskInfo.Enums;

namespace CyraTra.AppUI.Services.DiskInfo.Models;

/// <summary>物理ディスクと、その上の論理ドライブ (DiskInfoHelper が WMI から作る)</summary>
public class PhysicalDiskInfo
{
    public string DeviceId { get; init; } = string.Empty;
    public string Model { get; init; } = string.Empty;
    public uint Index { get; init; }
    public WritableStatus WritableStatus { get; init; }
    /// <summary>
    /// Nullable: holds a Win32 error code alongside WritableStatus.
    /// </summary>
    public int? LastError { get; init; }
    public List<LogicalDriveInfo> LogicalDrives { get; } = new();
}

/// <summary>論理ドライブ ("D:" など)</summary>
public class LogicalDriveInfo
{
    public string DriveLetter { get; init; } = string.Empty;
    public ulong SizeBytes { get; init; }
    public ulong FreeBytes { get; init; }
    public string FileSystem { get; init; } = string.Empty;
    public WritableStatus WritableStatus { get; init; }
    public int? LastError { get; init; }
    public BitLockerStatus BitLockerStatus { get; init; }
}

/// <summary>ドライブの接続・取り外し</summary>
public class DriveChangedEventArgs : EventArgs
{
    public DriveChangeType ChangeType { get; init; }
    public string DriveLetter { get; init; } = string.Empty;
}
