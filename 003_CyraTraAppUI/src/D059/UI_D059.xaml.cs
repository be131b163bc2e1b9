/*
 * Asks whether to retry or skip restoring a file that is in use and reports the choice as a bool.
 * Both commands hide the dialog; only RetryCommand sets _retry first, so any other way of closing
 * leaves false.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.AppUI.D059;

/// <summary>
/// 復元先のファイルが使用中の時に、再試行かスキップかを聞くダイアログ (D053)。
/// </summary>
public sealed partial class UI_D059 : ContentDialog
{
    public string FileName { get; }
    public string DialogTitle { get; }
    public string Header { get; }
    public string Message { get; }
    public IRelayCommand RetryCommand { get; }
    public IRelayCommand SkipCommand { get; }
    /// <summary>
    /// Written by RetryCommand before Hide and read by ShowAsync after the dialog has closed.
    /// </summary>
    private bool _retry;

    private UI_D059(string fileName, string title, string header, string message)
    {
        FileName = fileName;
        DialogTitle = title;
        Header = header;
        Message = message;
        RetryCommand = new RelayCommand(() => { _retry = true; Hide(); });
        SkipCommand = new RelayCommand(Hide);
        InitializeComponent();
    }

    /// <summary>再試行なら true、スキップ (閉じるも) なら false</summary>
    public static async Task<bool> ShowAsync(XamlRoot xamlRoot, string fileName, string title, string header, string message)
    {
        var dialog = new UI_D059(fileName, title, header, message) { XamlRoot = xamlRoot };
        // Matches the host content's actual theme.
        if (xamlRoot.Content is FrameworkElement host)
        {
            dialog.RequestedTheme = host.ActualTheme;
        }
        await dialog.ShowAsync();
        return dialog._retry;
    }
}
