/*
 * Decides, once the page has loaded, which screen the app opens on. OnLoaded first makes sure the
 * background service is installed, up to date and answering over an RpcChannel. It then asks the
 * service, through AS000001, for the initialization flag and the available volumes, and reads the
 * PC type from the registry. Unsupported PCs go through RestoreOnlyCheck toward a dedicated
 * restore screen. Supported PCs go through HomePageCheck when initialized or InitializeCheck when
 * not, and these in turn use SelectRestoreTargetAsync and AuthFlow. Each check returns a small
 * result enum that OnLoaded turns into a navigation or into App.Current.Exit.
 */
using Microsoft.Data.Sqlite;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;
using Windows.Networking.PushNotifications;
using Windows.UI.Notifications;
using CyraTra.Common.DB.App;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using CyraTra.App.Pages.D000.Helpers;
using CyraTra.App.Pages.D001;
using CyraTra.App.Pages.D021;
using static CyraTra.App.Pages.D021.D021Model;
using CyraTra.App.Pages.D022;
using static CyraTra.App.Pages.D022.D022Model;
using CyraTra.App.Pages.D041;
using CyraTra.App.Pages.D051;
using static CyraTra.App.Pages.D051.D051Model;
using CyraTra.App.Pages.D061;
using CyraTra.App.Util;
using CyraTra.Common.Util.DriveHelper;
using DialogResult = CyraTra.App.Controls.DialogResult;
using static CyraTra.App.Pages.D052.D052Model;
using System.Security.Principal;
using Microsoft.UI;
using Windows.Media.Protection.PlayReady;
using Windows.Services.Maps;
using Microsoft.UI.Text;
using CyraTra.App.Controls;
using CyraTra.App.Helpers;
using CyraTra.AppUI.D026;
using CyraTra.AppUI.Services;

using static CyraTra.App.Pages.D000.Helpers.D000AuthHelper;
using static CyraTra.App.Pages.D000.Helpers.D000DialogHelper;

namespace CyraTra.App.Pages.D000;

using static D000Constants;
using static D000Constants.RestoreTargetFlowDialogKey;

/// <summary>
/// 起動ページ.
/// </summary>
public sealed partial class D000Page : Page
{
    /// <summary>
    /// Assigned in OnLoaded and disposed in OnUnLoaded. Every service call and history message
    /// below goes through it, so none of them may run before OnLoaded has assigned it.
    /// </summary>
    private RpcChannel channel;

    public D000Page()
    {
        this.InitializeComponent();
        // Startup work runs on Loaded rather than in the constructor; every dialog shown there is
        // given this page's XamlRoot.
        Loaded += OnLoaded;
        Unloaded += OnUnLoaded;
    }

    protected override void OnNavigatedFrom(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
    }

    private void OnUnLoaded(object sender, RoutedEventArgs e)
    {
        // Undoes the title-bar hiding done at the start of OnLoaded and releases the channel; the
        // null-conditional covers an unload that happens before OnLoaded created it.
        App.SetMainWindowTitleBarVisible(true);
        this.channel?.Dispose();
    }

    //初期表示
    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        // A new channel is made on each load, and OnUnLoaded disposes it, so a page that is loaded
        // again gets a fresh one.
        channel = new RpcChannel("sb_pipe_app2service");

        try
        {
            App.SetMainWindowTitleBarVisible(false);

            // If App is running open a dialog
            var isRunning = ((App)Microsoft.UI.Xaml.Application.Current).IsAppRunning;
            // Another running instance stops startup before anything touches the service: the
            // error dialog is shown and the app quits.
            if (isRunning)
            {
                await ShowMultipleUserErrorDialog(XamlRoot);

                App.Current.Exit();

                return;
            }

            // If service doesn't exist, ask user to install it.
            var isServiceExist = this.IsServiceExist();
            if (!isServiceExist)
            {
                var result = await ShowShouldInstallServiceDialog(XamlRoot);
                // A declined prompt and a failed installer run (InstallService returning false)
                // end in the same error dialog and exit. On success the flow goes on to the
                // version check.
                if ((result == ConfirmDialog.Result.Cancel) || (!this.InstallService()))
                {
                    await ShowErrorNoInstalledService(XamlRoot);

                    App.Current.Exit();

                    return;
                }
            }

            //service exist, upgrade service if possible
            var is_need_upate_service = this.CheckAndUpgradeService();
            // True only when the bundled MSI is newer than the installed service executable. The
            // same setup run used for a first install performs the upgrade.
            if (is_need_upate_service == true)
            {
                var result = await ShowShouldUpgradeServiceDialog(XamlRoot);
                if ((result == ConfirmDialog.Result.Cancel) || (!this.InstallService()))
                {
                    await ShowErrorNeedUpdateServiceDialog(XamlRoot);

                    App.Current.Exit();

                    return;
                }
            }

            // A synchronous round trip to the service, so this handler can block for up to the
            // 30-second deadline set in IsServiceOnline.
            var isOnline = this.IsServiceOnline();

            //サービスがオフラインの場合、ダイアログを表示する
            if (!isOnline)
            {
                await ShowServiceOfflineDialog(XamlRoot);

                App.Current.Exit();

                return;
            }

            //起動情報取得
            var appInfo = GetAppInfo();

            // Caller type Unknown marks this first, general query; later re-queries pass
            // InitialSetup, RestoreOnly or Home instead. A null or non-OK reply quits without
            // showing any dialog.
            var resp = GetAS000001Response(AS000001Request.Types.CallerType.Unknown);
            if (resp == null || resp.Result != AS000001Response.Types.Result.Ok)
            {
                Microsoft.UI.Xaml.Application.Current.Exit();
                return;
            }

            // Both PC-type branches below require at least two entries in Disks before going any
            // further.
            var volumnContext = D000VolumeHelper.BuildAvailableVolumnContext(resp.AvailableTargetVolumn);

            #region PC種別を判定する。

            var pcType = this.GetPCType();

            // On an unsupported PC only restoring from existing backups is offered, after the
            // policy check.
            if (pcType == PCType.NotSupport)
            {
                // CYRATRA は、付属のハードウェアでのみ動作します。

                if (volumnContext.Disks.Count < 2)
                {
                    await ShowRestoreMediaRequiredDialog(XamlRoot);
                    App.Current.Exit();
                    return;
                }

                // The policy screen differs by PC type: D002 here, and D001 in the supported-PC
                // branch.
                if (await this.IsNeedConfirmPolicy(appInfo))
                {
                    App.NavigateToMainWindow(typeof(D002.D002Page));
                    return;
                }

                // RestoreOnlyCheck has already shown its own dialogs before returning Exit, so
                // nothing more is shown here.
                var restoreOnlyCheckResult = await this.RestoreOnlyCheck(resp);
                if(restoreOnlyCheckResult.Result == RestoreCheckResult.Exit)
                {
                    App.Current.Exit();
                    return;
                }

                // After this navigation, the supported-PC block below is skipped by its own
                // condition, so OnLoaded ends.
                if (restoreOnlyCheckResult.Result == RestoreCheckResult.RestorePage)
                {
                    App.NavigateToMainWindow(typeof(D051Page), new D051NavigationParam
                    {
                        IsRestoreDedicated = true,
                        RestoreDrive = restoreOnlyCheckResult.SelectedDrive
                    });
                }
            }

            if (pcType != PCType.NotSupport)
            {
                // __速読PC確認
                if (volumnContext.Disks.Count < 2)
                {
                    // __バックアップ先ドライブを認識できない場合
                    // __ 正規品識別未、かつ 初期化済、且つバックアップドライブ未検知の場合
                    if(this.IsAppInitialized(resp))
                    {
                        D000HistoryHelper.SendMessageToHistory(channel, D000HistoryHelper.GetNoBackupDirveMessage());

                        // バックアップ用ディスクが登録されていません。設定から登録できます。
                        var r = await ShowNotInitialAndNoBackupDriveDialog(XamlRoot);
                        if (r == ConfirmDialog.Result.OK)
                        {
                            // 履歴画面
                            if (await this.AuthenticateBeforeNavigateHistoryPage())
                            {
                                App.NavigateToMainWindow(typeof(D061Page));
                            }
                            else
                            {
                                App.Current.Exit();
                            }
                        }
                        else
                        {
                            App.Current.Exit();
                        }

                        return;
                    }

                    // __正規品識別未、且つ初期化未、且つバックアップドライブ未検知の場合
                    // バックアップ用ディスクが登録されていません。お手持ちの他の DRANOVIO CyraTra 搭載機から移動してご利用になれます
                    await ShowNoBackupDriveDialog(XamlRoot);

                    App.Current.Exit();

                    return;
                }

                if (await this.IsNeedConfirmPolicy(appInfo))
                {
                    App.NavigateToMainWindow(typeof(D001.D001Page));
                    return;
                }

                // An initialized install has its saved backup target verified before the home
                // screen. Otherwise the flow goes through first-time setup or the restore choice.
                if (this.IsAppInitialized(resp))
                {
                    var homePageCheckResult = await HomePageCheck(resp);
                    switch (homePageCheckResult)
                    {
                        case HomePageCheckResult.HomePage:

                            {
                                // The window size depends on whether any backup directory has type
                                // Not, and it must be set before navigating home.
                                this.ChangeMainWindowSize();

                                // バックアップ先ドライブは未認証でもOK
                                App.NavigateToMainWindow(typeof(D041.D041Page));

                                break;
                            }
                        case HomePageCheckResult.HistoryPage:

                            {
                                // 履歴画面
                                if (await this.AuthenticateBeforeNavigateHistoryPage())
                                {
                                    App.NavigateToMainWindow(typeof(D061.D061Page));
                                }
                                else
                                {
                                    App.Current.Exit();
                                }

                                break;
                            }
                        case HomePageCheckResult.Exit:

                            {
                                App.Current.Exit();

                                break;
                            }
                        default:
                            break;
                    }
                }
                else
                {
                    var initializeCheckResult = await this.InitializeCheck(resp);
                    switch (initializeCheckResult.Result)
                    {
                        case InitializeCheckResult.InitialPage:
                            {
                                // Commercial PCs (registry TYPE 1) get the D022 setup page and
                                // consumer PCs get D021. Both receive the drive chosen in
                                // InitializeCheck.
                                if (pcType == PCType.Commercial)
                                {
                                    App.NavigateToMainWindow(typeof(D022.D022Page), new D022NavigationParam()
                                    {
                                        SaveDriveLetter = initializeCheckResult.SaveDriveLetter,
                                    });
                                }
                                else
                                {
                                    App.NavigateToMainWindow(typeof(D021Page), new D021NavigationParam()
                                    {
                                        SaveDriveLetter = initializeCheckResult.SaveDriveLetter,
                                    });
                                }

                                break;
                            }
                        case InitializeCheckResult.RestorePage:
                            {
                                // For RestorePage, InitializeCheck puts the authenticated restore
                                // volume into SaveDriveLetter, and that value is passed on here as
                                // RestoreDrive.
                                App.NavigateToMainWindow(typeof(D051.D051Page), new D051NavigationParam()
                                {
                                    IsRestoreDedicated = true,
                                    RestoreDrive = initializeCheckResult.SaveDriveLetter,
                                });

                                break;
                            }
                        case InitializeCheckResult.HistoryPage:
                            {
                                // 履歴画面
                                if (await this.AuthenticateBeforeNavigateHistoryPage())
                                {
                                    App.NavigateToMainWindow(typeof(D061.D061Page));
                                }
                                else
                                {
                                    App.Current.Exit();
                                }

                                break;
                            }
                        case InitializeCheckResult.Exit:
                            {
                                App.Current.Exit();
                                break;
                            }
                        default:
                            break;
                    }
                }
            }

            #endregion PC種別を判定する。
        }
        catch (System.Net.Http.HttpRequestException)
        {
            await ShowNoInternetConnectionDialog(XamlRoot);

            Microsoft.UI.Xaml.Application.Current.Exit();
        }
    }

    /// <summary>
    /// Outcome of InitializeCheck, which OnLoaded maps to a setup, restore or history page, or to
    /// exit.
    /// </summary>
    private enum InitializeCheckResult
    {
        Exit,
        InitialPage,
        RestorePage,
        HistoryPage,
    }

    /// <summary>
    /// Decides the first-time path for an uninitialized supported PC. It first waits out a locked
    /// sole data volume, then lets SelectRestoreTargetAsync choose between restoring and setting
    /// up. Example: a system volume plus one non-system volume that is Normal and holds no backup
    /// leaves VolumnWithBackup empty. Selection then returns Continue, the candidate list holds
    /// that one volume, and InitialPage is returned with its name.
    /// </summary>
    private async Task<(InitializeCheckResult Result, string SaveDriveLetter)> InitializeCheck(AS000001Response resp)
    {
        var context = D000VolumeHelper.BuildAvailableVolumnContext(resp.AvailableTargetVolumn);

        // Applies only when the map holds exactly two volumes. The loop repeats while the
        // non-system one stays Locked and the user keeps choosing retry, and it ends at the break
        // as soon as it is not locked.
        while (context.VolumnMap.Count == 2)
        {
            var onlyUseableVolumn = context.VolumnMap.Values
                .SingleOrDefault(v => !DriveHelper.IsSystemDriveStrict(v.VolumnName));

            if (onlyUseableVolumn?.VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Locked)
            {
                var result = await ShowTheOnlyUseableInInitializeIsLockedDialog(XamlRoot, onlyUseableVolumn.VolumnName);
                if (result != ConfirmDialog.Result.OK)
                {
                    return (InitializeCheckResult.Exit, null);
                }

                // A failed retry ends the flow. Otherwise the fresh response replaces the start's,
                // so the authentication below reads the disks' current state.
                resp = this.GetAS000001Response(AS000001Request.Types.CallerType.InitialSetup);
                if (resp == null)
                {
                    return (InitializeCheckResult.Exit, null);
                }

                context = D000VolumeHelper.BuildAvailableVolumnContext(resp.AvailableTargetVolumn);

                continue;
            }

            break;
        }

        // Loops only when authentication ends in Retry (input canceled), which brings the
        // restore-or-setup question back.
        while (true)
        {
            var flowResult = await this.SelectRestoreTargetAsync(context);
            if (flowResult.Result == RestoreSelectResult.Exit)
            {
                return (InitializeCheckResult.Exit, null);
            }

            // Continue and ContinueWithVolumn both lead to setup. The setup target is picked from
            // all non-system volumes, and the volume carried in the result is not used here.
            if (flowResult.Result is RestoreSelectResult.Continue or RestoreSelectResult.ContinueWithVolumn)
            {
                var volumnWithBackup = new List<AS000001Response.Types.Volumn>();
                foreach (var kv in context.VolumnMap)
                {
                    if (DriveHelper.IsSystemDriveStrict(kv.Value.VolumnName))
                    {
                        continue;
                    }

                    volumnWithBackup.Add(kv.Value);
                }

                // Exactly one candidate in Normal state is taken without asking. A single
                // candidate in any other state falls through.
                if (volumnWithBackup.Count == 1)
                {
                    var singleVolumn = volumnWithBackup.FirstOrDefault();
                    if (singleVolumn?.VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Normal)
                    {
                        return (InitializeCheckResult.InitialPage, volumnWithBackup.First().VolumnName);
                    }
                }

                // With more than two volumes in the map the user picks one of the non-system
                // candidates; cancelling exits.
                if (context.VolumnMap.Count > 2)
                {
                    var config = CreateMultipleDriveSelectDialogConfig3();
                    var drives = D000VolumeHelper.CreateSelectableDriveInfos(volumnWithBackup);

                    var (result, driveInfo) = await UI_D026.ShowAsync(XamlRoot, drives, config);
                    if (result == DriveSelectionResult.OK)
                    {
                        return (InitializeCheckResult.InitialPage, driveInfo.DriveLetter);
                    }

                    return (InitializeCheckResult.Exit, null);
                }

                // Reached when no candidate can be used and there are at most two volumes, e.g. a
                // system volume plus one read-only volume.
                D000HistoryHelper.SendMessageToHistory(this.channel, D000HistoryHelper.GetNoBackupDirveMessage());

                var r = await ShowNotInitialAndNoBackupDriveDialog(XamlRoot);

                return r == ConfirmDialog.Result.OK
                    ? (InitializeCheckResult.HistoryPage, null)
                    : (InitializeCheckResult.Exit, null);
            }

            // Reached only for RestoreSelectResult.Restore. isOverrideUserSid is false here, so
            // AuthFlow does not read the stored GUID.
            var authResult = await AuthFlow(resp, flowResult.VolumnToRestore.VolumnName, isOverrideUserSid: false);
            if (authResult == FlowCheckResult.Continue)
            {
                return (InitializeCheckResult.RestorePage, flowResult.VolumnToRestore.VolumnName);
            }

            if (authResult == FlowCheckResult.Retry)
            {
                continue;
            }

            return (InitializeCheckResult.Exit, null);
        }
    }

    /// <summary>
    /// Outcome of HomePageCheck for an already initialized install.
    /// </summary>
    private enum HomePageCheckResult
    {
        Exit,
        HomePage,
        HistoryPage
    }

    /// <summary>
    /// Finds the saved target volume (resp.TargetVolumn) among the reported volumes and checks that
    /// it is usable before the home screen opens. Every problem writes a history entry and offers
    /// history or exit. A usable target still has to pass AuthFlow, this time with the stored GUID.
    /// </summary>
    private async Task<HomePageCheckResult> HomePageCheck(AS000001Response resp)
    {
        var context = D000VolumeHelper.BuildAvailableVolumnContext(resp.AvailableTargetVolumn);

        var targetVolumn = D000VolumeHelper.FindTargetVolumn(context.VolumnMap.Values.ToArray(), resp.TargetVolumn);

        // バックアップ先ドライブの認証状態を確認する。
        if (targetVolumn == null || !targetVolumn.HasBackup && targetVolumn.VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Normal)
        {
            // バックアップ先ドライブが見つからない
            D000HistoryHelper.SendMessageToHistory(this.channel, D000HistoryHelper.GetBackupTargetDriveNotFoundMessage());

            var r = await ShowBackupTargetDriveNotFoundDialog(XamlRoot);
            return r == ConfirmDialog.Result.OK
                ? HomePageCheckResult.HistoryPage
                : HomePageCheckResult.Exit;
        }

        // Statuses not listed here, including Normal with a backup, drop through to
        // authentication.
        switch (targetVolumn.VolumnStatus)
        {
            case AS000001Response.Types.Volumn.Types.Status.Locked:
                { 
                    // Each case writes its matching history entry before its dialog, so choosing
                    // history shows that entry.
                    D000HistoryHelper.SendMessageToHistory(this.channel, D000HistoryHelper.GetBackupVolumnIsLockedMessage(targetVolumn.VolumnName));

                    var r = await ShowBackupVolumnIsLocked(XamlRoot, targetVolumn.VolumnName);
                    return r == ConfirmDialog.Result.OK
                        ? HomePageCheckResult.HistoryPage
                        : HomePageCheckResult.Exit;
                }
            case AS000001Response.Types.Volumn.Types.Status.Readonly:
                { 
                    D000HistoryHelper.SendMessageToHistory(this.channel, D000HistoryHelper.GetBackupVolumnIsReadonlyMessage(targetVolumn.VolumnName));

                    var r = await ShowBackupVolumnIsReadonly(XamlRoot, targetVolumn.VolumnName);
                    return r == ConfirmDialog.Result.OK
                        ? HomePageCheckResult.HistoryPage
                        : HomePageCheckResult.Exit;
                }
            case AS000001Response.Types.Volumn.Types.Status.Broken:
                {
                    D000HistoryHelper.SendMessageToHistory(this.channel, D000HistoryHelper.GetBackupVolumnIsBrokenMessage(targetVolumn.VolumnName));

                    var r = await ShowBackupVolumnIsBroken(XamlRoot, targetVolumn.VolumnName);
                    return r == ConfirmDialog.Result.OK
                        ? HomePageCheckResult.HistoryPage
                        : HomePageCheckResult.Exit;
                }
            case AS000001Response.Types.Volumn.Types.Status.PermissionError:
                {
                    D000HistoryHelper.SendMessageToHistory(this.channel, D000HistoryHelper.GetBackupVolumnPermissionErrorMessage(targetVolumn.VolumnName));

                    var r = await ShowBackupVolumnPermissionError(XamlRoot, targetVolumn.VolumnName);
                    return r == ConfirmDialog.Result.OK
                        ? HomePageCheckResult.HistoryPage
                        : HomePageCheckResult.Exit;
                }
        }

        // 認証を行う
        return await AuthFlow(resp, targetVolumn.VolumnName, isOverrideUserSid: true) == FlowCheckResult.Continue
            ? HomePageCheckResult.HomePage
            : HomePageCheckResult.Exit;
    }

    /// <summary>
    /// Restore-only path for unsupported PCs. Phase one reports problem volumes through
    /// CheckVolumnsStatusForRestore and re-queries the service whenever the user chooses retry.
    /// Phase two picks one backup volume, passes the volumes not picked to
    /// RemoveGrantedNtfsAccessRightsAsync, and authenticates the one picked. The picked volume's
    /// name is returned with RestorePage.
    /// </summary>
    private async Task<(RestoreCheckResult Result, string SelectedDrive)> RestoreOnlyCheck(AS000001Response resp)
    {
        var context = D000VolumeHelper.BuildAvailableVolumnContext(resp.AvailableTargetVolumn);

        while (true)
        {
            var availableVolumnsCheckResult = await this.CheckVolumnsStatusForRestore(context);
            if (availableVolumnsCheckResult == FlowCheckResult.Retry)
            {
                // The retry dialogs ask the user to unlock the drive first, so the fresh
                // RestoreOnly reply rebuilds the context and the status check sees the current
                // state.
                resp = this.GetAS000001Response(AS000001Request.Types.CallerType.RestoreOnly);
                if (resp == null || resp.Result != AS000001Response.Types.Result.Ok)
                {
                    return (RestoreCheckResult.Exit, null);
                }

                context = D000VolumeHelper.BuildAvailableVolumnContext(resp.AvailableTargetVolumn);
                continue;
            }

            if (availableVolumnsCheckResult == FlowCheckResult.Exit)
            {
                return (RestoreCheckResult.Exit, null);
            }

            break;
        }

        while (true)
        {
            // Candidates, keyed by volume name, are the normal backup volumes from the context
            // plus any read-only volume that holds a backup.
            var availableVolumns = context.GetNormalBackupVolumns();
            foreach (var kv in context.VolumnMap)
            {
                if (kv.Value.HasBackup && kv.Value.VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Readonly)
                {
                    availableVolumns.Add(kv.Value.VolumnName, kv.Value);
                }
            }

            if (availableVolumns.Count == 0)
            {
                await ShowRestoreMediaRequiredDialog(XamlRoot);
                return (RestoreCheckResult.Exit, null);
            }

            AS000001Response.Types.Volumn targetVolumn;

            // With a single candidate only a confirmation is asked. Declining also passes that
            // volume to RemoveGrantedNtfsAccessRightsAsync before exiting.
            if (availableVolumns.Count == 1)
            {
                var singleVolumn = availableVolumns.First().Value;
                var r = await ShowRestoreSingleBackupConfirmDialog(XamlRoot, singleVolumn.VolumnName);
                if (r == ConfirmDialog.Result.OK)
                {
                    targetVolumn = singleVolumn;
                }
                else
                {
                    await this.RemoveGrantedNtfsAccessRightsAsync(new[] { singleVolumn.VolumnName });

                    await ShowGetAnotherSSDAndStartBackupDialog(XamlRoot);
                    return (RestoreCheckResult.Exit, null);
                }
            }
            else
            {
                var config = CreateMultipleDriveSelectDialogConfig1();
                var drives = D000VolumeHelper.CreateSelectableDriveInfos(availableVolumns.Values.ToArray(), isRestore: true);

                var (result, selectVolumn) = await UI_D026.ShowAsync(XamlRoot, drives, config);
                if (result == DriveSelectionResult.OK)
                {
                    // Only the volumes the user did not pick are passed on. The picked one is then
                    // looked up by the drive letter the dialog returned.
                    await this.RemoveGrantedNtfsAccessRightsAsync(availableVolumns.Keys
                        .Where(x => !string.Equals(x, selectVolumn.DriveLetter, StringComparison.OrdinalIgnoreCase)));
                    targetVolumn = availableVolumns[selectVolumn.DriveLetter];
                }
                else
                {
                    await ShowGetAnotherSSDAndStartBackupDialog(XamlRoot);
                    return (RestoreCheckResult.Exit, null);
                }
            }

            // A Retry from authentication repeats only the selection phase, with the same context;
            // the service is not queried again.
            var authResult = await AuthFlow(resp, targetVolumn.VolumnName, isOverrideUserSid: false);
            if (authResult == FlowCheckResult.Continue)
            {
                return (RestoreCheckResult.RestorePage, targetVolumn.VolumnName);
            }
            if (authResult == FlowCheckResult.Retry)
            {
                continue;
            }

            return (RestoreCheckResult.Exit, null);
        }
    }

    private enum RestoreCheckResult
    {
        Exit,
        RestorePage
    }

    /// <summary>
    /// Walks the non-system volumes in map order and shows a dialog for each problem volume. A
    /// locked volume without a backup stops the walk with Retry or Exit, unless the user presses
    /// the secondary button to look for another drive. Broken or permission-error volumes only get
    /// an informational dialog. Continue is returned when the walk reaches the end.
    /// </summary>
    private async Task<FlowCheckResult> CheckVolumnsStatusForRestore(
        D000VolumeHelper.AvailableVolumnContext context)
    {
        bool hasUsableVolumnAndHasBackup = false;
        var volumnList = context.VolumnMap.Values.ToList();

        for (int i = 0; i < volumnList.Count; i++)
        {
            if (DriveHelper.IsSystemDriveStrict(volumnList[i].VolumnName))
            {
                continue;
            }

            if (volumnList[i].HasBackup == false)
            {
                if (volumnList[i].VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Locked)
                {
                    // Both operands are bool, so | acts as a plain OR that evaluates both sides.
                    // Example: with three volumes, a locked one at index 1 gives 1 < 2 and gets
                    // the three-choice dialog. On the last volume, with no usable backup volume
                    // seen so far, only retry or exit is offered.
                    if (i < context.VolumnMap.Count - 1 | hasUsableVolumnAndHasBackup == true)
                    {
                        var dialog = await ShowRestoreLockedThreeChoiceDialog(XamlRoot, volumnList[i].VolumnName);
                        if (dialog == ThreeChoiceDialog.Result.Primary)
                        {
                            return FlowCheckResult.Retry;
                        }
                        else if (dialog == ThreeChoiceDialog.Result.Secondary)
                        {
                            continue;
                        }
                        else
                        {
                            return FlowCheckResult.Exit;
                        }
                    }
                    else
                    {
                        var dialog = await ShowRestoreLockedRetryDialog(XamlRoot, volumnList[i].VolumnName);
                        if (dialog == ConfirmDialog.Result.OK)
                        {
                            return FlowCheckResult.Retry;
                        }
                        else
                        {
                            return FlowCheckResult.Exit;
                        }
                    }
                }

                else if (volumnList[i].VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Broken)
                {
                    await ShowRestoreBrokenDriveDialog(XamlRoot, volumnList[i].VolumnName);
                    continue;
                }

            }

            else
            {
                if (volumnList[i].VolumnStatus == AS000001Response.Types.Volumn.Types.Status.PermissionError)
                {
                    await ShowRestorePermissionErrorDialog(XamlRoot, volumnList[i].VolumnName);
                    continue;
                }

                else if (volumnList[i].VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Broken)
                {
                    await ShowRestoreBrokenDriveDialog(XamlRoot, volumnList[i].VolumnName);
                    continue;
                }

                else if (volumnList[i].VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Normal)
                {
                    // Records that a Normal volume with a backup has been passed, which gives any
                    // later locked volume the skip option. Read-only volumes with a backup fall
                    // through with no dialog.
                    hasUsableVolumnAndHasBackup = true;
                    continue;
                }
            }
        }

        return FlowCheckResult.Continue;
    }

    /// <summary>
    /// Restore carries the chosen backup volume. Continue means setup with no volume.
    /// ContinueWithVolumn means setup after the user accepted that existing backups will be
    /// overwritten.
    /// </summary>
    private enum RestoreSelectResult
    {
        Restore,
        Continue,
        ContinueWithVolumn,
        Exit
    }

    /// <summary>
    /// Returns Continue straight away when no volume holds a backup. With one backup volume, a
    /// three-button dialog chooses restore, setup (after an overwrite warning whose back button
    /// asks again) or exit. With several, the drive-selection dialog's OK restores from the chosen
    /// drive and its cancel button leads toward setup.
    /// </summary>
    private async Task<(RestoreSelectResult Result, AS000001Response.Types.Volumn VolumnToRestore)> SelectRestoreTargetAsync(D000VolumeHelper.AvailableVolumnContext context)
    {
        if (context.VolumnWithBackup.Count > 0)
        {
            if (context.VolumnWithBackup.Count == 1)
            {
                var firstVolumn = context.VolumnWithBackup.First().Value;

                while (true)
                {
                    var dialog1 = await ShowRestoreOrSetupDialog_3buttons(XamlRoot, context.VolumnWithBackup.First().Value.VolumnName.ToString());
                    if (dialog1 == ThreeChoiceDialog.Result.Primary)
                    {
                        return (RestoreSelectResult.Restore, firstVolumn);
                    }
                    else if (dialog1 == ThreeChoiceDialog.Result.Cancel)
                    {
                        return (RestoreSelectResult.Exit, null);
                    }
                    else
                    {
                        var dialog2 = await ShowOverwriteBackupWarningDialog(XamlRoot, context.VolumnWithBackup.First().Value.VolumnName.ToString());
                        if (dialog2 == ConfirmDialog.Result.OK)
                        {
                            return (RestoreSelectResult.ContinueWithVolumn, firstVolumn);
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }

            else if (context.VolumnWithBackup.Count > 1)
            {
                while (true)
                {
                    var config = CreateMultipleDriveSelectDialogConfig2();
                    var drives = D000VolumeHelper.CreateSelectableDriveInfos(context.VolumnWithBackup.Values.ToArray(), isRestore: true);

                    var (result, driveInfo) = await UI_D026.ShowAsync(XamlRoot, drives, config);
                    if (result == DriveSelectionResult.OK)
                    {
                        // The volumes not chosen are passed to RemoveGrantedNtfsAccessRightsAsync
                        // before returning, and the chosen one is resolved back to its volume
                        // object with FindTargetVolumn.
                        await this.RemoveGrantedNtfsAccessRightsAsync(context.VolumnWithBackup.Keys
                            .Where(x => !string.Equals(x, driveInfo.DriveLetter, StringComparison.OrdinalIgnoreCase)));

                        return (RestoreSelectResult.Restore, D000VolumeHelper.FindTargetVolumn(context.VolumnWithBackup.Values.ToArray(), driveInfo.DriveLetter));
                    }

                    // Cancel with no drive info gives plain Continue. With a drive picked, the
                    // user must first confirm an overwrite warning that lists every backup volume.
                    if (result == DriveSelectionResult.Cancel)
                    {
                        if (driveInfo == null)
                        {
                            return (RestoreSelectResult.Continue, null);
                        }

                        // Each volume name is followed by one space, e.g. names A and B give "A B
                        // ".
                        var detailBuilder = "";
                        foreach (var volumn in context.VolumnWithBackup.Values)
                        {
                            detailBuilder += volumn.VolumnName;
                            detailBuilder += " ";
                        }

                        var dialog = await ShowBackupOverrideDialog(XamlRoot, detailBuilder);
                        if (dialog == ConfirmDialog.Result.OK)
                        {
                            var volumnWithBackup = D000VolumeHelper.FindTargetVolumn(context.VolumnWithBackup.Values.ToArray(), driveInfo.DriveLetter);
                            return (RestoreSelectResult.ContinueWithVolumn, volumnWithBackup);
                        }

                        continue;
                    }

                    // Any other selection result ends startup.
                    return (RestoreSelectResult.Exit, null);
                }
            }
        }

        return (RestoreSelectResult.Continue, null);
    }

    /// <summary>
    /// Runs the backup-access authentication against one volume and maps its result: Success gives
    /// Continue, InputCanceled gives Retry (the caller shows its choice again), and anything else
    /// gives Exit. When isOverrideUserSid is true, the GUID stored by AppInfoStore is sent as well,
    /// and a failure reading it sends an empty string instead.
    /// </summary>
    private async Task<FlowCheckResult> AuthFlow(AS000001Response resp, string targetVolumn, bool isOverrideUserSid = true)
    {
        var context = D000VolumeHelper.BuildAvailableVolumnContext(resp.AvailableTargetVolumn);

        var guid = string.Empty;
        if (isOverrideUserSid)
        {
            try
            {
                guid = AppInfoStore.GetGuid() ?? string.Empty;
            }
            catch (Exception)
            {
                guid = string.Empty;
            }
        }

        // The saved target in resp wins whenever resp.TargetVolumn is non-empty. The targetVolumn
        // argument is used only when the service reports no saved target.
        var authResult = await AuthenticateBackupAccessAsync(
            XamlRoot,
            this.channel,
            D000VolumeHelper.FindTargetVolumn(context.VolumnMap.Values.ToArray(), string.IsNullOrEmpty(resp.TargetVolumn) ? targetVolumn : resp.TargetVolumn),
            this.GetCurrentUserSID(),
            isOverrideUserSid,
            guid,
            "アプリ終了");

        if (authResult == BackupAuthResult.Success)
        {
            return FlowCheckResult.Continue;
        }

        if (authResult == BackupAuthResult.InputCanceled)
        {
            return FlowCheckResult.Retry;
        }

        return FlowCheckResult.Exit;
    }

    /// <summary>
    /// Any reply to AS000000 within 30 seconds counts as online, and its content is ignored. Any
    /// exception, including an expired deadline, yields false.
    /// </summary>
    private bool IsServiceOnline()
    {
        var result = false;

        try
        {
            var client = this.channel.CreateClient<App2Service.App2ServiceClient>();

            var req = new AS000000Request();
            var resp = client.AS000000(req, deadline: DateTime.UtcNow.AddSeconds(30));

            result = true;
        }
        catch (Exception)
        {
            return result;
        }

        return result;
    }

    /// <summary>
    /// Three-way result shared by the checks; Retry tells the caller to repeat its own loop.
    /// </summary>
    private enum FlowCheckResult
    {
        Continue,
        Retry,
        Exit
    }

    /// <summary>
    /// Derived by GetPCType from the registry and used by OnLoaded to pick both the policy page and
    /// the setup page.
    /// </summary>
    private enum PCType
    {
        NotSupport,
        Consumer,
        Commercial
    }

    /// <summary>
    /// Matches the service by name, ignoring case. GetServices lists installed services whatever
    /// their state, so a stopped service still counts as existing.
    /// </summary>
    private bool IsServiceExist()
    {
        return ServiceController.GetServices()
            .Any(s => s.ServiceName.Equals("SBService", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Runs the bundled setup.exe elevated ("runas" together with UseShellExecute) with /passive,
    /// and blocks until it ends. Exit codes 0 and 3010 count as success. The same method serves
    /// both first installs and upgrades.
    /// </summary>
    private bool InstallService()
    {
        var result = false;

        try
        {
            string filePath;
            try
            {
                // Packaged
                var installedLocation = Windows.ApplicationModel.Package.Current.InstalledLocation.Path;
                filePath = Path.Combine(installedLocation, "Assets", "setup.exe");
            }
            catch (InvalidOperationException)
            {
                // Unpackaged 
                filePath = Path.Combine(AppContext.BaseDirectory, "Assets", "setup.exe");
            }

            var args = "/passive";
            var process = Process.Start(new ProcessStartInfo
            {
                FileName = filePath,
                Arguments = args,
                UseShellExecute = true,
                Verb = "runas"
            });

            process.WaitForExit();
            if (process.ExitCode == 0 || process.ExitCode == 3010)
            {
                result = true;
            }
        }
        catch (Win32Exception)
        {
            return false;
        }
        catch (Exception)
        {
            return false;
        }

        return result;
    }

    public bool CheckAndUpgradeService()
    {
        //get msi version
        string baseDirectory;
        try
        {
            baseDirectory = Windows.ApplicationModel.Package.Current.InstalledLocation.Path;
        }
        catch (InvalidOperationException)
        {
            baseDirectory = AppContext.BaseDirectory;
        }

        var msi_path = Path.Combine(baseDirectory, "Assets", "DranovioCyratra.msi");
        var msi_version = this.GetMsiFileVersion(msi_path);
        if (msi_version == null)
        {
            return false;
        }

        //get service version
        System.Version service_version;
        try
        {
            // A missing file, or a FileVersion that is null or not a version string, throws here
            // and leads to false.
            service_version = new System.Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(DriveHelper.GetSystemDrivePath() + @"Program Files\CALTETIX\DRANOVIOCyraTra\SBService.exe").FileVersion);
        }
        catch (Exception)
        {
            return false;
        }
        if (service_version == null)
        {
            return false;
        }

        //compare
        if (msi_version > service_version)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// P/Invoke declarations for the Windows Installer API; CharSet.Unicode makes the strings
    /// marshal as UTF-16.
    /// </summary>
    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    private static extern int MsiEnumRelatedProducts(
    string lpUpgradeCode, int dwReserved, int iProductIndex, StringBuilder lpProductBuf);
    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    private static extern int MsiGetProductInfo(string szProduct, string szProperty, StringBuilder lpValueBuf, ref int pcchValueBuf);

    /// <summary>
    /// Looks up the first product registered under the given upgrade code and reads its
    /// VersionString. Returns null when the enumeration or the query fails, or when the text does
    /// not parse.
    /// </summary>
    public Version GetInstalledMsiVersion(string upgradeCode)
    {
        StringBuilder sidProduct = new StringBuilder(39); // "{GUID}" 형식
        if (MsiEnumRelatedProducts(upgradeCode, 0, 0, sidProduct) == 0) // 0: 성공
        {
            int bufferSize = 256;
            StringBuilder versionBuffer = new StringBuilder(bufferSize);
            // bufferSize is passed by ref as the buffer length in characters. A version longer
            // than the buffer makes the call return non-zero, and null is then returned.
            if (MsiGetProductInfo(sidProduct.ToString(), "VersionString", versionBuffer, ref bufferSize) == 0)
            {
                if (Version.TryParse(versionBuffer.ToString(), out Version installedVersion))
                {
                    return installedVersion;
                }
            }
        }
        return null; // 설치 안됨
    }
    /// <summary>
    /// Reads ProductVersion from the MSI's Property table through the WindowsInstaller.Installer
    /// COM object, late-bound via dynamic. Returns null if the file is absent, the COM class is not
    /// registered, the property is missing or does not parse, or any call throws.
    /// </summary>
    public Version GetMsiFileVersion(string msiFilePath)
    {
        if (!File.Exists(msiFilePath)) return null;

        try
        {
            Type? installerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
            if (installerType == null) return null;

            dynamic? installer = Activator.CreateInstance(installerType);
            dynamic db = installer!.OpenDatabase(msiFilePath, 0); // 0: Read-only

            dynamic view = db.OpenView("SELECT `Value` FROM `Property` WHERE `Property` = 'ProductVersion'");
            view.Execute(null);

            dynamic record = view.Fetch();
            // The cast to object turns the null test into a plain reference comparison rather than
            // a dynamic one; StringData(1) reads the first column of the fetched record.
            if ((object)record != null && record.StringData(1) is string versionString)
            {
                if (Version.TryParse(versionString, out Version version))
                {
                    return version;
                }
            }
        }
        catch
        {
            // MSI 파일이 손상되었거나 API 호출 실패 시 예외 처리
        }

        return null;
    }
    /// <summary>
    /// A missing key or a missing TYPE value gives NotSupport. An integer 1 gives Commercial, and
    /// any other integer gives Consumer, e.g. 0 or 2.
    /// </summary>
    private PCType GetPCType()
    {
        using RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\BU");

        if (baseKey == null)
        {
            return PCType.NotSupport;
        }

        //値を取る：HKEY_LOCAL_MACHINE\\SOFTWARE\\CALTETIX\\BU\\TYPE
        object? value = baseKey.GetValue("TYPE");

        // 値はあり得ない場合
        if (value == null)
        {
            return PCType.NotSupport;
        }

        return ((int)value == 1) switch
        {
            true => PCType.Commercial,
            _ => PCType.Consumer,
        };
    }

    /// <summary>
    /// SID string of the account running the app; it is sent with AS000001 and with authentication.
    /// </summary>
    private string GetCurrentUserSID()
    {
        using var iden = WindowsIdentity.GetCurrent();
        return iden.User.Value;
    }

    /// <summary>
    /// When app info or either accepted version is missing, the result stays true whatever the
    /// version check returns, and a network failure there propagates to the catch in OnLoaded. When
    /// both versions are recorded, the result is that of IsDocVersionUpdated, and an
    /// HttpRequestException there yields false, so startup continues without a connection.
    /// </summary>
    private async Task<bool> IsNeedConfirmPolicy(AppInfo appInfo)
    {
        bool isNeedConfirmPolicyOrEula = true;

        if (appInfo?.AcceptedEulaVersion == null || appInfo?.AcceptedPrivacyVersion == null)
        {
            isNeedConfirmPolicyOrEula |= await this.IsDocVersionUpdated();
        }
        else
        {
            try
            {
                isNeedConfirmPolicyOrEula &= await this.IsDocVersionUpdated();
            }
            catch (HttpRequestException)
            {
                isNeedConfirmPolicyOrEula = false;
            }
        }

        return isNeedConfirmPolicyOrEula;
    }

    private async Task<bool> IsDocVersionUpdated()
    {
        // Both fetches start before the first await, so they run concurrently.
        var eulaTask = DocVersionHelper.GetDocVersionAsync("https://docs.example/guide/eula.html");
        var privacyTask = DocVersionHelper.GetDocVersionAsync("https://docs.example/guide/privacypolicy.html");

        var currentEulaVer = await eulaTask;
        var publishBookCurrentTask = await privacyTask;

        var (eulaVersion, priVersion) = AppInfoStore.GetAcceptedDocVersions();
        // A stored version that is null never counts as changed; only a stored version that
        // differs from the fetched text does.
        bool isNeedConfirmPolicy = eulaVersion != null && currentEulaVer.ToString() != eulaVersion;
        bool isNeedConfirmEula = priVersion != null && publishBookCurrentTask.ToString() != priVersion;

        return isNeedConfirmPolicy || isNeedConfirmEula;
    }

    /// <summary>
    /// Sends the current user's SID, the proxy and the accepted document versions (empty strings
    /// when none are stored), together with the caller type. ServiceCallUiHelper.Execute wraps the
    /// call and is given XamlRoot, and callers treat a null Response as failure.
    /// </summary>
    private AS000001Response GetAS000001Response(AS000001Request.Types.CallerType callerType = AS000001Request.Types.CallerType.Unknown)
    {
        var (eulaVersion, priVersion) = AppInfoStore.GetAcceptedDocVersions();

        var resp = ServiceCallUiHelper.Execute(this.channel, client =>
        {
            var req = new AS000001Request
            {
                UserSid = this.GetCurrentUserSID(),
                HttpProxy = ProxyHelper.GetToGa4Proxy(),
                EulaVersion = eulaVersion ?? string.Empty,
                PrivacyVersion = priVersion ?? string.Empty,
                CallerType = callerType
            };

            return client.AS000001(req);
        }, this.XamlRoot);

        return resp.Response;
    }

    /// <summary>
    /// Sends one AS000006 request per distinct, non-blank volume name, compared without regard to
    /// case, each with a fresh client and its own 10-second deadline. Example: "X:", "x:" and " "
    /// give a single request.
    /// </summary>
    private async Task RemoveGrantedNtfsAccessRightsAsync(IEnumerable<string> targetVolumns)
    {
        foreach (var target in targetVolumns.Where(x => !string.IsNullOrWhiteSpace(x)).Distinct(StringComparer.OrdinalIgnoreCase))
        {
            try
            {
                var client = this.channel.CreateClient<App2Service.App2ServiceClient>();

                _ = await client.AS000006Async(new AS000006Request
                {
                    TargetVolumn = target
                }, deadline: DateTime.UtcNow.AddSeconds(10));
            }
            catch (Exception)
            {
                // 次のドライブは継続する。
            }
        }
    }

    /// <summary>
    /// Returns the first row of t_app_info as an AppInfo, or null when the table is empty; the
    /// connection, command and reader are disposed on return.
    /// </summary>
    private static AppInfo GetAppInfo()
    {
        AppInfo appInfo = null;

        using var connection = new AppDatabase(ConstValue.AppDbDirectory).CreateConnection();
        {
            using var command = connection.CreateCommand();

            command.CommandText += "select * from t_app_info";

            using var reader = command.ExecuteReader();
            if (reader.Read())
            {
                appInfo = new AppInfo(reader);
            }

            return appInfo;
        }
    }

    /// <summary>
    /// Asks the service for the backup directories through AS041002 and leaves the window size
    /// unchanged if that call fails. Normal mode (no directory of type Not) gets 876×704, otherwise
    /// the wider 1275×704.
    /// </summary>
    private void ChangeMainWindowSize()
    {
        var result = ServiceCallUiHelper.Execute(
            this.channel,
            client => client.AS041002(new AS041002Request()),
            this.XamlRoot);
        if (!result.IsSuccess || result.Response == null)
        {
            return;
        }

        var response = result.Response;

        var is_normalmode = true;
        foreach (var directory in response.Directories)
        {
            if (directory.BackupType == AS041002Response.Types.Directory.Types.BackupType.Not)
            {
                is_normalmode = false;
                break;
            }
        }

        if (is_normalmode)
        {
            App.SetMainWindowSize(876, 704);
        }
        else
        {
            App.SetMainWindowSize(1275, 704);
        }
    }

    private bool IsAppInitialized(AS000001Response response)
    {
        // A null response counts as not initialized.
        return response?.InitFlag == AS000001Response.Types.InitFlag.Inited;
    }

    /// <summary>
    /// Gate in front of the history screen. It re-queries the service with caller type Home: a
    /// failed query denies entry, and a missing saved target allows it without authentication.
    /// Otherwise AuthFlow must return Continue, so a canceled input (Retry) also denies entry.
    /// </summary>
    private async Task<bool> AuthenticateBeforeNavigateHistoryPage()
    {
        var response = this.GetAS000001Response(AS000001Request.Types.CallerType.Home);
        if (response == null || response.Result != AS000001Response.Types.Result.Ok)
        {
            return false;
        }

        var context = D000VolumeHelper.BuildAvailableVolumnContext(response.AvailableTargetVolumn);

        var targetVolumn = D000VolumeHelper.FindTargetVolumn(context.VolumnMap.Values.ToArray(), response.TargetVolumn);
        if (targetVolumn == null)
        {
            return true;
        }

        var authenticateResult = await this.AuthFlow(response, targetVolumn.VolumnName);
        return authenticateResult == FlowCheckResult.Continue;
    }
}
