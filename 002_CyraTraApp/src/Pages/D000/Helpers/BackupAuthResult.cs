namespace CyraTra.App.Pages.D000.Helpers;

/// <summary>
/// バックアップ先へのサインイン (D000AuthHelper.AuthenticateBackupAccessAsync) の結果。
/// </summary>
public enum BackupAuthResult
{
    Success,
    InputCanceled,
    ExitRequested,
}
