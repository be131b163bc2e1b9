/*
 * Starts the WinUI application and coordinates its two top-level windows, the splash window and
 * the main window. The static constructor prepares the log folder and loads log4net settings
 * before any App object exists. The constructor then opens a named mutex and records whether it
 * already existed. OnLaunched registers a single-instance key, forwards a second launch's
 * activation to the first process and exits. Otherwise it opens the main window on the history
 * page or the splash window, then starts the companion tray process and its startup task in the
 * background. Static helpers later swap between the two windows and carry a requested size across
 * the swap.
 */
using log4net;
using log4net.Config;
using log4net.Repository;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Windows.AppLifecycle;

using CyraTra.App.Pages.D061;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Windows.ApplicationModel.Activation;

using WinRT;

using WinUI = Microsoft.UI.Xaml.Controls;

using CyraTra.App;
using CyraTra.App.Util;
using CyraTra.Common.Network.Message;
using Grpc.Core;
using CyraTra.App.Helpers;

namespace CyraTra.App;
/// <summary>
/// Shared constants: the service name, five fixed security-question prompts, and the database
/// folder taken from AppPaths.
/// </summary>
public class ConstValue
{
    public const string ServiceName = "SBService";
    public static readonly List<string> SecurityQuestions = new List<string>
    {
        "ペットの名前は？",
        "好きな動物は？",
        "思い出の場所は？",
        "好きな食べ物は？",
        "好きな人物/キャラクターは？"
    };
    public static readonly string AppDbDirectory = AppPaths.AppDbDirectory;
}

/// <summary>
/// Provides application-specific behavior to supplement the default Application class.
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// The first process to register this key with AppInstance becomes the one that receives every
    /// later activation.
    /// </summary>
    private const string SingleInstanceRegistKey = "DRANOVIO_CYRATRA_INSTANCE";
    private static readonly string UiLogDirectory = Path.Combine(AppPaths.AppDataDirectory, "Logs");
    /// <summary>
    /// The Global\ prefix makes the mutex visible across logon sessions; opening it can be denied,
    /// which InitializeSingleInstanceMutex handles.
    /// </summary>
    private const string SingleInstanceMutexName = @"Global\DranovioCyraTraSBApp";
    /// <summary>
    /// Holds a size asked for by SetMainWindowSize while no main window exists;
    /// NavigateToMainWindow reads it once and clears it.
    /// </summary>
    private static (int Width, int Height)? pendingMainWindowSize;

    /// <summary>
    /// Kept as a field so the mutex object, and the named handle it opened, outlive the
    /// constructor.
    /// </summary>
    private Mutex? mutex;
    public static MainWindow? MainWindow { get; private set; }
    public static SplashWindow? SplashWindow { get; private set; }
    /// <summary>
    /// True when the named mutex already existed at construction, or when it could not be opened at
    /// all.
    /// </summary>
    public bool IsAppRunning { get; private set; }

    static App()
    {
        TryEnsureUiLogDirectory();
        // Set before Configure so that settings in App.config that refer to the LogDirectory
        // property resolve to this folder.
        GlobalContext.Properties["LogDirectory"] = UiLogDirectory;
        var logConfigFile = System.IO.Path.Combine(AppContext.BaseDirectory, "App.config");
        // Without App.config, log4net stays unconfigured and logging calls write nothing.
        if (File.Exists(logConfigFile))
        {
            XmlConfigurator.Configure(new FileInfo(logConfigFile));
        }
    }

    /// <summary>
    /// Initializes the singleton application object.  This is the first line of authored code
    /// executed, and as such is the logical equivalent of main() or WinMain().
    /// </summary>
    public App()
    {

        // Runs before InitializeComponent, so IsAppRunning is already set when the XAML is loaded.
        InitializeSingleInstanceMutex();
        this.InitializeComponent();
    }

    private void InitializeSingleInstanceMutex()
    {
        var createdNew = false;
        try
        {
            // initiallyOwned is false: the mutex is never acquired; only whether it already
            // existed is used.
            mutex = new Mutex(false, SingleInstanceMutexName, out createdNew);
            IsAppRunning = !createdNew;
        }
        catch (UnauthorizedAccessException)
        {
            // On any failure the app is treated as already running, and a session-local mutex is
            // opened so the field is still set.
            IsAppRunning = true;
            mutex = new Mutex(false, @"Local\DranovioCyraTraSBApp_Fallback");
        }
        catch (Exception)
        {
            IsAppRunning = true;
            mutex = new Mutex(false, @"Local\DranovioCyraTraSBApp_Fallback");
        }
    }

    /// <summary>
    /// Errors are ignored so that a log folder that cannot be created does not stop startup.
    /// </summary>
    private static void TryEnsureUiLogDirectory()
    {
        try
        {
            Directory.CreateDirectory(UiLogDirectory);
        }
        catch (Exception ex)
        {
        }
    }
    /// <summary>
    /// Invoked when the application is launched.
    /// </summary>
    /// <param name="args">Details about the launch request and process.</param>
    protected override async void OnLaunched(Microsoft.UI.Xaml.LaunchActivatedEventArgs args)
    {
        var activationArgs = Microsoft.Windows.AppLifecycle.AppInstance.GetCurrent().GetActivatedEventArgs();

        // The first process registers the key; a later process gets back the existing instance,
        // whose IsCurrent is false.
        var instance = AppInstance.FindOrRegisterForKey(SingleInstanceRegistKey);
        // Checked before the redirect, so a toast click is reported even by a process that then
        // forwards its activation and exits.
        if (activationArgs.Kind == ExtendedActivationKind.ToastNotification)
        {
            await TryRecordTaskTrayToastClickAsync();
        }

        if (!instance.IsCurrent)
        {
            // The running instance receives these arguments through OnAppActivated; this process
            // then exits without opening a window.
            await instance.RedirectActivationToAsync(activationArgs);
            Application.Current.Exit();
            return;
        }

        instance.Activated += OnAppActivated;

        try
        {
            // A history request opens the main window directly at 876 by 704, skipping the splash
            // window.
            var targetPage = ResolveTargetPage(args.Arguments);
            if (targetPage != null)
            {
                MainWindow = new MainWindow(targetPage, null, 876, 704);
                ThemeMode.InitOnStartup();
                MainWindow.Activate();
            }
            else
            {
                SplashWindow = new SplashWindow(ResolveTargetPage(args.Arguments));
                SplashWindow.Activate();
            }
            // Both calls are fire-and-forget; each helper catches the exceptions of its own work.
            _ = EnsureTaskTrayRunningAsync();
            _ = TryEnableTaskTrayStartupAsync();
        }
        catch (Exception ex)
        {
            throw;
        }
    }

    /// <summary>
    /// Checks three sources in order: the protocol URI of the activation, the launch argument
    /// string, then every raw command-line argument. The first match returns D061Page; no match
    /// returns null.
    /// </summary>
    private static Type? ResolveTargetPage(string? launchArguments)
    {
        if (TryGetProtocolArgument(out var protocolArgument) && IsHistoryActivationArgument(protocolArgument))
        {
            return typeof(D061Page);
        }
        if (IsHistoryActivationArgument(launchArguments))
        {
            return typeof(D061Page);
        }

        return Environment.GetCommandLineArgs().Any(IsHistoryActivationArgument) ? typeof(D061Page) : null;
    }

    private static async Task TryRecordTaskTrayToastClickAsync()
    {
        try
        {
            // The call is given a deadline five seconds ahead in UTC, ShowDialog is false so
            // nothing is shown to the user, and the result is discarded.
            _ = await ServiceCallUiHelper.ExecuteAsync(
                client => client.AS000004Async(new AS000004Request(), null, DateTime.UtcNow.AddSeconds(5)).ResponseAsync,
                null,
                new ServiceCallUiOption { ShowDialog = false });
        }
        catch { }
    }

    /// <summary>
    /// Returns true only for a protocol activation whose URI gives a non-blank string.
    /// </summary>
    private static bool TryGetProtocolArgument(out string? protocolArgument)
    {
        protocolArgument = null;
        try
        {
            var activationArgs = Microsoft.Windows.AppLifecycle.AppInstance.GetCurrent().GetActivatedEventArgs();
            if (activationArgs.Kind == ExtendedActivationKind.Protocol &&
                activationArgs.Data is Windows.ApplicationModel.Activation.ProtocolActivatedEventArgs protocolArgs)
            {
                protocolArgument = protocolArgs.Uri?.ToString();
                return !string.IsNullOrWhiteSpace(protocolArgument);
            }
        }
        catch { }
        return false;
    }

    private static bool IsHistoryActivationArgument(string? argument)
    {
        if (string.IsNullOrWhiteSpace(argument)) return false;
        if (IsHistoryPageToken(argument)) return true;

        if (Uri.TryCreate(argument, UriKind.Absolute, out var uri))
        {
            // Uri lowercases the host, which the case-insensitive token check tolerates.
            if (IsHistoryPageToken(uri.Host) || IsHistoryPageToken(uri.AbsolutePath.Trim('/'))) return true;
            foreach (var pair in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                // A split into at most two parts keeps a value containing '=' whole; an entry
                // without '=' yields one part and is skipped.
                var parts = pair.Split('=', 2);
                if (parts.Length == 2 && string.Equals(parts[0], "page", StringComparison.OrdinalIgnoreCase) && IsHistoryPageToken(Uri.UnescapeDataString(parts[1])))
                    return true;
            }
        }

        return false;
    }

    private static bool IsHistoryPageToken(string? value) => string.Equals(value?.Trim(), "HistoryPage", StringComparison.OrdinalIgnoreCase);

    private static bool HasCurrentSessionTaskTrayProcess()
    {
        var sessionId = Process.GetCurrentProcess().SessionId;
        // Only a tray process in this logon session counts, so another user's tray does not stop
        // one being started here.
        foreach (var process in Process.GetProcessesByName("SBTaskTray"))
        {
            try
            {
                // Reading SessionId can throw for an exited or inaccessible process; that process
                // is skipped, and each Process object is disposed.
                if (process.SessionId == sessionId) return true;
            }
            catch { }
            finally { process.Dispose(); }
        }

        return false;
    }

    private static Task EnsureTaskTrayRunningAsync()
    {
        try
        {
            // If the check throws, the code falls through and tries to start the tray.
            if (HasCurrentSessionTaskTrayProcess()) return Task.CompletedTask;
        }
        catch { }

        try
        {
            string installFolder; string trayExe;
            try
            {
                // Package.Current throws InvalidOperationException when the app has no package
                // identity; the path is then derived from the executable folder.
                installFolder = Windows.ApplicationModel.Package.Current.InstalledLocation.Path;
                trayExe = Path.Combine(installFolder, @"SBTaskTray\", "SBTaskTray.exe");
            }
            catch (InvalidOperationException)
            {
                installFolder = AppContext.BaseDirectory;
                string? sbRoot = null;
                // Everything before the first "SBApp\SBApp\" becomes the root:
                // "C:\w\SBApp\SBApp\bin\" gives "C:\w\", so the tray folder is
                // "C:\w\SBTaskTray\bin\Debug\...\win-x64\". With no match, the null root
                // interpolates as empty.
                var match = Regex.Match(installFolder, @"^(.*?)SBApp\\SBApp\\(.*)$");
                if (match.Success) { sbRoot = match.Groups[1].Value; _ = match.Groups[2].Value; }
                installFolder = $@"{sbRoot}SBTaskTray\bin\Debug\net8.0-windows10.0.26100.0\win-x64" + "\\";
                trayExe = Path.Combine(installFolder, "SBTaskTray.exe");
            }

            // If the executable is missing, nothing is started and no error is raised.
            if (!File.Exists(trayExe)) return Task.CompletedTask;
            Process.Start(new ProcessStartInfo
            {
                FileName = trayExe,
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(trayExe) ?? installFolder
            });
            return Task.CompletedTask;
        }
        catch { }

        return Task.CompletedTask;
    }

    private static async Task TryEnableTaskTrayStartupAsync()
    {
        // Startup tasks need package identity, so unpackaged runs return at once.
        if (!IsPackaged()) return;
        try
        {
            var task = await Windows.ApplicationModel.StartupTask.GetAsync("SBTaskTrayStartup");
            // Enabling is requested only from the Disabled state; other states, including one
            // disabled by the user, are left as they are.
            if (task.State == Windows.ApplicationModel.StartupTaskState.Disabled)
            {
                _ = await task.RequestEnableAsync();
            }
        }
        catch { }
    }

    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern int GetCurrentPackageFullName(ref int packageFullNameLength, StringBuilder packageFullName);

    /// <summary>
    /// With a zero length and an empty buffer, the call returns APPMODEL_ERROR_NO_PACKAGE when
    /// there is no identity and another error code otherwise, so only that code means unpackaged.
    /// </summary>
    public static bool IsPackaged()
    {
        int length = 0;
        StringBuilder sb = new StringBuilder(0);
        int result = GetCurrentPackageFullName(ref length, sb);
        return !(result == APPMODEL_ERROR_NO_PACKAGE); ;
    }

    /// <summary>
    /// The work is queued on the window's DispatcherQueue because window calls must run on its UI
    /// thread. The main window takes precedence over the splash window; if neither exists, nothing
    /// happens.
    /// </summary>
    private void OnAppActivated(object? sender, Microsoft.Windows.AppLifecycle.AppActivationArguments args)
    {
        if (MainWindow != null)
        {
            MainWindow.DispatcherQueue.TryEnqueue(() =>
            {
                var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(MainWindow);
                if (hwnd == IntPtr.Zero) return;
                // Restoring first brings a minimized window back before it is given the
                // foreground.
                ShowWindow(hwnd, SW_RESTORE);
                SetForegroundWindow(hwnd);
                MainWindow.Activate();
                ThemeMode.InitOnStartup();
            });
            return;
        }

        if (SplashWindow != null)
        {
            SplashWindow.DispatcherQueue.TryEnqueue(() =>
            {
                var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(SplashWindow);
                if (hwnd == IntPtr.Zero) return;
                ShowWindow(hwnd, SW_RESTORE);
                SetForegroundWindow(hwnd);
                SplashWindow.Activate();
                ThemeMode.InitOnStartup();
            });
        }
    }

    private const int SW_RESTORE = 9;
    private const uint SWP_NOSIZE = 0x0001;
    private const uint SWP_NOMOVE = 0x0002;
    private const uint SWP_SHOWWINDOW = 0x0040;
    private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
    private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

    [DllImport("user32.dll")]
    private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

    [DllImport("user32.dll")]
    private static extern int GetSystemMetrics(int nIndex);

    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// Win32 error code that GetCurrentPackageFullName returns for a process without package
    /// identity.
    /// </summary>
    private const int APPMODEL_ERROR_NO_PACKAGE = 15700;

    public static void SetMainWindowTitleBarVisible(bool show)
    {
        MainWindow?.ConfigTitleBar(show);
    }

    /// <summary>
    /// Resizes the main window now if it exists; otherwise stores the size for the next
    /// NavigateToMainWindow.
    /// </summary>
    public static void SetMainWindowSize(int width, int height)
    {
        if (MainWindow != null)
        {
            MainWindow.Resize(width, height);
            return;
        }

        pendingMainWindowSize = (width, height);
    }

    public static void NavigateToMainWindow(Type targetPage, object? parameter = null)
    {
        // The pending size is read and cleared first, so it is applied at most once.
        var size = pendingMainWindowSize;
        pendingMainWindowSize = null;

        if (MainWindow == null)
        {
            // Without a pending size, the window uses the same 876 by 704 default as a history
            // launch.
            var width = size?.Width ?? 876;
            var height = size?.Height ?? 704;
            MainWindow = new MainWindow(targetPage, parameter, width, height);
            MainWindow.Activate();
            ThemeMode.InitOnStartup();
        }
        else
        {
            // An existing main window is reused: its frame navigates to the page, and the window
            // is resized only when a size was pending.
            MainWindow.NavigationFrame.Navigate(targetPage, parameter);
            if (size.HasValue)
            {
                MainWindow.Resize(size.Value.Width, size.Value.Height);
            }
            MainWindow.Activate();
        }
        // The splash window is closed only after the main window is activated, so a window stays
        // visible throughout.
        if (SplashWindow != null)
        {
            SplashWindow.Close();
            SplashWindow = null;
        }
    }

    /// <summary>
    /// Shows the splash window, creating it or navigating it back to D000Page, and only then closes
    /// the main window.
    /// </summary>
    public static void NavigateToSplashWindow()
    {
        if (SplashWindow == null)
        {
            SplashWindow = new SplashWindow(null);
            SplashWindow.Activate();
        }
        else
        {
            SplashWindow.Navigate(typeof(Pages.D000.D000Page), null);
        }
        ThemeMode.InitOnStartup();
        SplashWindow.Show();
        SplashWindow.Activate();
        if (MainWindow != null)
        {
            var w = MainWindow;
            // Cleared before Close, so App.MainWindow never points at a window that is closing.
            MainWindow = null;
            w.Close();
        }
    }
}
