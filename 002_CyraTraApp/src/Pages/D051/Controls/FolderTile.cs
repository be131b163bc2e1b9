/*
 * One restore-source folder tile holding its files. Its tri-state selection is not toggled here;
 * RefreshState recomputes it from the set of selected file ids.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyraTra.App.Pages.D051.Controls;

/// <summary>
/// 復元元のフォルダー一つのタイル。IsSelected は true (すべて選択) / false (なし) / null (一部)。
/// </summary>
public partial class FolderTile : ObservableObject
{
    public FolderTile(string displayName, string folderPath, string iconPath, List<FileInfoItem> files, bool isComplete)
    {
        DisplayName = displayName;
        FolderPath = folderPath;
        IconPath = iconPath;
        Files = files;
        IsComplete = isComplete;
    }

    public string DisplayName { get; }
    public string FolderPath { get; }
    public string IconPath { get; }
    public List<FileInfoItem> Files { get; }

    /// <summary>すべてのファイルがバックアップ済みか</summary>
    public bool IsComplete { get; }

    [ObservableProperty]
    private bool? isSelected = false;

    /// <summary>選択中のファイルの id から、このタイルの選択状態を決める</summary>
    public void RefreshState(HashSet<long> selectedIds)
    {
        int selected = Files.Count(f => selectedIds.Contains(f.FileId));
        // With 3 files and 2 of them selected the state is null (partial); with 0 selected it is
        // false; with all 3 it is true. A tile with no files gives false.
        IsSelected = selected == 0 ? false : selected == Files.Count ? true : null;
    }
}
