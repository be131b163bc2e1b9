/*
 * Backs the restore-complete screen by asking the background service, over a named RPC channel,
 * for the outcome of a restore on one drive, and exposes the counts, total size and visibility
 * flags for binding. InitializeAsync stores the drive and the dedicated-restore flag from the
 * navigation parameter, then calls LoadAsync. The _onloading flag becomes true only once a
 * response arrives, and it switches the display strings from a placeholder to real numbers. The
 * failed file paths kept from that response can be written to a text file and opened. Commands
 * also return to the D041 page or, after confirmation and a final service call, close the main
 * window.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using CyraTra.App.Controls;
using CyraTra.App.Helpers;
using CyraTra.App.Pages.D041;
using CyraTra.App.Pages.D053;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.Storage;
using Process = System.Diagnostics.Process;

namespace CyraTra.App.Pages.D054
{
    /// <summary>
    /// Model for D054Page (Restore Complete Screen).
    /// </summary>
    public partial class D054Model : ObservableObject
    {
        private D054Page page;
        private RpcChannel channel;
        private bool _isRestoreDedicated;
        /// <summary>
        /// False while a load is running or after a failed load, and true only once a service
        /// response has arrived. It raises no change notice itself, so the displays refresh only
        /// when a related property changes.
        /// </summary>
        private bool _onloading;
        /// <summary>
        /// Failed file paths from the last successful response; each load replaces the list, and a
        /// failed load empties it.
        /// </summary>
        private List<string> _failureFiles = new List<string>();
        private string _receivedDrive = string.Empty;

        [ObservableProperty]
        private bool isGetDataSuccess = true;

        [ObservableProperty]
        private long successFileNum;

        [ObservableProperty]
        private long failureFileNum;

        [ObservableProperty]
        private string fileSizeText = "-";

        [ObservableProperty]
        private bool isGoHomeButtonVisible = true;

        public D054Model(D054Page page)
        {
            this.page = page;
            // Only the result query in LoadAsync uses this channel; Exit calls the helper overload
            // that takes no channel.
            channel = new RpcChannel("sb_pipe_app2service");
        }

        /// <summary>
        /// N0 adds group separators and drops decimals, so 1234 files with size text "5 MB" show
        /// 1,234 followed by the size in full-width brackets.
        /// </summary>
        public string SuccessDisplay => _onloading
            ? $"{SuccessFileNum:N0}個のファイル（{FileSizeText}）"
            : "計算中...";

        public string FailureDisplay => _onloading ? $"{FailureFileNum:N0}個" : "計算中...";

        /// <summary>
        /// Hides the failure details area whenever the count is zero, including after a failed
        /// load.
        /// </summary>
        public Visibility FailureDetailVisibility => FailureFileNum > 0
            ? Visibility.Visible
            : Visibility.Collapsed;

        public Visibility SummaryVisibility => IsGetDataSuccess
            ? Visibility.Visible
            : Visibility.Collapsed;

        partial void OnIsGetDataSuccessChanged(bool value)
        {
            OnPropertyChanged(nameof(SummaryVisibility));
        }

        partial void OnSuccessFileNumChanged(long value)
        {
            OnPropertyChanged(nameof(SuccessDisplay));
            // Calls the failure handler only to refresh FailureDisplay and
            // FailureDetailVisibility; the argument is ignored.
            OnFailureFileNumChanged(0);
        }

        partial void OnFailureFileNumChanged(long value)
        {
            OnPropertyChanged(nameof(FailureDisplay));
            OnPropertyChanged(nameof(FailureDetailVisibility));
        }

        partial void OnFileSizeTextChanged(string value)
        {
            OnPropertyChanged(nameof(SuccessDisplay));
        }

        public async Task InitializeAsync(D053Model.D054NavigationParam param)
        {
            if (param != null)
            {
                _receivedDrive = param.SelectDrive;
                _isRestoreDedicated = param.IsRestoreDedicated;
                // A dedicated restore run hides the return-home button.
                if (_isRestoreDedicated) { IsGoHomeButtonVisible    = false; }
            }

            // With a null parameter both assignments are skipped, so the query goes out with an
            // empty drive name.
            await LoadAsync();
        }

        public async Task LoadAsync()
        {
            _onloading = false;            
            try
            {
                var req = new AS053005Request
                {
                    TargetVolumn = _receivedDrive
                };
                var result = await ServiceCallUiHelper.ExecuteAsync(channel,
                client => client.AS053005Async(new AS053005Request(req)).ResponseAsync,
                page.XamlRoot);

                // A failed call or a missing response falls back to zeroed values and leaves
                // _onloading false, so both displays keep the placeholder text.
                if (!result.IsSuccess || result.Response == null)
                {
                    DummyInitialize();
                    return;
                }

                // Set before the assignments below so that their change handlers already build the
                // real display strings.
                _onloading = true;
                var resRes = result.Response;

                SuccessFileNum = resRes.SuccessFileNum;
                FailureFileNum = resRes.FaileFileNum;
                // Blank or whitespace-only size text from the service is shown as a dash.
                FileSizeText = string.IsNullOrWhiteSpace(resRes.FileSize) ? "-" : resRes.FileSize;
                _failureFiles = resRes.Files.ToList();
                // False hides the summary through SummaryVisibility even though counts were
                // received.
                IsGetDataSuccess = resRes.IsGetDataSuccess;

                if (!resRes.IsGetDataSuccess)
                {
                    await new OkDialog
                    {
                        XamlRoot = page.XamlRoot,
                        TitleText = "エラー発生",
                        MessageText = "復元できなかったファイルの情報取得に失敗しました。もう一度復元をやり直してください。"
                    }.ShowDialogAsync();
                }
            }
            catch
            {
                // Any exception, including one thrown while showing the error dialog, ends in the
                // same zeroed state as a failed call.
                DummyInitialize();
            }
        }

        public async Task<string?> ExportFailureListToDownloadsAsync()
        {
            try
            {
                string localPath;
                try
                {
                    localPath = ApplicationData.Current.LocalFolder.Path;
                }
                catch (System.InvalidOperationException)
                {
                    // Used when reading the app data location throws InvalidOperationException.
                    localPath = System.IO.Path.GetTempPath();
                }
                // The file always goes into a Temp subfolder of the chosen base path.
                var localFolder = Path.Combine(localPath, "Temp");
                // A local timestamp to the second keeps repeated exports from overwriting each
                // other, unless two are made within the same second.
                var filename = $"restore_failures_{DateTime.Now:yyyyMMdd_HHmmss}.txt";
                var fullPath = Path.Combine(localFolder, filename);

                if (!Directory.Exists(localFolder))
                {
                    Directory.CreateDirectory(localFolder);
                 }
                // Writes one path per line; an empty list produces an empty file.
                await File.WriteAllLinesAsync(fullPath, _failureFiles);

                return fullPath;
            }
            catch
            {
                // Any folder or write failure reaches the caller only as null.
                return null;
            }
        }

        [RelayCommand]
        public async Task ExportFailureListAsync()
        {
            var path = await ExportFailureListToDownloadsAsync();
            if (path is not null)
            {
                try
                {
                    var psi = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = path,
                        UseShellExecute = true
                    };
                    // Shell execution opens the text file with the program associated with its
                    // extension.
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    // An open failure is only traced, and the written file stays in place.
                    Trace.WriteLine("Open failure list failed: " + ex.GetType().Name + " / " + ex.Message);
                }
            }
        }

        [RelayCommand]
        private void GoHome()
        {
            App.MainWindow.NavigationFrame.Navigate(typeof(D041Page));
        }

        [RelayCommand]
        private async Task Exit()
        {
            // 復元未実施ファイルがあるかどうか
            var hasUndoneFiles = FailureFileNum > 0;
            // 確認ダイアログメッセージ
            var message = hasUndoneFiles
            ? "復元していないファイルがあります。\nアプリを終了してよろしいですか？\n（「詳細を確認する」から復元していないファイルを確認できます）"
            : "終了します。\nよろしいですか？";
            // 確認ダイアログ呼出
            var result = await new ConfirmDialog
            {
                XamlRoot = page.XamlRoot,
                TitleText = hasUndoneFiles ? "終了確認" : "終了確認",
                MessageText = message,
                OkButtonText = hasUndoneFiles ? "アプリを終了する" : "アプリを終了する",
                CancelButtonText = "キャンセル"
            }.ShowDialogAsync();
            // キャンセル時は終了しない
            if (result != ConfirmDialog.Result.OK)
            {
                return;
            }

            // Sent only after the user confirms with OK; its result is not inspected before
            // closing.
            await ServiceCallUiHelper.ExecuteAsync(
                client => client.AS051002Async(new AS051002Request()).ResponseAsync,
            page.XamlRoot);

            // Pauses 150 ms between the service call and closing the main window.
            await Task.Delay(150);
            App.MainWindow.Close();
        }


        #region Methods
        /// <summary>
        /// Resets every bound value to its empty state and marks data retrieval as failed, which
        /// hides the summary; _onloading is left as LoadAsync set it.
        /// </summary>
        private void DummyInitialize()
        {
            SuccessFileNum = 0;
            FailureFileNum = 0;
            FileSizeText = "-";
            _failureFiles = new List<string>();
            IsGetDataSuccess = false;
        }
        #endregion
    }
}
