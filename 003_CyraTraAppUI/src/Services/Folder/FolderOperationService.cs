/*
 * Static helpers that create, rename and delete directories with System.IO and return the
 * resulting paths. Exceptions from System.IO reach the caller.
 */
namespace CyraTra.AppUI.Services.Folder;

/// <summary>
/// 保存先フォルダーの選択 (CUI_D056) でのフォルダーの作成・名前の変更・削除。
/// </summary>
public class FolderOperationService
{
    /// <summary>parent の下に name のフォルダーを作り、そのパスを返す。同じ名前があれば "name (2)" のように番号を付ける</summary>
    public static string Create(string parent, string name)
    {
        string path = Path.Combine(parent, name);
        // A folder or a file of the same name blocks a name. For example, if "New" and "New (2)"
        // exist, the loop tries "New (3)" and creates that.
        for (int n = 2; Directory.Exists(path) || File.Exists(path); n++)
        {
            path = Path.Combine(parent, $"{name} ({n})");
        }
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>同じフォルダーの中で名前を変え、新しいパスを返す</summary>
    public static string Rename(string path, string newName)
    {
        string newPath = Path.Combine(Path.GetDirectoryName(path)!, newName);
        // Ordinal comparison: an unchanged name skips the move, while a case-only change such as
        // "a" to "A" still calls Directory.Move.
        if (!string.Equals(path, newPath, StringComparison.Ordinal))
        {
            Directory.Move(path, newPath);
        }
        return newPath;
    }

    /// <summary>中身ごと削除する</summary>
    public static void Delete(string path) => Directory.Delete(path, recursive: true);
}
