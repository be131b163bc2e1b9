namespace CyraTra.AppUI.D026;

/// <summary>
/// ドライブ選択ダイアログ (UI_D026) の文言。ボタンの文言は null なら既定。
/// </summary>
public class DriveSelectionDialogConfig
{
    public string Title { get; init; } = "ドライブの選択";
    public string SelectionMessage { get; init; } = "ドライブ（パーティション）を選択してください。";
    public string? OkButtonText { get; init; }
    public string? CancelButtonText { get; init; }
}
