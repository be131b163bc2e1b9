/*
 * Builds and shows the startup check dialogs. Each method fills a DialogSpec with a title and,
 * where needed, a body, description, detail lines or content builder. It chains button labels onto
 * a DialogRequestBuilder typed by the dialog kind and awaits a new DialogHost that shows the
 * request on the given XamlRoot. Confirm and three-choice dialogs return the pressed button so the
 * caller can branch, and the ErrorDialogResult method returns a retry-or-exit choice. The
 * remaining dialogs are awaited only so that the caller waits until they close. The methods keep
 * no fields, so they can be called in any order.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using CyraTra.App.Controls;
using CyraTra.App.Helpers;
using CyraTra.App.Styles;
using CyraTra.AppUI.D026;
using CyraTra.AppUI.Services;

namespace CyraTra.App.Pages.D000.Helpers;

using static D000Constants;
using static D000Constants.MediaConnect;
using static D000Constants.RestoreTargetFlowDialogKey;

/// <summary>
/// 起動画面ダイアログの表示を扱う補助クラス。
/// </summary>
public static partial class D000DialogHelper
{
    /// <summary>
    /// Shown when no backup disk is registered. Returns the button pressed, either the primary OK
    /// or the cancel button labelled as exit, and leaves the caller to decide what each one means.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowNotInitialAndNoBackupDriveDialog(XamlRoot xamlRoot)
    {
        // Four detail lines shown in order; the last one puts the manual file name constant
        // between two literal halves of the sentence.
        var items = new[]
        {
            new DetailItem("アプリの復元保存先はバックアップ用ディスクに自動的に指定されます。"),
            new DetailItem("リストア時に自動で指定された場所からディスク内のデータ復元を行います。"),
            new DetailItem("【注意】データの復元の場合、指定された保存先の別のデータがすべて上書きされます。"),
            new DetailItem("登録手順の詳細は、アプリのヘルプにある" + CommonConstants.ManualFileName + "を参照してください"),
        };

        // Each builder call returns the builder, so the button labels chain onto the same request
        // before it is shown.
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = "バックアップ用ディスクが登録されていません。",
                    Details = items,
                })
            .WithPrimaryButtonText("OK")
            .WithCancelButtonText("終了");

        // Each call creates its own DialogHost and awaits it until the dialog closes, then returns
        // the typed result unchanged.
        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Title-only confirmation that names the one recognised restore disk, for example "E:", with
    /// OK and exit buttons.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowRestoreSingleBackupConfirmDialog(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = $"データ復元用のバックアップ用ディスク{driveLetter}を認識しました。",
                })
            .WithPrimaryButtonText("OK")
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Only a primary label is set here, so acknowledging is the one labelled choice.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowGetAnotherSSDAndStartBackupDialog(XamlRoot xamlRoot)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = "データ復元できるバックアップ用ディスクが見つからないため、再起動をお願いします！",
                })
            .WithPrimaryButtonText("OK");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Three-way choice when the disk holds earlier records: secondary restores from this disk,
    /// primary installs without them, and cancel asks to reconnect the drive.
    /// </summary>
    public static async Task<ThreeChoiceDialog.Result> ShowRestoreOrSetupDialog_3buttons(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ThreeChoiceDialog>(
                new DialogSpec
                {
                    Title = $"ディスク{driveLetter}にアプリ戻しに必要な「足跡」が見つかりました！",
                    Description = "DRANOVIO CyraTraをご利用になった時に本ディスクへ記録したバックアップの履歴と「足跡」を参照して、エンジニア設定やアプリ戻しが合理化できます。アプリ戻しの場合は、メール等の別経路で復元用のパスワードを事前に入手してから実施してください。",
                })
            .WithSecondaryButtonText("このディスクでアプリ戻しを行う")
            .WithPrimaryButtonText("「足跡」を使用せずにアプリをインストール")
            .WithCancelButtonText("ドライブを再接続する");

        var result = await new DialogHost().ShowAsync<ThreeChoiceDialog.Result>(xamlRoot, requestInfo);
        return result;
    }

    /// <summary>
    /// Failed connection check on a drive. It is the only error dialog method that returns a
    /// result, with a try-again label for retry and cancel to exit.
    /// </summary>
    public static async Task<ErrorDialogResult> ShowRestoreBrokenErrorDialog(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ErrorDialog>(
                new DialogSpec
                {
                    Title = $"{driveLetter}の接続を確認できませんでした",
                })
            .WithTryAgainButtonText("再確認する")
            .WithCancelButtonText("終了する");

        var result = await new DialogHost().ShowAsync<ErrorDialogResult>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Reports that another Windows user is using the app. The ResultCode is awaited and then
    /// dropped, so this returns only after the dialog closes.
    /// </summary>
    public static async Task ShowMultipleUserErrorDialog(XamlRoot xamlRoot)
    {
        var requestInfo = new DialogRequestBuilder<ErrorDialog>(
                new DialogSpec
                {
                    Title = "エラー",
                    Details = new[]
                    {
                        new DetailItem("このアプリで別のWindowsのユーザーが利用中です。"),
                    }
                })
            .WithOkButtonText("OK");

        await new DialogHost().ShowAsync<ErrorDialog.ResultCode>(xamlRoot, requestInfo);
    }

    /// <summary>
    /// Asks to install the missing system service; primary is labelled install and cancel is
    /// labelled exit.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowShouldInstallServiceDialog(XamlRoot xamlRoot)
    {
        var items = new[]
        {
            new DetailItem("アプリの安心と機能の向上のために「SBService」をインストールしてください。"),
        };

        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = "システムサービスのSBServiceがインストールされていません。",
                    Details = items
                })
            .WithPrimaryButtonText("インストール")
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Asks to update an outdated service. It uses the OK label instead of a primary label, with
    /// cancel to exit.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowShouldUpgradeServiceDialog(XamlRoot xamlRoot)
    {
        var items = new[]
        {
            new DetailItem("先に「SBService.exe」を直ちに更新してください。"),
        };

        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = "検出した「SBService」は最新状態ではありません",
                    Details = items
                })
            .WithOkButtonText("OK")
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Failed service install, with numbered steps, a link to the download page, and a final step
    /// to check the installer's file version.
    /// </summary>
    public static async Task ShowErrorNeedUpdateServiceDialog(XamlRoot xamlRoot)
    {
        var requestInfo = new DialogRequestBuilder<ErrorDialog>(
                new DialogSpec
                {
                    Title = "CyraTra の初期化に失敗しました。",
                    Body = "システムサービスのインストールに失敗しました。",
                    Details = new[]
                    {
                        new DetailItem("「SBService」をインストールしてください。"),
                        new DetailItem("CyraTra を再起動してください。"),
                        new DetailItem("サービスのダウンロード先："),
                        new DetailItem("下記ページにアップグレードする：", new UIElementCollection(null)
                        {
                            new Hyperlink
                            {
                                // The link's visible text and its NavigateUri come from the same
                                // constant, so the address shown and the one opened stay the same.
                                Inlines =
                                {
                                    new Run { Text = CALTETIXOfficialURL },
                                },
                                NavigateUri = new Uri(CALTETIXOfficialURL)
                            }.ToMaterializableElement()
                        }),
                        new DetailItem("画面右上の検索窓に「SB_v2.msi」を入力して、「　SB_v2.msi　」のメニューをクリックしてください。"),
                        new DetailItem("アプリのダウンロード先フォルダを開き、msiファイルを右クリック→プロパティを選択して、ファイルのバージョンが1.0.0.25より新しいことを確認してください。"),
                    }
                })
            .WithOkButtonText("OK");

        await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);
    }

    /// <summary>
    /// Same layout as the update error but without the version-check step: download and run the
    /// installer, then restart.
    /// </summary>
    public static async Task ShowErrorNoInstalledService(XamlRoot xamlRoot)
    {
        var requestInfo = new DialogRequestBuilder<ErrorDialog>(
                new DialogSpec
                {
                    Title = "CyraTra の初期化に失敗しました。",
                    Body = "システムサービスのインストールに失敗しました。",
                    Details = new[]
                    {
                        new DetailItem("エラーの詳細の「サービスのダウンロード先」ページにアクセッして、msiファイルをダウンロードし、追加されたインストールファイルを起動してください。"),
                        new DetailItem("CyraTra を再起動してください。"),
                        new DetailItem("サービスのダウンロード先："),
                        new DetailItem("下記ページにアップグレードする：", new UIElementCollection(null)
                        {
                            new Hyperlink
                            {
                                Inlines =
                                {
                                    new Run { Text = CALTETIXOfficialURL },
                                },
                                NavigateUri = new Uri(CALTETIXOfficialURL)
                            }.ToMaterializableElement()
                        }),
                        new DetailItem("画面右上の検索窓に「SB_v2.msi」を入力して、「　SB_v2.msi　」のメニューをクリックしてください。"),
                    }
                })
            .WithOkButtonText("OK");

        await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);
    }

    /// <summary>
    /// Asks the user to connect a backup disk before restoring and returns the pressed button.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowRestoreMediaRequiredDialog(XamlRoot xamlRoot)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = "リストアするには、バックアップディスクが接続されている必要があります。",
                    Body = "バックアップディスクを接続してください。",
                })
            .WithOkButtonText(string.Empty)
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);
        return result;
    }

    /// <summary>
    /// Information dialog for a service fault, with a contact button and an OK button labelled as
    /// exit. The DialogResult is discarded.
    /// </summary>
    public static async Task ShowServiceOfflineDialog(XamlRoot xamlRoot)
    {
        var requestInfo = new DialogRequestBuilder<InformationDialog>(
                new DialogSpec
                {
                    Title = "サービスの異常が発生したため、CyraTra が起動できません。",
                    Body = "サービスを回復させるため、または、ハードウェアの異常判定をクリアするため、弊社にご連絡ください。",
                })
            .WithContactButtonText("お手続き")
            .WithOkButtonText("終了");

        _ = await new DialogHost().ShowAsync<DialogResult>(xamlRoot, requestInfo);
    }

    /// <summary>
    /// Setup case in which the only usable disk is still locked; OK is labelled to continue once
    /// the disk is unlocked.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowTheOnlyUseableInInitializeIsLockedDialog(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = $"ディスク{driveLetter}のロックが解除されていません。ロックを解除すると、バックアップを開始できます。",
                })
            .WithOkButtonText("ロック解除後に次へ進む")
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Unlock steps for restore. The drive letter is concatenated into a verbatim string, so the
    /// embedded newlines become the line breaks shown in the dialog.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowRestoreLockedRetryDialog(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = "バックアップ用ディスクのロックが解除されていません。",
                    Description = @"（１）ディスク" + driveLetter + @"をロック状態にすると、復元できます。
（２）Windows＋Lキーを押してください、ロックが起動します。
（３）DRANOVIO CyraTra のスロットから、使用しているバックアップ用ディスクを抜き差しを実行してください。
※ 認識が上手く行かない場合があれば、別のUSBポートを使ってください。
（４）ロックを解除してください。ロック解除したら、アプリの「終了」をクリックしてください。"
                })
            .WithOkButtonText(null)
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Primary and Secondary carry distinct labels. The caller treats Primary as retry and Secondary
    /// as skipping this disk; Cancel, labelled "reconnect", makes it exit.
    /// </summary>
    public static async Task<ThreeChoiceDialog.Result> ShowRestoreLockedThreeChoiceDialog(XamlRoot xamlRoot, string driveLetter)
    {
        var items = new[]
        {
            new DetailItem("接続されているドライブは他にもあります。"),
            new DetailItem("「バックアップ先ディスクを再接続」を選択し、「バックアップ先ディスク」の選択画面で、" + driveLetter + "を選択すると、別のドライブが表示されるので、確認してください。"),
        };

        // The description repeats the unlock steps and adds a fifth step about other connected
        // drives, inserting the drive letter twice through concatenation.
        var requestInfo = new DialogRequestBuilder<ThreeChoiceDialog>(
                new DialogSpec
                {
                    Title = "バックアップ用ディスクのロックが解除されていません。",
                    Description = @"（１）ディスク" + driveLetter + @"をロック状態にすると、復元できます。
（２）Windows＋Lキーを押してください、ロックが起動します。
（３）DRANOVIO CyraTra のスロットから、使用しているバックアップ用ディスクを抜き差しを実行してください。
※ 認識が上手く行かない場合があれば、別のUSBポートを使ってください。
（４）ロックを解除してください。ロック解除したら、アプリの「バックアップ先ディスクを再接続」をクリックしてください。
（５）接続されているドライブは他にもあります。
よければ、アプリの「別のバックアップ用ディスクで戻す」をクリックしてください。
「バックアップ先ディスク」の選択画面で、" + driveLetter + @"を選択すると、別のドライブが表示されるので、確認してください。",
                })
            .WithSecondaryButtonText("別のバックアップ用ディスクで戻す")
            .WithPrimaryButtonText("再確認する")
            .WithCancelButtonText("バックアップ先ディスクを再接続");

        var result = await new DialogHost().ShowAsync<ThreeChoiceDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Information dialog for a drive the user has no rights to. The detail line puts the letter in
    /// square brackets, so "E:" shows as [E:].
    /// </summary>
    public static async Task ShowRestorePermissionErrorDialog(XamlRoot xamlRoot, string driveLetter)
    {
        var items = new[]
        {
            new DetailItem("[" + driveLetter + @"]を利用する権利を取得されていないため、データ復元できません。"),
        };

        var requestInfo = new DialogRequestBuilder<InformationDialog>(
                new DialogSpec
                {
                    Title = $"{driveLetter}を利用する権利を取得されていない",
                    Details = items,
                })
            .WithContactButtonText("お手続き")
            .WithOkButtonText("OK");

        _ = await new DialogHost().ShowAsync<DialogResult>(xamlRoot, requestInfo);
    }

    /// <summary>
    /// Information dialog when the file system of the chosen save drive cannot be read, with
    /// contact and OK buttons.
    /// </summary>
    public static async Task ShowRestoreBrokenDriveDialog(XamlRoot xamlRoot, string driveLetter)
    {
        var items = new[]
        {
            new DetailItem("「File System Broken」により、保存先に指定した" + driveLetter + @"が参照できないため、データ復元できません。"),
        };

        var requestInfo = new DialogRequestBuilder<InformationDialog>(
                new DialogSpec
                {
                    Title = "保存先のドライブが参照できない",
                    Details = items,
                })
            .WithContactButtonText("お手続き")
            .WithOkButtonText("OK");

        _ = await new DialogHost().ShowAsync<DialogResult>(xamlRoot, requestInfo);
    }

    /// <summary>
    /// Fallback for unexpected errors. A null details argument becomes an empty array, so this spec
    /// never carries null detail lines.
    /// </summary>
    public static async Task ShowErrorUnknow(XamlRoot xamlRoot, IEnumerable<DetailItem> details = null)
    {
        var requestInfo = new DialogRequestBuilder<ErrorDialog>(
                new DialogSpec
                {
                    Title = "CyraTra で、想定しない不具合が発生しました。",
                    Details = details ?? Array.Empty<DetailItem>(),
                })
            .WithContactButtonText("お手続き")
            .WithOkButtonText("OK");

        _ = await new DialogHost().ShowAsync<ErrorDialog.ResultCode>(xamlRoot, requestInfo);
    }

    /// <summary>コンテナあり: SSD-C/2.0TB以上のデータドライブにReadOnlyのLAVIE CyraTraドライブがない場合の警告ダイアログを表示する。</summary>
    public static async Task<ConfirmDialog.Result> ShowBackupTargetDriveNotFoundDialog(XamlRoot xamlRoot)
    {
        // This and the following four backup disk dialogs share one shape: title only, OK and exit
        // buttons, and they return the pressed button.
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = "バックアップ用ディスクを認識できません。",
                })
            .WithOkButtonText("OK")
            .WithCancelButtonText("終了");

        return await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);
    }

    /// <summary>コンテナあり: ドライブがロック状態の場合の警告ダイアログを表示する。</summary>
    public static async Task<ConfirmDialog.Result> ShowBackupVolumnIsLocked(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = $"バックアップ用ディスクのロックが解除されていません。",
                })
            .WithOkButtonText("OK")
            .WithCancelButtonText("終了");

        return await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);
    }

    /// <summary>コンテナあり: ディスク2が認証情報のコンテナファイルに対応していない場合の警告ダイアログを表示する。</summary>
    public static async Task<ConfirmDialog.Result> ShowBackupVolumnIsReadonly(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = $"バックアップ用ディスクが別のPCで利用されています。",
                })
            .WithOkButtonText("OK")
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>コンテナあり: バックアップ用ディスク（2.0TB以上のデータドライブ）が壊れている場合の警告ダイアログを表示する。</summary>
    public static async Task<ConfirmDialog.Result> ShowBackupVolumnIsBroken(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = $"バックアップ用ディスクの保存先のドライブが参照できませんでした。",
                })
            .WithOkButtonText("OK")
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>コンテナあり: バックアップ用ディスクの保存先のドライブへのアクセス権がない場合の警告ダイアログを表示する。</summary>
    public static async Task<ConfirmDialog.Result> ShowBackupVolumnPermissionError(XamlRoot xamlRoot, string driveLetter)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    Title = $"バックアップ用ディスクを利用する権利を取得されていない",
                })
            .WithOkButtonText("OK")
            .WithCancelButtonText("終了");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }

    /// <summary>
    /// Uses a ContentBuilder delegate instead of a title, and each call of the delegate builds a
    /// new Run. Only a primary yes button is labelled.
    /// </summary>
    public static async Task<ConfirmDialog.Result> ShowNoInternetConnectionDialog(XamlRoot xamlRoot)
    {
        var requestInfo = new DialogRequestBuilder<ConfirmDialog>(
                new DialogSpec
                {
                    ContentBuilder = () => new Run { Text = "インターネット接続がありません。接続を確認して「はい」にお願いします。" },
                })
            .WithPrimaryButtonText("はい");

        var result = await new DialogHost().ShowAsync<ConfirmDialog.Result>(xamlRoot, requestInfo);

        return result;
    }
}
