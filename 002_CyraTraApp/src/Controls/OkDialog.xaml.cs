using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace CyraTra.App.Controls;

public sealed partial class OkDialog : ContentDialog
{
    /// <summary>
    /// 表示するタイトル
    /// </summary>
    public string TitleText { get; set; } = string.Empty;

    /// <summary>
    /// 表示するメッセージ
    /// </summary>
    public string MessageText { get; set; } = string.Empty;

    /// <summary>
    /// 表示するサブタイトル
    /// </summary>
    public string SubTitleText { get; set; } = string.Empty;

    /// <summary>
    /// サブタイトルを表示するかどうか
    /// </summary>
    public Visibility SubTitleVisibility => string.IsNullOrEmpty(SubTitleText) ? Visibility.Collapsed : Visibility.Visible;

    /// <summary>
    /// OKボタンに表示する文字列
    /// </summary>
    public string OkButtonText { get; set; } = "OK";

    /// <summary>
    /// キャンセルボタンに表示する文字列
    /// </summary>
    public string CancelButtonText { get; set; } = "キャンセル";

    /// <summary>
    /// 背景を持つかどうか
    /// </summary>
    public bool HasBackground { get; set; } = true;

    /// <summary>
    /// 結果
    /// </summary>
    private Result result = Result.Unknown;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public OkDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// ダイアログ表示
    /// </summary>
    /// <returns></returns>
    public async Task<Result> ShowDialogAsync()
    {
        // WinUI 3 needs XamlRoot set before ShowAsync. A XamlRoot set by the caller (the
        // SplashWindow's, while MainWindow is still null) is kept; otherwise MainWindow's is used.
        XamlRoot ??= App.MainWindow!.Content.XamlRoot;

        // Follow the main window theme, and keep the default when its content is no
        // FrameworkElement.
        if (XamlRoot.Content is FrameworkElement fe)
            RequestedTheme = fe.ActualTheme;

        await ShowAsync();

        // Stays Unknown when the dialog closes other than through Close.
        return result;
    }

    /// <summary>
    /// OKボタンのクリック処理
    /// </summary>
    /// <param name="_"></param>
    /// <param name="__"></param>
    private void OkButton_Click(object _, RoutedEventArgs __)
    {
        // The title bar close button uses this handler too, so it also reports OK.
        Close(Result.OK);
    }

    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    /// <param name="result"></param>
    private void Close(Result result)
    {
        // Store the result before Hide, because ShowDialogAsync reads it as soon as ShowAsync
        // completes.
        this.result = result;
        Hide();
    }

    /// <summary>
    /// 押下結果
    /// </summary>
    public enum Result
    {
        /// <summary>指定なし</summary>
        Unknown = 0,
        /// <summary>OKボタン</summary>
        OK      = 1,
    }
}
