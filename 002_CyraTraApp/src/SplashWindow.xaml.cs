/*
 * Shows a borderless, fixed-size splash window of 640×500 DIPs. On its first activation it centers
 * itself, waits until the splash image has loaded or failed and one frame has rendered,
 * initializes the theme, and navigates its frame to D000Page with the launch target type as the
 * parameter. The constructor stores the target and sets up the window chrome, and OnActivated runs
 * the one-time startup sequence guarded by the initialized flag. Callers can later reuse the
 * window through NavigationFrame, Navigate, Hide, Show and the theme methods.
 */
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using CyraTra.App.Pages.D000;
using CyraTra.App.Util;
using WinRT.Interop;

namespace CyraTra.App;

public sealed partial class SplashWindow : Window
{
    /// <summary>
    /// Page type handed to D000Page as its navigation parameter; it may be null.
    /// </summary>
    private readonly Type? launchTargetPage;
    private readonly AppWindow appWindow;
    /// <summary>
    /// Set on first activation so the startup sequence runs once, even though Activated is raised
    /// again on later focus changes.
    /// </summary>
    private bool initialized = false;

    public SplashWindow(Type? launchTargetPage = null)
    {
        this.launchTargetPage = launchTargetPage;

        InitializeComponent();

        // ウィンドウサイズ
        var hWnd = WindowNative.GetWindowHandle(this);
        var windowId = Win32Interop.GetWindowIdFromWindow(hWnd);
        // The AppWindow is resolved from the HWND so size, position and visibility can be
        // controlled; Hide, Show and CenterWindow all depend on this field.
        appWindow = AppWindow.GetFromWindowId(windowId);

        // The chrome is only adjusted when the presenter is overlapped; any other presenter keeps
        // its default chrome.
        if (appWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.IsResizable    = false;
            presenter.IsMaximizable  = false;
            presenter.IsMinimizable  = false;
            presenter.SetBorderAndTitleBar(false, false);
        }

        // The size is multiplied by the DPI scale so the window stays 640×500 DIPs; at a scale of
        // 1.5 that is 960×750 pixels.
        var dpiScale = WindowHelper.GetWindowDpiScale(this);
        appWindow.Resize(new Windows.Graphics.SizeInt32(
            (int)(640 * dpiScale),
            (int)(500 * dpiScale)));

        // Startup work runs on activation rather than in the constructor.
        Activated += OnActivated;
    }

    private async void OnActivated(object sender, WindowActivatedEventArgs args)
    {
        if (initialized) return;
        initialized = true;
        // Centering reads the size set in the constructor, so it has to happen after the resize.
        CenterWindow();
        await WaitForSplashReadyAsync();
        // Theme initialization and navigation wait until the splash has rendered once, so the
        // image is on screen before D000Page loads.
        ThemeMode.InitOnStartup();
        BootstrapFrame.Navigate(typeof(D000Page), launchTargetPage);
    }

    public Frame NavigationFrame => BootstrapFrame;

    public void Navigate(Type targetPage, object? parameter = null)
    {
        BootstrapFrame.Navigate(targetPage, parameter);
    }

    public void Hide() => appWindow.Hide();
    public void Show() => appWindow.Show();

    public void ApplyTheme(ElementTheme theme)
    {
        RootLayout.RequestedTheme = theme;
        BootstrapFrame.RequestedTheme = theme;
    }

    public void ApplyThemeMode(int mode)
    {
        // Mode 1 maps to Light and 2 to Dark; any other value, including 0 or a negative number,
        // maps to Default.
        var theme = mode switch
        {
            1 => ElementTheme.Light,
            2 => ElementTheme.Dark,
            _ => ElementTheme.Default,
        };

        ApplyTheme(theme);
    }

    /// <summary>
    /// スプラッシュを「表示してよい状態」になるまで待つ
    /// 1. 画像のデコード完了
    /// 2. 最初の DirectComposition フレームが GPU に送出されるまで
    /// </summary>
    private async Task WaitForSplashReadyAsync()
    {
        // UI スレッドのメッセージ処理を一度回し、
        // 可視フラグなどの初期化に余裕を持たせる
        await Task.Yield();

        await WaitForImageReadyAsync();
        await WaitForFirstRenderAsync();
    }

    /// <summary>
    /// 画像の読み込みが完了（または失敗）するまで待つ
    /// </summary>
    private Task WaitForImageReadyAsync()
    {
        // There is nothing to wait for if the source is not a BitmapImage, or if its pixel width
        // is already known because decoding has finished.
        if (SplashImage.Source is not BitmapImage bitmap || bitmap.PixelWidth > 0)
            return Task.CompletedTask;

        // Continuations run asynchronously so the awaiting startup code does not run inside the
        // image event handler.
        var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        RoutedEventHandler? openedHandler = null;
        ExceptionRoutedEventHandler? failedHandler = null;

        // Each handler detaches both subscriptions, so whichever event fires first ends the wait
        // and no handler stays attached afterwards.
        void Cleanup()
        {
            SplashImage.ImageOpened -= openedHandler;
            SplashImage.ImageFailed -= failedHandler;
        }

        openedHandler = (_, _) => { Cleanup(); tcs.TrySetResult(); };
        // A failed load also completes the task, so a missing or broken image does not block
        // startup.
        failedHandler = (_, _) => { Cleanup(); tcs.TrySetResult(); };

        SplashImage.ImageOpened += openedHandler;
        SplashImage.ImageFailed += failedHandler;
        return tcs.Task;
    }

    /// <summary>
    /// 次の Rendering イベント（= 描画ツリーが GPU に送られた直後）まで待つ
    /// </summary>
    private Task WaitForFirstRenderAsync()
    {
        var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        EventHandler<object>? renderingHandler = null;

        // The handler removes itself on the first Rendering callback, so the wait completes after
        // exactly one frame.
        renderingHandler = (_, _) =>
        {
            CompositionTarget.Rendering -= renderingHandler;
            tcs.TrySetResult();
        };

        CompositionTarget.Rendering += renderingHandler;
        return tcs.Task;
    }

    private void CenterWindow()
    {
        // The display is looked up from the window id, falling back to the nearest display; if
        // none is returned, the window stays where it is.
        var displayArea = DisplayArea.GetFromWindowId(
            appWindow.OwnerWindowId, DisplayAreaFallback.Nearest);

        if (displayArea is null) return;

        var pos = appWindow.Position;
        // For example, a work area at X=0 with width 1920 and a 960-pixel window gives X = 0 +
        // (1920 − 960) / 2 = 480. Integer division drops any half pixel.
        pos.X = displayArea.WorkArea.X + (displayArea.WorkArea.Width  - appWindow.Size.Width)  / 2;
        pos.Y = displayArea.WorkArea.Y + (displayArea.WorkArea.Height - appWindow.Size.Height) / 2;
        appWindow.Move(pos);
    }
}
