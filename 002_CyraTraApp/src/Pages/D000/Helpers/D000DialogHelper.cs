/*
 * Builds and shows the startup page's dialogs. Three private factories create OkDialog,
 * ConfirmDialog and ThreeChoiceDialog instances bound to the caller's XamlRoot, and
 * CreateDriveSelectionDialogConfig fills a DriveSelectionDialogConfig for the drive picker. The
 * internal methods pair a factory with fixed Japanese titles, messages and button labels, await
 * ShowDialogAsync, and return the button result where the caller branches on it. Where a specific
 * drive is meant, its volume name is concatenated into the message.
 */
using CyraTra.App.Controls;
using CyraTra.AppUI.D026;
using System.Threading.Tasks;

namespace CyraTra.App.Pages.D000.Helpers
{
    /// <summary>
    /// Holds no state; every call creates a new dialog instance, so nothing is shared between
    /// dialogs.
    /// </summary>
    internal static class D000DialogHelper
    {
        private static OkDialog CreateOkDialog(
            Microsoft.UI.Xaml.XamlRoot xamlRoot,
            string? title = null,
            string? message = null,
            string? okButtonText = null)
        {
            var dialog = new OkDialog
            {
                XamlRoot = xamlRoot,
            };
            // A text is replaced only when an argument is given; null keeps whatever default the
            // OkDialog sets itself.
            dialog.TitleText = title ?? dialog.TitleText;
            dialog.MessageText = message ?? dialog.MessageText;
            dialog.OkButtonText = okButtonText ?? dialog.OkButtonText;
            return dialog;
        }

        private static ConfirmDialog CreateConfirmDialog(
            Microsoft.UI.Xaml.XamlRoot xamlRoot,
            string? title = null,
            string? message = null,
            string? okButtonText = null,
            string? cancelButtonText = null)
        {
            var dialog = new ConfirmDialog
            {
                XamlRoot = xamlRoot,
            };
            // Same pattern as the OK dialog. When a caller omits the cancel text, the
            // ConfirmDialog's own label stays, e.g. ShowRestoreSingleBackupConfirmDialog passes
            // only an OK label.
            dialog.TitleText = title ?? dialog.TitleText;
            dialog.MessageText = message ?? dialog.MessageText;
            dialog.OkButtonText = okButtonText ?? dialog.OkButtonText;
            dialog.CancelButtonText = cancelButtonText ?? dialog.CancelButtonText;
            return dialog;
        }

        private static ThreeChoiceDialog CreateThreeChoiceDialog(
            Microsoft.UI.Xaml.XamlRoot xamlRoot,
            string? title = null,
            string? message = null,
            string? primaryButtonText = null,
            string? secondaryButtonText = null,
            string? closeButtonText = null)
        {
            var dialog = new ThreeChoiceDialog
            {
                XamlRoot = xamlRoot,
            };
            dialog.TitleText = title ?? dialog.TitleText;
            dialog.MessageText = message ?? dialog.MessageText;
            dialog.PrimaryButtonText = primaryButtonText ?? dialog.PrimaryButtonText;
            dialog.SecondaryButtonText = secondaryButtonText ?? dialog.SecondaryButtonText;
            // closeButtonText is written into CancelButtonText.
            dialog.CancelButtonText = closeButtonText ?? dialog.CancelButtonText;
            return dialog;
        }

        private static DriveSelectionDialogConfig CreateDriveSelectionDialogConfig(
            string title,
            string selectionMessage,
            string okButtonText,
            string cancelButtonText)
        {
            // Unlike the dialog factories, all four texts are required here, and a new config is
            // returned on every call.
            return new DriveSelectionDialogConfig
            {
                Title = title,
                SelectionMessage = selectionMessage,
                OkButtonText = okButtonText,
                CancelButtonText = cancelButtonText,
            };
        }

        /// <summary>
        /// Purely informational; OnLoaded exits after it however it is dismissed.
        /// </summary>
        internal static async Task ShowMultipleUserErrorDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "ユーザー確認",
                message: "他のユーザーがLAVIEスマートバックアップを利用中のため、起動できません。").ShowDialogAsync();
        }

        /// <summary>
        /// Returns the choice; OnLoaded treats Cancel as refusal and otherwise runs InstallService.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowShouldInstallServiceDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            return await CreateConfirmDialog(
                xamlRoot,
                title: "インストール確認",
                message: "LAVIEスマートバックアップのサービス(LAVIEスマートバックアップLibrary)をインストールします。\nよろしいですか？\n\n※ LAVIEスマートバックアップを利用するには、LAVIEスマートバックアップLibraryのインストールが必要です。").ShowDialogAsync();
        }

        /// <summary>
        /// Shown after a refused or failed installation; the message asks the user to start the app
        /// again so the service can be installed.
        /// </summary>
        internal static async Task ShowErrorNoInstalledService(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "サービスのインストールが必要です",
                message: "LAVIEスマートバックアップをご利用いただくためには、サービス(LAVIEスマートバックアップLibrary)のインストールが必要です。サービスをインストールするために、もう一度このアプリを起動してください。").ShowDialogAsync();
        }

        /// <summary>
        /// Upgrade counterpart of the install prompt, with the same handling in OnLoaded.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowShouldUpgradeServiceDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            return await CreateConfirmDialog(
                xamlRoot,
                title: "サービス更新",
                message: "LAVIEスマートバックアップのサービス(LAVIEスマートバックアップLibrary)の更新があります。\n更新してもよろしいですか？\n\n※ LAVIEスマートバックアップを引き続き利用するには、LAVIEスマートバックアップLibraryの更新が必要です。").ShowDialogAsync();
        }

        internal static async Task ShowErrorNeedUpdateServiceDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "サービスの更新が必要です",
                message: "LAVIEスマートバックアップをご利用いただくためには、サービス(LAVIEスマートバックアップLibrary)の更新が必要です。サービスを更新するために、もう一度このアプリを起動してください。").ShowDialogAsync();
        }

        /// <summary>
        /// Message for a failed installation that asks the user to relaunch the app and try the
        /// install again.
        /// </summary>
        internal static async Task ShowErrorFailedInstallingServiceDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "サービスの適用ができませんでした",
                message: "サービス(LAVIEスマートバックアップLibrary)のインストールに失敗しました。もう一度このアプリを起動して、サービスのインストールをやり直してください。").ShowDialogAsync();
        }

        /// <summary>
        /// Tells the user to wait a few minutes and relaunch, and if that does not help, to restart
        /// the PC first.
        /// </summary>
        internal static async Task ShowServiceOfflineDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "サービスが起動していません",
                message: "LAVIEスマートバックアップのサービス(LAVIEスマートバックアップLibrary)が起動していません。\n数分待ってから、もう一度LAVIEスマートバックアップを起動してください。\nそれでも起動しないときは、パソコンを再起動して数分待ってから、もう一度アプリを起動し直してください。").ShowDialogAsync();
        }

        /// <summary>
        /// Shown when no backup file can be found, asking the user to connect the media holding the
        /// backups. The OK label is passed explicitly.
        /// </summary>
        internal static async Task ShowRestoreMediaRequiredDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: "バックアップファイルが見つかりません。\nバックアップファイルを保存している外付けメディアなどを接続してからご利用ください。",
                okButtonText: "OK").ShowDialogAsync();
        }

        /// <summary>
        /// The volume name leads the message, which says a backup exists on that volume but could
        /// not be accessed.
        /// </summary>
        internal static async Task ShowRestorePermissionErrorDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: volumnName + "にバックアップファイルが存在しますが、アクセスできませんでした。",
                okButtonText: "OK").ShowDialogAsync();
        }

        /// <summary>
        /// Says an error was detected on the volume and that it cannot be restored from; the
        /// restore status check then moves on to the next volume.
        /// </summary>
        internal static async Task ShowRestoreBrokenDriveDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: volumnName + "で異常を検出しました。\nこのドライブからは復元できません。",
                okButtonText: "OK").ShowDialogAsync();
        }

        /// <summary>
        /// Two-button variant used for a locked volume when only retry or exit makes sense: OK is
        /// labelled retry, and cancel exits.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowRestoreLockedRetryDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            return await CreateConfirmDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: volumnName + "は暗号ロックされています。\nこのドライブ内のバックアップファイルを復元したい場合は、ロック解除してから「再試行」を押してください。",
                okButtonText: "再試行",
                cancelButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Adds a secondary "find another drive" button; CheckVolumnsStatusForRestore skips the
        /// volume when it is chosen.
        /// </summary>
        internal static async Task<ThreeChoiceDialog.Result> ShowRestoreLockedThreeChoiceDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            return await CreateThreeChoiceDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: volumnName + "は暗号ロックされています。\nこのドライブ内のバックアップファイルを復元したい場合は、ロック解除してから「再試行」を押してください。\n別のドライブを選択する場合は「ドライブを探す」を押してください。",
                primaryButtonText: "再試行",
                secondaryButtonText: "ドライブを探す",
                closeButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Asks to confirm restoring from the one volume found; declining leads RestoreOnlyCheck to
        /// exit.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowRestoreSingleBackupConfirmDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            return await CreateConfirmDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: volumnName + "のバックアップファイルから復元します。\nよろしいですか？",
                okButtonText: "OK").ShowDialogAsync();
        }

        /// <summary>
        /// Closing message after the user declines the single-backup confirmation or cancels drive
        /// selection on the restore-only path.
        /// </summary>
        internal static async Task ShowGetAnotherSSDAndStartBackupDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: "バックアップファイルを保存している別の外付けメディアなどを接続してからご利用ください。",
                okButtonText: "OK").ShowDialogAsync();
        }

        /// <summary>
        /// Used by RestoreOnlyCheck when several backup volumes are found; cancel ends the flow.
        /// </summary>
        internal static DriveSelectionDialogConfig CreateMultipleDriveSelectDialogConfig1()
        {
            return CreateDriveSelectionDialogConfig(
                title: "複数ドライブからの選択",
                selectionMessage: "バックアップファイルが複数見つかりました。\nドライブを選択してください。",
                okButtonText: "OK",
                cancelButtonText: "キャンセル");
        }

        /// <summary>
        /// Used by SelectRestoreTargetAsync: OK is labelled restore and cancel is labelled as going
        /// to setup, which that method turns into Continue or an overwrite confirmation.
        /// </summary>
        internal static DriveSelectionDialogConfig CreateMultipleDriveSelectDialogConfig2()
        {
            return CreateDriveSelectionDialogConfig(
                title: "複数ドライブからの選択",
                selectionMessage: "複数のドライブにバックアップファイルが存在します。\n復元を実行する場合は、復元対象を選択して「復元する」を押してください。\nバックアップの設定に進む場合は、「設定に進む」を押してください。",
                okButtonText: "復元する",
                cancelButtonText: "設定に進む");
        }

        /// <summary>
        /// Used by InitializeCheck to choose where backups are saved; the message notes that the
        /// setting can be changed later.
        /// </summary>
        internal static DriveSelectionDialogConfig CreateMultipleDriveSelectDialogConfig3()
        {
            return CreateDriveSelectionDialogConfig(
                title: "複数ドライブからの選択",
                selectionMessage: "ドライブが複数見つかりました。\nバックアップを保存するドライブを選択してください。\n設定は後から変更できます。",
                okButtonText: "OK",
                cancelButtonText: "キャンセル");
        }

        /// <summary>
        /// Returns the dialog without showing it, so the caller decides when to display it.
        /// hasPasswordInput true gives a password-mismatch message and false a security-question
        /// mismatch; OK is labelled retry.
        /// </summary>
        internal static ConfirmDialog CreateAuthRetryDialog(
            Microsoft.UI.Xaml.XamlRoot xamlRoot,
            bool hasPasswordInput,
            string cancelButtonText)
        {
            return CreateConfirmDialog(
                xamlRoot,
                title: "パスワード確認",
                message: hasPasswordInput ? "パスワードが一致しません。" : "セキュリティー質問が一致しません。",
                okButtonText: "再試行",
                cancelButtonText: cancelButtonText);
        }

        /// <summary>
        /// OK-only version for an uninitialized PC with no backup drive; OnLoaded exits after it.
        /// </summary>
        internal static async Task ShowNoBackupDriveDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: "バックアップを保存できるドライブがありません。\n外付けメディアなどの保存先を接続してからもう一度アプリを起動し直してください。").ShowDialogAsync();
        }

        /// <summary>
        /// Same text plus a hint about history. OK is labelled history, and every caller maps OK to
        /// the history screen.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowNotInitialAndNoBackupDriveDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            return await CreateConfirmDialog(
                  xamlRoot,
                  title: "ドライブ確認",
                  message: "バックアップを保存できるドライブがありません。\n外付けメディアなどの保存先を接続してからもう一度アプリを起動し直してください。\n「履歴」を押してエラー内容を確認できます。",
                  okButtonText: "履歴",
                  cancelButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Used by HomePageCheck when the saved target is missing or holds no backup. It suggests
        /// re-saving the backup settings from home, which may clear an access-rights problem.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowBackupTargetDriveNotFoundDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            return await CreateConfirmDialog(
                  xamlRoot,
                  title: "ドライブ確認",
                  message: "バックアップの保存先に指定していたドライブが見つかりません。\n「履歴」を押してエラー内容を確認できます。\nホーム画面から「バックアップの設定」を選び、そのまま「設定を保存する」を選ぶと、再度バックアップが実行され、アクセス権限の問題を解決できる場合があります。",
                  okButtonText: "履歴",
                  cancelButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Locked saved target: asks the user to unlock it, and OK leads to history.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowBackupVolumnIsLocked(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            return await CreateConfirmDialog(
                  xamlRoot,
                  title: "ドライブ確認",
                  message: volumnName + "は暗号ロックされています。\nLAVIEスマートバックアップで利用したい場合はロック解除してください。\n「履歴」を押してエラー内容を確認できます。",
                  okButtonText: "履歴",
                  cancelButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Read-only saved target: asks the user to remove the write protection, and OK leads to
        /// history.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowBackupVolumnIsReadonly(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            return await CreateConfirmDialog(
                  xamlRoot,
                  title: "ドライブ確認",
                  message: volumnName + "が読み取り専用になっています。\nこのドライブをLAVIEスマートバックアップで利用したい場合はライトプロテクトを外してください。\n「履歴」を押してエラー内容を確認できます。",
                  okButtonText: "履歴",
                  cancelButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Broken saved target: says it cannot be used as a backup destination, and OK leads to
        /// history.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowBackupVolumnIsBroken(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            return await CreateConfirmDialog(
                  xamlRoot,
                  title: "ドライブ確認",
                  message: volumnName + "で異常を検出しました。\nこのドライブはバックアップファイルの保存先に選択できません。\n「履歴」を押してエラー内容を確認できます。",
                  okButtonText: "履歴",
                  cancelButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Permission error on the saved target: a backup exists but could not be accessed; it
        /// gives the same re-save suggestion as the not-found dialog.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowBackupVolumnPermissionError(Microsoft.UI.Xaml.XamlRoot xamlRoot, string volumnName)
        {
            return await D000DialogHelper.CreateConfirmDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: volumnName + "にバックアップファイルが存在しますが、アクセスできませんでした。\n「履歴」を押してエラー内容を確認できます。\nホーム画面から「バックアップの設定」を選び、そのまま「設定を保存する」を選ぶと、再度バックアップが実行され、アクセス権限の問題を解決できる場合があります。",
                okButtonText: "履歴",
                cancelButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Two-button form of the restore-or-setup question, with OK labelled restore and cancel
        /// labelled go to setup.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowRestoreOrSetupDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string DriveNameWithBackup)
        {
            var message = "対象ドライブ (" + DriveNameWithBackup + ") にはバックアップファイルが存在します。\n復元を実行する場合は、「復元する」を押してください。\nバックアップの設定に進む場合は、「設定に進む」を押してください。";

            return await CreateConfirmDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: message,
                okButtonText: "復元する",
                cancelButtonText: "設定に進む").ShowDialogAsync();

        }
        /// <summary>
        /// Primary is restore, Secondary goes to setup, and close exits. SelectRestoreTargetAsync
        /// follows Secondary with ShowOverwriteBackupWarningDialog.
        /// </summary>
        internal static async Task<ThreeChoiceDialog.Result> ShowRestoreOrSetupDialog_3buttons(Microsoft.UI.Xaml.XamlRoot xamlRoot, string DriveNameWithBackup)
        {
            var message = "対象ドライブ (" + DriveNameWithBackup + ") にはバックアップファイルが存在します。\n復元を実行する場合は、「復元する」を押してください。\nバックアップの設定に進む場合は、「設定に進む」を押してください。";

            return await CreateThreeChoiceDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: message,
                primaryButtonText: "復元する",
                secondaryButtonText: "設定に進む",
                closeButtonText: "アプリを終了する").ShowDialogAsync();
        }

        /// <summary>
        /// Warns that existing backups on the drive are deleted once setup finishes and backup
        /// starts. The back button returns SelectRestoreTargetAsync to the previous question.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowOverwriteBackupWarningDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string DriveNameWithBackup)
        {
            var message = "このドライブ (" + DriveNameWithBackup + ") に新しくバックアップをする場合は既存のバックアップファイルは削除されます。\nよろしいですか？\n\n(既存のバックアップは、初期設定を完了してバックアップを開始するときに削除されます。また、既存のバックアップファイルがないドライブがあるなら、設定でそこをバックアップ先に指定することもできます)";

            return await CreateConfirmDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: message,
                okButtonText: "OK",
                cancelButtonText: "戻る").ShowDialogAsync();
        }

        /// <summary>
        /// Shown from the HttpRequestException handler in OnLoaded; it asks for an internet
        /// connection so the license terms can be checked.
        /// </summary>
        internal static async Task ShowNoInternetConnectionDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            await CreateOkDialog(
                xamlRoot,
                title: "インターネットエラー",
                message: "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。").ShowDialogAsync();
        }

        /// <summary>
        /// DriveNameWithBackup is the space-separated list built in SelectRestoreTargetAsync, so
        /// every backup volume appears inside the parentheses.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowBackupOverrideDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string DriveNameWithBackup)
        {
            var message = "このドライブ (" + DriveNameWithBackup + ") のいずれかに新しくバックアップをする場合は既存のバックアップファイルは削除されます。\nよろしいですか？\n\n(既存のバックアップは、初期設定を完了してバックアップを開始するときに削除されます)";

            return await CreateConfirmDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: message,
                okButtonText: "OK",
                cancelButtonText: "戻る").ShowDialogAsync();
        }

        /// <summary>
        /// InitializeCheck shows this while the only non-system volume stays locked; OK makes it
        /// re-query the service, and cancel exits.
        /// </summary>
        internal static async Task<ConfirmDialog.Result> ShowTheOnlyUseableInInitializeIsLockedDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string VolumnName)
        {
            var message = VolumnName + "は暗号ロックされています。\nこのドライブをLAVIEスマートバックアップで利用したい場合は、\nロック解除してから再試行を押してください。";

            return await CreateConfirmDialog(
                xamlRoot,
                title: "ドライブ確認",
                message: message,
                okButtonText: "再試行",
                cancelButtonText: "アプリを終了する").ShowDialogAsync();
        }
    }
}
