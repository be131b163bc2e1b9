namespace CyraTra.App.Pages.D051;

/// <summary>
/// 復元できるファイル一つ (AS051001 の一覧から): サービスでのファイルの id と大きさ。
/// </summary>
public class FileInfoItem
{
    public long FileId { get; set; }
    public long FileSize { get; set; }
}
