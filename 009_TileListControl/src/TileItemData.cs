using CommunityToolkit.Mvvm.ComponentModel;

namespace TileListControl;

/// <summary>タイルのチェックの状態</summary>
public enum CheckState
{
    Unchecked,
    Checked,
}

/// <summary>
/// タイル一つ: 文字、チェック、利用者が消せるか。
/// </summary>
public partial class TileItemData : ObservableObject
{
    [ObservableProperty]
    private string text = string.Empty;

    [ObservableProperty]
    private CheckState checkState;

    [ObservableProperty]
    private bool removable;

    /// <summary>チェックボックス用 (CheckState と連動)</summary>
    public bool IsChecked
    {
        get => CheckState == CheckState.Checked;
        set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
    }

    partial void OnCheckStateChanged(CheckState value) => OnPropertyChanged(nameof(IsChecked));
}
