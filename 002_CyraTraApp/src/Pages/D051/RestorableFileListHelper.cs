/*
 * Flattens the restore listing into one ordered list of rows for a tree view. Each tile gives a
 * root row, each intermediate folder gives a row once, and each file gives a row; ids run in the
 * order rows are added. Alongside the rows it returns a map from a file row's path to its service
 * file id.
 */
using CyraTra.App.Pages.D051.Controls;
using CyraTra.AppUI.D055.Models;
using CyraTra.Common.Network.Message;

namespace CyraTra.App.Pages.D051;

/// <summary>
/// 復元元の一覧 (AS051001 の答えとタイル) を、ファイル選択ダイアログ (UI_D055) の木の行にする。
/// </summary>
public static class RestorableFileListHelper
{
    /// <summary>
    /// タイル一つを根に、その下にファイルと途中のフォルダーを '\' 区切りのパスで並べる。
    /// fileIdMap はファイルのパスからサービスでのファイルの id へ。
    /// </summary>
    public static (List<RestorableFile> Children, Dictionary<string, long> FileIdMap) ConvertReplyToRestorableFiles(
        AS051001Response? reply, IEnumerable<FolderTile> tiles, HashSet<long> selectedIds)
    {
        var children = new List<RestorableFile>();
        // Keys ignore case, so two file paths that differ only in case share one entry and the
        // later id wins.
        var fileIdMap = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        // A null reply gives an empty row list and an empty map.
        if (reply == null) return (children, fileIdMap);

        // This set is shared across all tiles, so each folder path gets only one row.
        var folders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        int id = 0;
        // Tiles and reply folders are paired by position, and Zip stops at the shorter of the two.
        foreach (var (tile, folder) in tiles.Zip(reply.Folders))
        {
            string root = tile.DisplayName;
            children.Add(new RestorableFile(root, tile.DisplayName, IsRoot: true, IsFolder: true, State(tile.IsSelected), id++));
            foreach (var file in folder.Files)
            {
                // For example, root "ドキュメント" and FileRealPath "/a/b/c.txt" give
                // "ドキュメント\a\b\c.txt".
                string path = root + "\\" + file.FileRealPath.Replace('/', '\\').TrimStart('\\');
                // The search starts after the root and its separator, so the root is never
                // re-added. For the example above, the cuts yield "ドキュメント\a" and then
                // "ドキュメント\a\b", and the loop ends when IndexOf returns -1.
                for (int cut = path.IndexOf('\\', root.Length + 1); cut > 0; cut = path.IndexOf('\\', cut + 1))
                {
                    string parent = path[..cut];
                    if (folders.Add(parent))
                    {
                        // Folder rows always start Unchecked. Their display name is the last path
                        // segment.
                        children.Add(new RestorableFile(parent, parent[(parent.LastIndexOf('\\') + 1)..], IsRoot: false, IsFolder: true, RestoreSelectionState.Unchecked, id++));
                    }
                }
                bool selected = selectedIds.Contains(file.FileId);
                children.Add(new RestorableFile(path, path[(path.LastIndexOf('\\') + 1)..], IsRoot: false, IsFolder: false,
                    selected ? RestoreSelectionState.Checked : RestoreSelectionState.Unchecked, id++));
                // The map is keyed by the file row's full path, root included.
                fileIdMap[path] = file.FileId;
            }
        }
        return (children, fileIdMap);
    }

    private static RestoreSelectionState State(bool? isSelected) => isSelected switch
    {
        true => RestoreSelectionState.Checked,
        false => RestoreSelectionState.Unchecked,
        null => RestoreSelectionState.Indeterminate,
    };
}
