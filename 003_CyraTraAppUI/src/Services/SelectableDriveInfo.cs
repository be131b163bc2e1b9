/*
 * Init-only description of one drive offered by the drive selection dialog: sizes in bytes, flags,
 * and the reason text shown when the drive cannot be chosen.
 */
namespace CyraTra.AppUI.Services;

/// <summary>
/// ドライブ選択ダイアログ (UI_D026) に渡すドライブ一つ。選べない時は UnavailabilityReason に理由。
/// </summary>
public class SelectableDriveInfo
{
    public string DriveLetter { get; init; } = string.Empty;
    public string VolumeLabel { get; init; } = string.Empty;
    public long FreeSizeBytes { get; init; }
    public long TotalSizeBytes { get; init; }
    public bool Is2ndSsd { get; init; }
    public bool IsSelectable { get; init; }
    public string UnavailabilityReason { get; init; } = string.Empty;
}
