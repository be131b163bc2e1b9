/*
 * Gates the app behind opening both the license agreement and the privacy policy before agreeing.
 * Each open command launches its document and sets a flag, and the flag changes re-evaluate
 * AgreeCommand through CanAgree. Agreeing fetches both document versions concurrently, stores them
 * through AppInfoStore, reads a use type from the registry and then navigates to the splash
 * window. Any failure shows a dialog and leaves the page in place so the user can retry.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyraTra.App.Controls;
using CyraTra.App.Util;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Windows.System;

namespace CyraTra.App.Pages.D001
{
    public partial class D001Model : ObservableObject
    {
        /// <summary>
        /// The launch addresses are opened for the user to read, while the VerSource addresses go
        /// to DocVersionHelper to obtain version numbers.
        /// </summary>
        private const string EulaLaunchUrl = "https://www.vendor.example/product/cyratra/guide/eula.html";
        private const string PrivacyLaunchUrl = "https://www.vendor.example/product/cyratra/guide/privacypolicy.html";
        private const string EulaVerSource = "https://www.vendor.example/product/cyratra/guide/eula.html";
        private const string PrivacyVerSource = "https://www.vendor.example/product/cyratra/guide/privacypolicy.html";
        /// <summary>
        /// Set after the launch call returns; the attribute raises CanExecuteChanged on
        /// AgreeCommand so the button enables once both flags are true.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(AgreeCommand))]
        private bool hasOpenedEula = false;
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(AgreeCommand))]
        private bool hasOpenedPrivacyPolicy = false;

        private bool CanAgree() => HasOpenedEula && HasOpenedPrivacyPolicy;

        [RelayCommand]
        private async Task OpenEulaAsync()
        {
            await Launcher.LaunchUriAsync(new Uri(EulaLaunchUrl));
            HasOpenedEula = true;
        }

        [RelayCommand]
        private async Task OpenPrivacyPolicyAsync()
        {
            await Launcher.LaunchUriAsync(new Uri(PrivacyLaunchUrl));
            HasOpenedPrivacyPolicy = true;
        }

        [RelayCommand(CanExecute = nameof(CanAgree))]
        private async Task AgreeAsync()
        {
            try
            {
                // Both version requests start before either is awaited, so they run concurrently
                // rather than one after the other.
                var eulaTask = DocVersionHelper.GetDocVersionAsync(EulaVerSource);
                var privacyTask = DocVersionHelper.GetDocVersionAsync(PrivacyVerSource);

                int eulaVer = await eulaTask;
                int privacyVer = await privacyTask;

                // Reached only after both versions arrive, so a failed fetch stores nothing and
                // navigation is skipped.
                AppInfoStore.SaveAcceptedDocVersions(eulaVer, privacyVer);

                await GetUseTypeFromRegistryAsync();

                App.NavigateToSplashWindow();
            }
            catch (HttpRequestException)
            {
                // Prefers the main window's XamlRoot and falls back to the splash window's when
                // the main window is null.
                var dialog = new OkDialog()
                {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "インターネットエラー",
                    MessageText = "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。"
                };

                await dialog.ShowDialogAsync();
            }
            catch (System.Net.Sockets.SocketException)
            {
                var dialog = new OkDialog()
                {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "インターネットエラー",
                    MessageText = "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。"
                };

                await dialog.ShowDialogAsync();
            }
            catch (WebException)
            {
                var dialog = new OkDialog()
                {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "インターネットエラー",
                    MessageText = "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。"
                };

                await dialog.ShowDialogAsync();
            }
            catch (Exception ex) when (ex.InnerException is TimeoutException)
            {
                var dialog = new OkDialog()
                {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "インターネットエラー",
                    MessageText = "ユーザー利用許諾の内容を確認するには、インターネットに接続してください。"
                };

                await dialog.ShowDialogAsync();
            }
            catch (Exception ex)
            {
                var dialog = new OkDialog()
                {
                    XamlRoot = App.MainWindow?.Content.XamlRoot ?? App.SplashWindow?.Content.XamlRoot,
                    TitleText = "エラー",
                    MessageText = $"処理に失敗しました。\n{ex}"
                };

                await dialog.ShowDialogAsync();
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task; every path, including a missing key, a
        /// missing value or an exception, yields 0 or 1.
        /// </summary>
        private static Task<int> GetUseTypeFromRegistryAsync()
        {
            try
            {
                using var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\BU", false);
                if (key == null)
                {
                    Trace.WriteLine(@"GetUseTypeFromRegistryAsync: key not found HKLM\SOFTWARE\CALTETIX\BU. fallback=0");
                    return Task.FromResult(0);
                }

                var raw = key.GetValue("TYPE");
                if (raw == null)
                {
                    Trace.WriteLine("GetUseTypeFromRegistryAsync: value TYPE not found. fallback=0");
                    return Task.FromResult(0);
                }

                // A registry DWORD arrives as int and a QWORD as long; the long cast is unchecked,
                // so 4294967297 becomes 1. A string "1" parses to 1, while "abc" or any other type
                // maps to 0.
                var parsed = raw switch
                {
                    int i => i,
                    long l => (int)l,
                    string s when int.TryParse(s, out var v) => v,
                    _ => 0
                };

                // Only an exact 1 is kept; any other number, such as 2 or -1, becomes 0.
                var normalized = parsed == 1 ? 1 : 0;
                Trace.WriteLine($"GetUseTypeFromRegistryAsync: raw TYPE={raw} parsed={parsed} normalized={normalized}");
                return Task.FromResult(normalized);
            }
            catch (Exception ex)
            {
                // Failures such as denied access to the key are logged and treated as 0 instead of
                // propagating.
                Trace.WriteLine($"GetUseTypeFromRegistryAsync failed: {ex.GetType().Name} / {ex.Message}. fallback=0");
                return Task.FromResult(0);
            }
        }
    }
}
