/*
 * Displays this control as a full-window modal overlay inside a Popup and hands the caller a task
 * that completes with the button that closed it. ShowAsync builds the popup, sizes the root grid
 * to the XamlRoot and keeps it sized through that root's Changed event. Every exit path goes
 * through Close, which tears the popup down, unsubscribes and completes the task; the popup and
 * the task source are the state these calls share.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System;
using System.Threading.Tasks;

namespace CyraTra.App.Controls;

public sealed partial class CustomModalDialog : UserControl
{
    private Popup? _popup;
    /// <summary>
    /// Replaced on each ShowAsync; Close completes it with TrySetResult, so a second Close for the
    /// same showing does nothing and the first result stands.
    /// </summary>
    private TaskCompletionSource<DialogResult>? _taskCompletionSource;
    private bool _isLightDismissEnabled = true;

    public CustomModalDialog()
    {
        InitializeComponent();
        Loaded += CustomModalDialog_Loaded;
    }

    /// <summary>
    /// ダイアログのタイトル
    /// </summary>
    public string Title
    {
        get => TitleTextBlock.Text;
        set => TitleTextBlock.Text = value;
    }

    /// <summary>
    /// ダイアログの中身（任意のビジュアル要素）
    /// </summary>
    public object? DialogContent
    {
        get => DialogContentPresenter.Content;
        set => DialogContentPresenter.Content = value;
    }

    /// <summary>
    /// プライマリボタンのテキスト
    /// </summary>
    public string? PrimaryButtonText
    {
        get => PrimaryButton.Content?.ToString();
        set
        {
            PrimaryButton.Content = value;
            // Null or empty text also hides the button, and a hidden primary button is not given
            // focus on load.
            PrimaryButton.Visibility = string.IsNullOrEmpty(value)
                ? Visibility.Collapsed
                : Visibility.Visible;
        }
    }

    /// <summary>
    /// セカンダリボタンのテキスト
    /// </summary>
    public string? SecondaryButtonText
    {
        get => SecondaryButton.Content?.ToString();
        set
        {
            SecondaryButton.Content = value;
            SecondaryButton.Visibility = string.IsNullOrEmpty(value)
                ? Visibility.Collapsed
                : Visibility.Visible;
        }
    }

    /// <summary>
    /// 閉じるボタン（右上×）を表示するか
    /// </summary>
    public bool ShowCloseButton
    {
        get => CloseButton.Visibility == Visibility.Visible;
        set => CloseButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// 背景クリック（Overlay）で閉じるかどうか
    /// </summary>
    public bool IsLightDismissEnabled
    {
        get => _isLightDismissEnabled;
        set => _isLightDismissEnabled = value;
    }

    /// <summary>
    /// ダイアログの幅（指定しない場合は自動）
    /// </summary>
    public double DialogWidth
    {
        get => DialogContainer.Width;
        set => DialogContainer.Width = value;
    }

    /// <summary>
    /// ダイアログの最大幅
    /// </summary>
    public double DialogMaxWidth
    {
        get => DialogContainer.MaxWidth;
        set => DialogContainer.MaxWidth = value;
    }

    /// <summary>
    /// ダイアログの最大高さ
    /// </summary>
    public double DialogMaxHeight
    {
        get => DialogContainer.MaxHeight;
        set => DialogContainer.MaxHeight = value;
    }

    /// <summary>
    /// ダイアログを表示して結果を返すやり方
    /// </summary>
    /// <param name="xamlRoot">親ウィンドウのXamlRoot</param>
    /// <returns>ダイアログの結果</returns>
    public Task<DialogResult> ShowAsync(XamlRoot xamlRoot)
    {
        // Guards only against a second showing while the popup is open; once Close sets _popup to
        // null, a new call is allowed.
        if (_popup != null && _popup.IsOpen)
        {
            throw new InvalidOperationException("对话框已经打开");
        }

        _taskCompletionSource = new TaskCompletionSource<DialogResult>();

        _popup = new Popup
        {
            Child = this,
            IsLightDismissEnabled = false, // 自身が背景クリックを処理する
            XamlRoot = xamlRoot
        };

        // XamlRootの変更を監視してオーバーレイのサイズを更新
        xamlRoot.Changed += XamlRoot_Changed;

        // 初期化
        UpdateSize(xamlRoot);
        // Opened after UpdateSize so the overlay already covers the whole root when it first
        // appears.
        _popup.IsOpen = true;

        return _taskCompletionSource.Task;
    }

    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    /// <param name="result">閉じる結果</param>
    public void Close(DialogResult result = DialogResult.None)
    {
        if (_popup != null)
        {
            _popup.IsOpen = false;
            // Detaches this control from the popup so the next ShowAsync can make it the child of
            // a new Popup.
            _popup.Child = null;
            
            // Unsubscribes through the same XamlRoot that ShowAsync subscribed on, and must run
            // before _popup is cleared below.
            if (_popup.XamlRoot != null)
            {
                _popup.XamlRoot.Changed -= XamlRoot_Changed;
            }

            _popup = null;
        }

        // Also runs when no popup is open; before any ShowAsync the task source is null and
        // nothing happens.
        _taskCompletionSource?.TrySetResult(result);
    }

    private void CustomModalDialog_Loaded(object sender, RoutedEventArgs e)
    {
        // プライマリボタンがある場合はそれにフォーカスを設定
        if (PrimaryButton.Visibility == Visibility.Visible)
        {
            // Runs on each Loaded event, which fires when the popup puts the control into the
            // visual tree.
            PrimaryButton.Focus(FocusState.Programmatic);
        }
    }

    private void UpdateSize(XamlRoot xamlRoot)
    {
        if (xamlRoot != null)
        {
            // Makes the root grid as large as the window content, so a 1280 by 720 XamlRoot gives
            // a 1280 by 720 grid.
            RootGrid.Width = xamlRoot.Size.Width;
            RootGrid.Height = xamlRoot.Size.Height;
        }
    }

    private void XamlRoot_Changed(XamlRoot sender, XamlRootChangedEventArgs args)
    {
        UpdateSize(sender);
    }

    private void Overlay_Tapped(object sender, TappedRoutedEventArgs e)
    {
        // オーバーレイ（背景）がクリックされた場合
        // イベントソースがオーバーレイ自身で、かつLightDismissが有効な場合
        if (e.OriginalSource == Overlay && _isLightDismissEnabled)
        {
            Close(DialogResult.None);
        }
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Close(DialogResult.None);
    }

    private void PrimaryButton_Click(object sender, RoutedEventArgs e)
    {
        Close(DialogResult.Primary);
    }

    private void SecondaryButton_Click(object sender, RoutedEventArgs e)
    {
        Close(DialogResult.Secondary);
    }
}
