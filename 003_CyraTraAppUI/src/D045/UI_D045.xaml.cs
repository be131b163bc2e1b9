/*
 * Read-only dialog that lists FileItem rows under a title. The constructor is private, so the
 * dialog opens only through ShowAsync, which returns when it closes.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.AppUI.D045;

/// <summary>
/// ファイルの一覧を見せるだけのダイアログ (D041: バックアップ対象外のファイル一覧)。
/// </summary>
public sealed partial class UI_D045 : ContentDialog
{
    public List<FileItem> Files { get; }
    public string DialogTitle { get; }
    public IRelayCommand CloseCommand { get; }

    private UI_D045(List<FileItem> files, string title)
    {
        Files = files;
        DialogTitle = title;
        // Hide closes the dialog, which completes the await in ShowAsync.
        CloseCommand = new RelayCommand(Hide);
        InitializeComponent();
    }

    public static async Task ShowAsync(XamlRoot xamlRoot, List<FileItem> files, string title)
    {
        var dialog = new UI_D045(files, title) { XamlRoot = xamlRoot };
        // The dialog takes the theme the host content actually shows.
        if (xamlRoot.Content is FrameworkElement host)
        {
            dialog.RequestedTheme = host.ActualTheme;
        }
        await dialog.ShowAsync();
    }
}
