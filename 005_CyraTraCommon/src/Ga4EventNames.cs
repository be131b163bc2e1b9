/*
 * Holds the fixed event name strings sent as GA4 events, and the kinds of error that are counted
 * under the error count event.
 */
namespace CyraTra.Common;

public static class Ga4EventNames
{
    public const string UserInfo = "user_info";
    public const string SettingChanged = "setting_changed";
    public const string AppStart = "app_start";
    public const string AppExit = "app_exit";
    public const string Backup = "backup";
    public const string Restore = "restore";
    public const string Notification = "notification";
    public const string ErrorCount = "error_count";
}

/// <summary>
/// Numbering starts at 1, so the default value 0 matches none of the named kinds.
/// </summary>
public enum Ga4ErrorCountKind
{
    /// <summary> 未接続NG </summary>
    DeviceNotFound = 1,

    /// <summary> バックアップ失敗 </summary>
    WriteFailed = 2,

    /// <summary> 復元失敗 </summary>
    RestoreFailed = 3
}
