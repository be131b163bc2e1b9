namespace CyraTra.App.Pages.D000;

/// <summary>
/// D000 (起動チェック) の定数。D000Page と D000DialogHelper が using static で読む。
/// </summary>
public static class D000Constants
{
    /// <summary>バックアップ用のメディアの接続に関する文言</summary>
    public static class MediaConnect
    {
    }

    /// <summary>復元先の選択の流れで出すダイアログの種類</summary>
    public static class RestoreTargetFlowDialogKey
    {
    }
}
