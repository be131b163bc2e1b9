/*
 * Hosts the pages that follow the startup checks in a frame under a custom title bar. The
 * constructor builds the help and settings commands, loads the markup, takes over the title bar,
 * and gets the AppWindow from the native handle so sizes can be set in physical pixels. It then
 * applies the configured theme and navigates to the page and parameter it was given. Callers can
 * later resize, hide the title bar buttons, go back or switch the theme.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using CyraTra.App.Pages.D071;
using CyraTra.App.Util;
using Windows.System;
using WinRT.Interop;

namespace CyraTra.App;

/// <summary>
/// 起動チェックの後の画面 (D021 以降) を NavigationFrame に表示するウィンドウ。タイトルバーにヘルプと設定。
/// </summary>
public sealed partial class MainWindow : Window
{
    private readonly AppWindow appWindow;

    /// <summary>オンラインマニュアルを開く</summary>
    public ICommand OpenHelpCommand { get; }

    /// <summary>設定 (D071) を開く</summary>
    public ICommand OpenSettingCommand { get; }

    public MainWindow(Type targetPage, object? parameter, int width, int height)
    {
        OpenHelpCommand = new AsyncRelayCommand(async () => await Launcher.LaunchUriAsync(new Uri("https://www.backupvendor.example/product/guide/index.html")));
        // Settings opens inside the same frame, so going back returns to the page that was shown
        // before.
        OpenSettingCommand = new RelayCommand(() => NavigationFrame.Navigate(typeof(D071Page)));

        InitializeComponent();

        ExtendsContentIntoTitleBar = true;
        SetTitleBar(TitleBarDragArea);
        appWindow = AppWindow.GetFromWindowId(Win32Interop.GetWindowIdFromWindow(WindowNative.GetWindowHandle(this)));
        Resize(width, height);
        RootLayout.RequestedTheme = ThemeMode.GetConfiguredTheme();

        NavigationFrame.Navigate(targetPage, parameter);
    }

    /// <summary>大きさを DPI に合わせて変える (幅・高さは 96 DPI での値)</summary>
    public void Resize(int width, int height)
    {
        var dpiScale = WindowHelper.GetWindowDpiScale(this);
        // Example: 800 by 600 at 150% scaling becomes 1200 by 900; the int casts drop any
        // fraction.
        appWindow.Resize(new Windows.Graphics.SizeInt32((int)(width * dpiScale), (int)(height * dpiScale)));
    }

    /// <summary>タイトルバーのボタンを出すか</summary>
    public void ConfigTitleBar(bool show)
    {
        AppTitleBar.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
    }

    public void GoBackIfPossible()
    {
        if (NavigationFrame.CanGoBack)
        {
            NavigationFrame.GoBack();
        }
    }

    public void ApplyThemeMode(int mode)
    {
        // Mode 1 is light, 2 is dark, and any other value follows the system theme.
        RootLayout.RequestedTheme = mode switch
        {
            1 => ElementTheme.Light,
            2 => ElementTheme.Dark,
            _ => ElementTheme.Default,
        };
    }
}
