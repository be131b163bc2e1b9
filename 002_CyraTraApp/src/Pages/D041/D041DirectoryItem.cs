/*
 * Turns one directory entry from the service's home response into a display row. The name and icon
 * come from the directory type; unknown types fall back to the stored original path and the
 * generic folder icon. SizeRatio is fixed at construction against the maxSize the caller passes.
 * The command lists the entry's incomplete files in the UI_D045 dialog on the page's XamlRoot.
 */
using CommunityToolkit.Mvvm.Input;
using CyraTra.AppUI.D045;
using CyraTra.Common.Network.Message;

namespace CyraTra.App.Pages.D041;

/// <summary>
/// ホームのフォルダー一行: 名前、アイコン、バックアップ済みの大きさ (一番大きいフォルダーとの比)、バックアップできなかったファイル。
/// </summary>
public partial class D041DirectoryItem
{
    private readonly D041Page page;
    private readonly AS041002Response.Types.Directory directory;

    public D041DirectoryItem(D041Page page, AS041002Response.Types.Directory directory, long maxSize)
    {
        this.page = page;
        this.directory = directory;
        // For example, size 250 with maxSize 1000 gives 0.25. A maxSize of 0 or less gives 0
        // instead of dividing by zero. A size above maxSize gives a ratio above 1.
        SizeRatio = maxSize > 0 ? (double)directory.Size / maxSize : 0;
    }

    public string Name => directory.DirectoryType switch
    {
        AS041002Response.Types.Directory.Types.DirectoryType.Desktop => "デスクトップ",
        AS041002Response.Types.Directory.Types.DirectoryType.Document => "ドキュメント",
        AS041002Response.Types.Directory.Types.DirectoryType.Picture => "ピクチャ",
        AS041002Response.Types.Directory.Types.DirectoryType.Video => "ビデオ",
        AS041002Response.Types.Directory.Types.DirectoryType.Music => "ミュージック",
        AS041002Response.Types.Directory.Types.DirectoryType.Download => "ダウンロード",
        _ => directory.OriginalPath,
    };

    public string IconPath => directory.DirectoryType switch
    {
        AS041002Response.Types.Directory.Types.DirectoryType.Desktop => "/Assets/Icon_desktop.png",
        AS041002Response.Types.Directory.Types.DirectoryType.Document => "/Assets/Icon_doc.png",
        AS041002Response.Types.Directory.Types.DirectoryType.Picture => "/Assets/Icon_pic.png",
        AS041002Response.Types.Directory.Types.DirectoryType.Video => "/Assets/Icon_video.png",
        AS041002Response.Types.Directory.Types.DirectoryType.Music => "/Assets/Icon_music.png",
        AS041002Response.Types.Directory.Types.DirectoryType.Download => "/Assets/Icon_download.png",
        _ => "/Assets/Icon_folder.png",
    };

    public string SizeText => D041Model.ToSizeString(directory.Size);

    public double SizeRatio { get; }

    /// <summary>
    /// Is false for an empty list.
    /// </summary>
    public bool HasIncompleteFiles => directory.IncompleteFiles.Count > 0;

    [RelayCommand]
    private async Task ShowIncompleteFiles()
    {
        // Each incomplete file becomes a FileItem carrying its original path and name.
        var files = directory.IncompleteFiles.Select(f => new FileItem(f.OriginalPath, f.Name, true)).ToList();
        await UI_D045.ShowAsync(page.XamlRoot, files, "バックアップできなかったファイル");
    }
}
