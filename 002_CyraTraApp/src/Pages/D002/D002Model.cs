/*
 * Gates agreement to the license and privacy policy: each open command launches its document and
 * sets a flag, and agreeing is enabled only once both flags are set. Agreeing fetches both
 * documents' versions, stores them as accepted, then moves to the splash window. Any failure shows
 * a dialog instead and leaves the page in place.
 */
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyraTra.App.Controls;
using CyraTra.App.Util;
using Microsoft.UI.Xaml;
using Windows.System;

namespace CyraTra.App.Pages.D002 {
    public partial class D002Model : ObservableObject {
        /// <summary>
        /// The generated HasOpenedEula property raises CanExecuteChanged on AgreeCommand whenever
        /// it changes, so bound controls re-query CanAgree.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(AgreeCommand))]
        /// <summary>ユーザー利用許諾契約書を開いたか</summary>
        private bool hasOpenedEula;
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(AgreeCommand))]
        /// <summary>プライバシーポリシーを開いたか</summary>
        private bool hasOpenedPrivacyPolicy;
        private const string EulaLaunchUrl = "https://www.vendor.example/product/cyratra/guide/eula.html";
        private const string PrivacyLaunchUrl = "https://www.vendor.example/product/cyratra/guide/privacypolicy.html"; /// プライバシーポリシー起動先URL

        /// <summary>
        /// ユーザー利用許諾契約書を開くコマンド
        /// </summary>
        [RelayCommand]
        private async Task OpenEulaAsync() {
            // The launch result is not read, so the flag is set whenever this call returns without
            // throwing.
            await Launcher.LaunchUriAsync(new Uri(EulaLaunchUrl));
            HasOpenedEula = true;
        }

        /// <summary>
        /// プライバシーポリシーを開くコマンド
        /// </summary>
        [RelayCommand]
        private async Task OpenPrivacyPolicyAsync() {
            await Launcher.LaunchUriAsync(new Uri(PrivacyLaunchUrl));
            HasOpenedPrivacyPolicy = true;
        }

        /// <summary>
        /// Flags start false and nothing here resets them, so once both documents are opened,
        /// agreeing stays enabled.
        /// </summary>
        private bool CanAgree() {
            return HasOpenedEula && HasOpenedPrivacyPolicy;
        }

        /// <summary>
        /// 同意コマンド
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanAgree))]
        private async Task AgreeAsync() {
            // Both requests start before either is awaited, so they run concurrently; the first
            // failure surfaced by an await goes to the catch clauses.
            try {
                var eulaTask = DocVersionHelper.GetDocVersionAsync(EulaLaunchUrl);  // EULA用バージョン取得
                var privacyTask = DocVersionHelper.GetDocVersionAsync(PrivacyLaunchUrl); // プライバシーポリシー用バージョン取得

                // 並列で実行開始し、完了したタスクを逐次取り出して結果を格納
                int eulaVer = await eulaTask;
                int privacyVer = await privacyTask;

                // Nothing is saved unless both versions were fetched, so a failed attempt can
                // simply be retried.
                AppInfoStore.SaveAcceptedDocVersions(eulaVer, privacyVer);

                App.NavigateToSplashWindow();
            }
            catch(HttpRequestException) {
                // Network failures all show this connection message, attached to the main window's
                // XAML root or, without a main window, the splash window's.
                OkDialog okDialog = new() {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "インターネットエラー",
                    MessageText = "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。"
                };

                await okDialog.ShowDialogAsync();
            }
            catch(SocketException) {
                OkDialog okDialog = new() {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "インターネットエラー",
                    MessageText = "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。"
                };

                await okDialog.ShowDialogAsync();
            }
            catch(System.Net.WebException) {
                OkDialog okDialog = new() {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "インターネットエラー",
                    MessageText = "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。"
                };

                await okDialog.ShowDialogAsync();
            }
            catch(Exception ex) when(ex.InnerException is TimeoutException) {
                // Reached only when the outer type matched none of the clauses above.
                OkDialog okDialog = new() {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "インターネットエラー",
                    MessageText = "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。"
                };

                await okDialog.ShowDialogAsync();
            }
            catch(Exception ex) {
                // Remaining failures, including saving, show the full exception text with its
                // stack trace.
                OkDialog okDialog = new() {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "エラー",
                    MessageText = $"バージョン取得/保存に失敗しました。\n{ex}"
                };

                await okDialog.ShowDialogAsync();
            }
        }
    }
}
