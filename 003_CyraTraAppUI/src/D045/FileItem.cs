namespace CyraTra.AppUI.D045;

/// <summary>
/// ファイル一覧ダイアログ (UI_D045) の一行: 元の場所、名前、ファイルか (false ならフォルダー)。
/// </summary>
public class FileItem
{
    public FileItem(string originalPath, string name, bool isFile)
    {
        OriginalPath = originalPath;
        Name = name;
        IsFile = isFile;
    }

    public string OriginalPath { get; }
    public string Name { get; }
    public bool IsFile { get; }
}
