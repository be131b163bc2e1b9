/*
 * Runs a per-user system-tray icon that shows a background service's state and relays the
 * service's notifications as desktop toasts. Startup takes a named mutex so only one instance runs
 * per user, shows a waiting icon, and then starts three independent loops over the same named
 * pipe: a connection probe, a notification stream and a status stream. Every status change goes
 * through ApplyStatus, which looks the status up in a fixed table of icon, tooltip and
 * double-click action. A synchronous version check compares a bundled installer package with the
 * installed service executable and can put the icon into an update-required state. Exit cancels
 * the shared token that both streaming loops watch, then releases the tray icon and the mutex.
 */
using Microsoft.Windows.AppNotifications;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using static CyraTra.Common.Network.Message.App2Service;
using Grpc.Core;
using CyraTra.Common.Util.DriveHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using WinForms = System.Windows.Forms;

namespace CyraTra.TaskTray
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Immutable bundle of what the tray shows for one status; a null Command means
        /// double-clicking the icon does nothing while that status is active.
        /// </summary>
        private sealed class IconInfo
        {
            public System.Drawing.Icon Icon { get; }
            public EventHandler Command { get; }
            public string Text { get; }

            public IconInfo(System.Drawing.Icon icon, EventHandler command, string text)
            {
                Icon = icon;
                Command = command;
                Text = text;
            }
        }

        /// <summary>
        /// Filled once in the constructor with eight statuses; ApplyStatus indexes it directly, so
        /// a status arriving from the service without an entry here throws KeyNotFoundException.
        /// </summary>
        private Dictionary<CyraTra.Common.Network.Message.TS001001Response.Types.Status, IconInfo> iconInfos = new Dictionary<CyraTra.Common.Network.Message.TS001001Response.Types.Status, IconInfo>();
        /// <summary>
        /// Opened through the shell, so the user's default handler for the link opens it.
        /// </summary>
        private const string OnlineManualUrl = "https://www.support.example/product/cyratra/guide/index.html";
        private const string SingleInstanceMutexNameBase = "Local\\CyraTra.SBTaskTray.SingleInstance";
        /// <summary>
        /// The "Local\" prefix scopes the mutex to the current logon session, and the appended SID
        /// separates users inside that scope as well.
        /// </summary>
        private static readonly string SingleInstanceMutexName = BuildPerUserInstanceName(SingleInstanceMutexNameBase);
        private static string BuildPerUserInstanceName(string baseName)
        {
            // Falls back to the account name when the token has no user SID, so the name is never
            // just the base string.
            string sid = WindowsIdentity.GetCurrent().User?.Value ?? Environment.UserName;
            return baseName + "_" + sid;
        }

        /// <summary>
        /// Windows Installer API; with index 0 only the first product sharing the upgrade code is
        /// returned, and a return of 0 means success.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        static extern int MsiEnumRelatedProducts(string lpUpgradeCode,
            int dwReserved, int iProductIndex, StringBuilder lpProductBuf);

        /// <summary>
        /// pcchValueBuf is in/out: it passes the buffer capacity in characters and receives the
        /// length actually written.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        static extern int MsiGetProductInfo(string szProduct,
            string szProperty, StringBuilder lpValueBuf, ref int pcchValueBuf);

        /// <summary>
        /// Start of the 600-second connection window in CheckServiceOnline; OnStartup resets it so
        /// the window is measured from startup rather than from construction.
        /// </summary>
        private DateTime LaunchTime = DateTime.UtcNow;

        private WinForms.NotifyIcon? notifyIcon;
        /// <summary>
        /// Remembers which handler is attached to DoubleClick so ApplyStatus can detach it before
        /// attaching the next one; without it handlers would pile up and one double-click would run
        /// several actions.
        /// </summary>
        private EventHandler? currNotifyIconCommand;

        /// <summary>
        /// Shared by both streaming loops and cancelled in OnExit; it ends their streams and
        /// delays.
        /// </summary>
        private CancellationTokenSource cancelToken = new CancellationTokenSource();

        /// <summary>
        /// Read by CheckServiceOnline to decide whether a first successful connection may still
        /// switch the icon to Idle.
        /// </summary>
        private CyraTra.Common.Network.Message.TS001001Response.Types.Status currentStatus;

        private Mutex? singleInstanceMutex;
        /// <summary>
        /// Only the instance that created the mutex may release it; calling ReleaseMutex on a mutex
        /// this thread does not own throws.
        /// </summary>
        private bool ownsSingleInstanceMutex;
        private bool OnceSucceededConnectingToService = false;

        /// <summary>
        /// Holds the full message text of one-time notifications already shown; it lives only in
        /// memory, so it starts empty after each restart.
        /// </summary>
        private HashSet<string> notifHasShown = new HashSet<string>();

        public App()
        {
            // The tray process keeps running until Shutdown is called explicitly, whether or not
            // any window is open.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Icons are loaded once here and shared by every later status change; the error icon
            // is reused for three statuses and the idle icon for two.
            this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.Idle] = new IconInfo(LoadIcon("idle.ico"), OpenCyraTraApp, "LAVIEスマートバックアップ");
            this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.Backuping] = new IconInfo(LoadIcon("backuping.ico"), OpenCyraTraApp, "LAVIEスマートバックアップ\nバックアップ実行中");
            this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.BackupError] = new IconInfo(LoadIcon("backup_error.ico"), OpenCyraTraAppHistoryPage, "LAVIEスマートバックアップ\n問題が発生しています\n詳細は履歴を確認してください");
            this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.BackupStopping] = new IconInfo(LoadIcon("backup_stopping.ico"), OpenCyraTraApp, "LAVIEスマートバックアップ\nバックアップを中断しています");
            this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.LongTimeNotBackup] = new IconInfo(LoadIcon("long_time_not_backup.ico"), OpenCyraTraApp, "LAVIEスマートバックアップ\nしばらくバックアップが実行されていません");
            // No double-click action while waiting, because there is nothing to open yet.
            this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.WaitForStartingService] = new IconInfo(LoadIcon("idle.ico"), null, "LAVIEスマートバックアップ\nサービス起動待機中");
            this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.NeedServiceUpdate] = new IconInfo(LoadIcon("backup_error.ico"), OpenCyraTraApp, "LAVIEスマートバックアップ\nサービスのアップデートが必要です。\nシステムトレイのアイコンをダブルクリックして、アプリを起動し、サービスをアップデートしてください。");
            this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.NoServiceRunning] = new IconInfo(LoadIcon("backup_error.ico"), null, "LAVIEスマートバックアップ\nサービスが動作していません。\nLAVIEスマートバックアップLibraryが正しくインストールされているか、ご確認ください。");
        }

        /// <summary>
        /// Resolves the file next to the executable, not against the working directory.
        /// </summary>
        private static System.Drawing.Icon LoadIcon(string fileName)
        {
            var path = Path.Combine(AppContext.BaseDirectory, fileName);
            if (!File.Exists(path))
            {
                Trace.WriteLine("[TaskTray] Icon not found: " + path);
                // A missing file degrades to the stock application icon instead of failing
                // construction; a file that exists but is not a valid icon still throws.
                return System.Drawing.SystemIcons.Application;
            }
            return new System.Drawing.Icon(path);
        }

        private void OnStartup(object sender, StartupEventArgs e)
        {
            // single-instance: create/own mutex
            singleInstanceMutex = new Mutex(true, SingleInstanceMutexName, out bool createdNew);
            // Recorded so OnExit releases the mutex only when this instance owns it.
            ownsSingleInstanceMutex = createdNew;
            if (!createdNew)
            {
                // another TaskTray already exists in this user session — exit silently
                Shutdown();
                return;
            }

            // show idle icon immediately
            var info = this.iconInfos[CyraTra.Common.Network.Message.TS001001Response.Types.Status.WaitForStartingService];

            // Starts in WaitForStartingService; CheckServiceOnline moves to Idle only if the
            // status is still this one when the first probe succeeds.
            this.currentStatus = CyraTra.Common.Network.Message.TS001001Response.Types.Status.WaitForStartingService;
            this.notifyIcon = new WinForms.NotifyIcon();
            notifyIcon.Icon = info.Icon;
            // Visible must be set for the icon to appear at all; tooltip and icon can change
            // afterwards without re-showing it.
            notifyIcon.Visible = true;
            notifyIcon.Text = info.Text;

            var menu = new WinForms.ContextMenuStrip();
            menu.Items.Add("LAVIEスマートバックアップを開く", null, this.OpenCyraTraApp);
            menu.Items.Add("オンラインマニュアルを開く", null, this.OpenOnlineManual);
            notifyIcon.ContextMenuStrip = menu;

            // Registering to display balloon notifications from SBTaskTray.
            try
            {
                // Registration must come before any toast is shown, including the update toast
                // later in this method; a failure is only logged, so the tray still works without
                // toasts.
                AppNotificationManager.Default.Register();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[TaskTray] AppNotificationManageer.Default.Register(): Error: " + ex.ToString());
            }

            this.LaunchTime = DateTime.UtcNow;

            // Fire-and-forget: it is async void, so it returns at its first await and its failures
            // never reach this method.
            CheckServiceOnline();

            // Started but not awaited; the task runs until the token is cancelled or the stream
            // reports Cancelled.
            _ = WaitNewNotification();

            _ = WaitIconChangeAsync();

            // Runs synchronously after the loops have started; if an update is needed the icon
            // shows NeedServiceUpdate, and later pushes from the status stream can replace it.
            if (this.CheckAndUpgradeService())
            {
                this.ApplyStatus(CyraTra.Common.Network.Message.TS001001Response.Types.Status.NeedServiceUpdate);

                this.ShowNotification("LAVIEスマートバックアップ", "サービス(LAVIEスマートバックアップLibrary)のアップデートが必要です。\nシステムトレイのアイコンをダブルクリックして、アプリを起動し、サービスをアップデートしてください。");
            }
        }

        /// <summary>
        /// Probes the service until the first success or until 600 seconds after launch. Each
        /// attempt has a 10-second deadline. The first success switches the icon to Idle and ends
        /// the loop; failure past the window sets NoServiceRunning and creates a marker file.
        /// </summary>
        private async void CheckServiceOnline()
        {
            Trace.WriteLine("[TaskTray] CheckServiceOnline() begin.");
            using (var channel = new RpcChannel("sb_pipe_app2service"))
            {
                var client = channel.CreateClient<App2ServiceClient>();
                var req = new AS000000Request();

                TimeSpan diff = (DateTime.UtcNow - LaunchTime);
                // diff is computed before the call and refreshed at the top of each pass, so the
                // pass that crosses 600 seconds still gets one attempt before the catch ends the
                // loop.
                while (diff.TotalSeconds < 600)
                {
                    diff = (DateTime.UtcNow - LaunchTime);
                    try
                    {
                        // An exceeded deadline surfaces as an exception and is handled like any
                        // other connection failure below.
                        var resp = await client.AS000000Async(req, deadline: DateTime.UtcNow + TimeSpan.FromSeconds(10));
                        if (OnceSucceededConnectingToService == false)
                        {
                            Trace.WriteLine("[TaskTray] Connection has been established to the service.");
                            // If a status push already changed the icon, keeping it avoids
                            // overwriting real state with Idle.
                            if (this.currentStatus == CyraTra.Common.Network.Message.TS001001Response.Types.Status.WaitForStartingService)
                            {
                                this.ApplyStatus(CyraTra.Common.Network.Message.TS001001Response.Types.Status.Idle);
                                Trace.WriteLine("[TaskTray] Status has been updated to Idle.");
                            }
                            else
                            {
                                Trace.WriteLine("[TaskTray] Status has not been updated, becacuse already changed from WaitForStartingServiec before.");
                            }
                            OnceSucceededConnectingToService = true;
                            Trace.WriteLine("[TaskTray] CheckServiceOnline() end successfully.");
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        if (OnceSucceededConnectingToService == false)
                        {
                            Trace.WriteLine("[TaskTray] Failed to connect to the service, but not yet over 10minutes.");
                            // Example: a failure 120 seconds after launch retries at once; a
                            // failure seen with diff at 605 seconds falls through to
                            // NoServiceRunning.
                            if (diff.TotalSeconds < 600)
                            {
                                continue;
                            }
                        }
                        Trace.WriteLine("[TaskTray] Timeout (10m over) for connecting to the service. Icon updated to NoServiceRunning.");
                        // Dispatcher.Invoke keeps the tray update on the UI thread whatever thread
                        // the continuation resumed on.
                        this.Dispatcher.Invoke(() => { this.ApplyStatus(CyraTra.Common.Network.Message.TS001001Response.Types.Status.NoServiceRunning); });
                        // tips表示用ファイルを生成してサービスの後押しをする
                        try
                        {
                            var tipsDir = "C:\\ProgramData\\CALTETIX\\DRANOVIOCyraTra";
                            string tipsPath = tipsDir + "\\InitSettings.dat";
                            string folderPath = Path.GetDirectoryName(tipsPath);
                            var fileInfo = new FileInfo(tipsPath);
                            // Created empty, and only when absent, so an existing file is never
                            // truncated; the directory is created first because FileInfo.Create
                            // needs it.
                            if (fileInfo.Exists == false)
                            {
                                if (!Directory.Exists(folderPath))
                                {
                                    Directory.CreateDirectory(folderPath);
                                }
                                fileInfo.Create().Close();
                            }
                        }
                        catch (Exception)
                        {
                            // 失敗しても気にしない
                        }
                        Trace.WriteLine("[TaskTray] CheckServiceOnline() end (10m timeout)).");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps one streaming call open and turns each pushed message into a toast. When the
        /// stream ends or fails it waits 5 seconds and reconnects, until the token is cancelled or
        /// the server reports Cancelled.
        /// </summary>
        private async Task WaitNewNotification()
        {
            while (!cancelToken.IsCancellationRequested)
            {
                try
                {
                    using (var channel = new RpcChannel("sb_pipe_app2service"))
                    {
                        var client = channel.CreateClient<App2ServiceClient>();
                        var req = new TS001002Request();
                        // Passing the token to both the call and the reader lets OnExit interrupt
                        // a pending read.
                        var call = client.TS001002(req, cancellationToken: cancelToken.Token);
                        Trace.WriteLine("[TaskTray] サービスからの受信待機中");
                        await foreach (var resp in call.ResponseStream.ReadAllAsync(cancelToken.Token))
                        {
                            Trace.WriteLine($"[TaskTray] サービスから受信した resp.isOneTime={resp.IsOneTime}, notifHasShown.Contains(resp.Message)={notifHasShown.Contains(resp.Message)}");
                            // Deduplication is by exact message text: repeated one-time messages
                            // are skipped, while messages that are not one-time are shown every
                            // time they arrive.
                            if (resp.IsOneTime && notifHasShown.Contains(resp.Message))
                            {
                                continue;
                            }

                            Trace.WriteLine("[TaskTray] 通知の表示を実行");
                            // Toasts are shown on the UI thread; Invoke blocks this loop until the
                            // toast has been handed over.
                            this.Dispatcher.Invoke(() =>
                            {
                                this.ShowNotification("LAVIEスマートバックアップ", resp.Message);
                            });

                            if (resp.IsOneTime)
                            {
                                Trace.WriteLine("[TaskTray] 通知をハッシュ化して保存");
                                // Added only after showing, so a toast whose display throws is not
                                // marked as shown.
                                notifHasShown.Add(resp.Message);
                            }
                        }
                    }
                }
                catch (Grpc.Core.RpcException rpcEx) when (rpcEx.StatusCode == Grpc.Core.StatusCode.Cancelled)
                {
                    Trace.WriteLine("[TaskTray] RpcException. StatusCode==Cancelled");
                    // A Cancelled status ends the whole tray app, not just this loop.
                    this.Shutdown();
                    break;
                }
                catch (Grpc.Core.RpcException rpcEx) when (rpcEx.StatusCode == Grpc.Core.StatusCode.Unavailable || rpcEx.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    // サービス側との接続が切れた場合 5 秒待って再試行
                    Trace.WriteLine($"[TaskTray] RPC unavailable: {rpcEx.StatusCode} - {rpcEx.Message}");
                }
                catch (Exception ex)
                {
                    // Any other failure, and a stream that simply completes, reach the delay below
                    // and reconnect.
                    Trace.WriteLine($"[TaskTray] RPC error: {ex}");
                }

                // 待ってから再接続を試す（キャンセル可能）
                try
                {
                    // Cancellation during the wait ends the loop without another connection
                    // attempt.
                    await Task.Delay(TimeSpan.FromSeconds(5), cancelToken.Token);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Mirrors WaitNewNotification for status pushes, but every failure other than Cancelled
        /// also switches the icon to BackupError until a reconnect delivers a new status.
        /// </summary>
        private async Task WaitIconChangeAsync()
        {
            while (!cancelToken.IsCancellationRequested)
            {
                Trace.WriteLine("[TaskTray] アイコン変更通知を受信");
                try
                {
                    using (var channel = new RpcChannel("sb_pipe_app2service"))
                    {
                        var client = channel.CreateClient<App2ServiceClient>();
                        var req = new TS001001Request();
                        var call = client.TS001001(req, cancellationToken: cancelToken.Token);
                        await foreach (var resp in call.ResponseStream.ReadAllAsync(cancelToken.Token))
                        {
                            Trace.WriteLine($"[TaskTray] new status={resp.Status}");
                            // Each pushed status goes through the same table lookup, so the
                            // service can only send statuses that have an entry in iconInfos.
                            this.Dispatcher.Invoke(() => ApplyStatus(resp.Status));
                        }
                    }
                }
                catch (Grpc.Core.RpcException rpcEx) when (rpcEx.StatusCode == Grpc.Core.StatusCode.Cancelled)
                {
                    this.Shutdown();
                    break;
                }
                catch (Grpc.Core.RpcException rpcEx) when (rpcEx.StatusCode == Grpc.Core.StatusCode.Unavailable || rpcEx.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    // サービス側との接続が切れた場合 5 秒待って再試行
                    Trace.WriteLine($"[TaskTray] RPC unavailable: {rpcEx.StatusCode} - {rpcEx.Message}");
                    // The error icon reports a lost connection; after the 5-second wait the loop
                    // reconnects and the next push replaces it.
                    this.Dispatcher.Invoke(() => { this.ApplyStatus(CyraTra.Common.Network.Message.TS001001Response.Types.Status.BackupError); });
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"[TaskTray] RPC error: {ex}");
                    this.Dispatcher.Invoke(() => { this.ApplyStatus(CyraTra.Common.Network.Message.TS001001Response.Types.Status.BackupError); });
                }

                // 待ってから再接続を試す（キャンセル可能）
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(5), cancelToken.Token);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }
        }

        private void ApplyStatus(CyraTra.Common.Network.Message.TS001001Response.Types.Status status)
        {
            // Guards calls before OnStartup has created the icon, and calls made when startup
            // exited early as a second instance.
            if (this.notifyIcon == null) return;

            var info = this.iconInfos[status];

            this.currentStatus = status;
            this.notifyIcon.Icon = info.Icon;
            this.notifyIcon.Text = info.Text;
            if (this.currNotifyIconCommand != null)
                this.notifyIcon.DoubleClick -= this.currNotifyIconCommand;
            if (info.Command != null)
                this.notifyIcon.DoubleClick += info.Command;
            this.currNotifyIconCommand = info.Command;
        }

        /// <summary>
        /// Returns true only when the installer package bundled with the app carries a higher
        /// ProductVersion than the installed service executable's file version. Any missing file,
        /// unreadable version or exception yields false, so the tray does not ask for an update it
        /// cannot prove is needed.
        /// </summary>
        public bool CheckAndUpgradeService()
        {
            string? exeDir = null;
            string? msiPath = null;
            try
            {
                exeDir = AppContext.BaseDirectory;
            }
            catch
            {
            }

            // First tries an Assets folder one level above the executable's folder.
            msiPath = Path.Combine(exeDir, "..\\Assets\\", "DranovioCyratra.msi");
            try
            {
                if (File.Exists(msiPath) == false)
                {
                    string? head = null;
                    string? tail = null;
                    // Fallback layout: splits the path at the first "SBTaskTray\" segment.
                    // Example: "C:\X\SBTaskTray\bin\..\Assets\f.msi" gives head "C:\X\", so the
                    // package is looked for at "C:\X\SBApp\SBApp\Assets\DranovioCyratra.msi". With
                    // no match head stays null and the path becomes relative.
                    var m = Regex.Match(msiPath, @"^(.*?)SBTaskTray\\(.*)$");
                    if (m.Success)
                    {
                        head = m.Groups[1].Value;
                        tail = m.Groups[2].Value;
                    }

                    exeDir = head + "SBApp\\SBApp\\Assets\\";
                    msiPath = Path.Combine(exeDir, "DranovioCyratra.msi");
                }
            }
            catch
            {
            }
            Trace.WriteLine("[TaskTray] msipath=" + msiPath);
            if (msiPath == null) return false;

            Version? newVersion = GetMsiFileVersion(msiPath);
            if (newVersion == null) return false;

            Trace.WriteLine($"[TaskTray] newVersion={newVersion}");

            Version? installedVersion;
            try
            {
                var windowsDriveLetter = CyraTra.Common.Util.DriveHelper.DriveHelper.GetSystemDrivePath();
                var installedSBServicePath = windowsDriveLetter + "Program Files\\CALTETIX\\DRANOVIOCyraTra\\SBService.exe";
                // FileVersion can be null or not parseable; both throw here and are turned into
                // false by the catch below.
                installedVersion = new Version(FileVersionInfo.GetVersionInfo(installedSBServicePath).FileVersion);
                Trace.WriteLine("[TaskTray] installedSBServicePath=" + installedSBServicePath);
                Trace.WriteLine($"[TaskTray] installedVersion={installedVersion}");
            }
            catch (Exception)
            {
                return false;
            }

            if (installedVersion == null) return false;

            if (newVersion > installedVersion)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up an installed product by upgrade code and returns its version, or null when no
        /// related product exists or its version cannot be read or parsed.
        /// </summary>
        public Version? GetInstalledMsiVersion(string upgradeCode)
        {
            // 39 characters fit a braced GUID product code (38 characters) plus the terminator.
            var productCode = new StringBuilder(39);
            // Enumerate products that match the given UpgradeCode
            if (MsiEnumRelatedProducts(upgradeCode, 0, 0, productCode) == 0)
            {
                // Capacity in characters; MsiGetProductInfo overwrites it with the length of the
                // returned string.
                int buffSize = 256;
                var versionBuff = new StringBuilder(buffSize);
                if (MsiGetProductInfo(productCode.ToString(), "VersionString", versionBuff, ref buffSize) == 0)
                {
                    if (Version.TryParse(versionBuff.ToString(), out var v))
                        return v;
                }
            }

            // not found
            return null;
        }

        /// <summary>
        /// Reads ProductVersion from the package's Property table through the Windows Installer COM
        /// automation object, using late binding via dynamic; any COM or parse failure returns
        /// null.
        /// </summary>
        public Version? GetMsiFileVersion(string msiFilePath)
        {
            if (!File.Exists(msiFilePath)) return null;

            try
            {
                var type = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                if (type == null) return null;
                dynamic? installer = Activator.CreateInstance(type);
                // Open mode 0 opens the database read-only, so the package file is not modified.
                dynamic? db = installer.OpenDatabase(msiFilePath, 0);
                dynamic? view = db.OpenView("SELECT `Value` FROM `Property` WHERE `Property` = 'ProductVersion'");
                view.Execute(null);
                dynamic? record = view.Fetch();
                if (record != null)
                {
                    // Record fields are 1-based; field 1 is the single Value column selected by
                    // the query.
                    string verStr = record.StringData(1);
                    if (Version.TryParse(verStr, out var v))
                        return v;
                }
            }
            catch
            {
                // fallthrough -> null
            }
            return null;
        }

        /// <summary>
        /// Unregisters toasts first, then cancels the token so both streaming loops stop, removes
        /// the tray icon, and releases the mutex only if this instance created it.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                AppNotificationManager.Default.Unregister();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[TaskTray] AppNotificationManageer.Default.Unregister(): Error: " + ex.ToString());
            }

            base.OnExit(e);
            this.cancelToken.Cancel();
            // Disposing removes the icon from the tray; without it the icon can linger in the tray
            // after exit.
            this.notifyIcon?.Dispose();
            if (ownsSingleInstanceMutex)
            {
                singleInstanceMutex?.ReleaseMutex();
            }
            singleInstanceMutex?.Dispose();
        }

        private void OpenOnlineManual(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = OnlineManualUrl,
                UseShellExecute = true,
            });
        }

        /// <summary>
        /// Starts the companion UI app through its registered URI scheme with shell execute; a
        /// failed launch is only logged, so a double-click or menu click never throws.
        /// </summary>
        private void OpenCyraTraApp(object sender, EventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = "necpc-laviecyratra:",
                    UseShellExecute = true,
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[TaskTray] UIアプリ起動失敗: $" + ex.Message);
            }
        }

        /// <summary>
        /// Same launch as OpenCyraTraApp, with a path on the URI that points the app at its history
        /// page; bound to double-click only while the status is BackupError.
        /// </summary>
        private void OpenCyraTraAppHistoryPage(object sender, EventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = "necpc-laviecyratra:HistoryPage",
                    UseShellExecute = true,
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[TaskTray] UIアプリ起動失敗: $" + ex.Message);
            }
        }

        /// <summary>
        /// Builds a toast with the title and message as two text lines and shows it through the
        /// notification manager registered in OnStartup.
        /// </summary>
        public void ShowNotification(string title, string message)
        {
            var notification = new Microsoft.Windows.AppNotifications.Builder.AppNotificationBuilder().AddText(title).AddText(message).BuildNotification();
            AppNotificationManager.Default.Show(notification);
        }
      }
}
