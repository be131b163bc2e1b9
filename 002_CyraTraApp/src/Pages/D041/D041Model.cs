/*
 * Builds the data behind a backup status page from one call to a background service, then lets the
 * user switch backup on or off and open other pages. LoadModel makes a blocking request over the
 * named-pipe channel and fills the bound properties: start/stop button visibility, size text per
 * file category, must and optional directory lists, eight donut slices given as fractions of disk
 * size, and the donut center text. SwitchBackup sends a start or stop request and keeps backupFlag
 * in step with the service's answer. executingCommand is what CanExecuteCommand reports to the
 * commands declared with it. The excluded-file list kept by LoadModel is what the exclusion dialog
 * later shows.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Windowing;
using CyraTra.App.Configs;
using CyraTra.App.Controls;
using CyraTra.App.Helpers;
using CyraTra.App.Pages.D031;
using CyraTra.App.Pages.D041;
using CyraTra.App.Pages.D051;
using CyraTra.App.Pages.D061;
using CyraTra.AppUI.D045;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Windows.System;

namespace CyraTra.App.Pages.D041
{
    public partial class D041Model : ObservableObject
    {
        /// <summary>
        /// Created once in the constructor and used by both the LoadModel and SwitchBackup service
        /// calls.
        /// </summary>
        private readonly RpcChannel channel;
        /// <summary>
        /// Supplies the XamlRoot for dialogs and service-call UI, the Frame for navigation, and is
        /// passed into each D041DirectoryItem.
        /// </summary>
        private readonly D041Page page;

        /// <summary>
        /// Set true only while SwitchBackup awaits the service, and cleared on its failure return
        /// and after the result is applied.
        /// </summary>
        private volatile bool executingCommand;
        /// <summary>
        /// True when the service reports backup running; it picks the dialog wording, the request
        /// Operation and which of the start/stop buttons is shown.
        /// </summary>
        private bool backupFlag;
        [ObservableProperty] private ObservableCollection<D041DirectoryItem> mustDirectories = new ObservableCollection<D041DirectoryItem>();
        [ObservableProperty] private ObservableCollection<D041DirectoryItem> optionalDirectories = new ObservableCollection<D041DirectoryItem>();
        [ObservableProperty] private string otherFileSize = string.Empty;
        [ObservableProperty] private string normalFileSize = string.Empty;
        [ObservableProperty] private string backupFileSize = string.Empty;
        [ObservableProperty] private string videoFileSize = string.Empty;
        [ObservableProperty] private string musicFileSize = string.Empty;
        [ObservableProperty] private string documentFileSize = string.Empty;
        [ObservableProperty] private string businessFileSize = string.Empty;
        [ObservableProperty] private string pictureFileSize = string.Empty;
        [ObservableProperty] private string targetVolumn = string.Empty;
        [ObservableProperty] private bool isCommercialAccount;
        [ObservableProperty] private bool hasIncompleteFile;
        /// <summary>
        /// Eight slots, filled by LoadModel in this order: document, picture, video, music,
        /// business, other, remaining free fraction, normal.
        /// </summary>
        [ObservableProperty] private ObservableCollection<double> donutSlices = [0d, 0d, 0d, 0d, 0d, 0d, 0d, 100d];
        [ObservableProperty] private string diskSize = string.Empty;
        [ObservableProperty] private string diskSizeUnit = string.Empty;
        [ObservableProperty] private string usedSize = string.Empty;
        [ObservableProperty] private string usedSizeUnit = string.Empty;
        [ObservableProperty] private string usedSizePercent = string.Empty;
        [ObservableProperty] private string backupDate = string.Empty;
        [ObservableProperty] private double backupMaxSizeRatio;
        [ObservableProperty] private bool isBackupStartBtnShow;
        [ObservableProperty] private bool isBackupStopBtnShow;
        [ObservableProperty] private bool hasUnreadHistory;
        /// <summary>
        /// Replaced on each LoadModel that gets a response, and read only by
        /// ShowExcludeFileFileListDialog.
        /// </summary>
        private List<AS041002Response.Types.File> excludedFiles = [];

        public D041Model(D041Page page)
        {
            channel = new RpcChannel("sb_pipe_app2service");
            this.page = page;
        }

        /// <summary>
        /// Confirms with the user, then asks the service to stop when backupFlag is true or start
        /// when it is false.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteCommand))]
        public async Task SwitchBackup()
        {
            var confirmDialog = new ConfirmDialog
            {
                XamlRoot = page.XamlRoot,
                TitleText = this.backupFlag ? "バックアップ停止" : "バックアップ再開",
                MessageText = this.backupFlag ? "バックアップを停止します。\nよろしいですか？" : "バックアップを再開します。\nよろしいですか？",
                OkButtonText = "OK",
                CancelButtonText = "キャンセル",
                HasBackground = false
            };
            // On Cancel the method returns with no request and no state change.
            if (await confirmDialog.ShowDialogAsync() == ConfirmDialog.Result.OK)
            {
                this.executingCommand = true;
                AS041001Request req = new AS041001Request
                {
                    Operation = this.backupFlag ? AS041001Request.Types.Operation.Stop : AS041001Request.Types.Operation.Start
                };
                // A failed call or null response returns with backupFlag and the buttons left as
                // they were.
                ServiceCallResult<AS041001Response> ret = await ServiceCallUiHelper.ExecuteAsync(this.channel, client => client.AS041001Async(req).ResponseAsync, page.XamlRoot);
                if (!ret.IsSuccess || ret.Response == null)
                {
                    this.executingCommand = false;
                    return;
                }
                // Only an Ok result flips the flag; on any other result the button visibility is
                // reassigned from the unchanged flag.
                if (ret.Response.Result == AS041001Response.Types.Result.Ok)
                {
                    this.backupFlag = !this.backupFlag;
                }
                this.IsBackupStartBtnShow = !this.backupFlag;
                this.IsBackupStopBtnShow = this.backupFlag;
                this.executingCommand = false;
            }
        }

        [RelayCommand(CanExecute = nameof(CanExecuteCommand))]
        public void GotoHistoryPage()
        {
            // Plain navigation to the history page with no confirmation.
            this.page.Frame.Navigate(typeof(D061Page));
        }

        [RelayCommand(CanExecute = nameof(CanExecuteCommand))]
        public async Task GotoRestorePage()
        {
            // Navigation to the restore page happens only after the user answers OK here; this
            // method itself sends nothing to the service.
            var dialog = new ConfirmDialog
            {
                XamlRoot = page.XamlRoot,
                TitleText = "復元前の確認",
                MessageText = "ファイルを復元する場合、実行中のバックアップを停止します。\n時間がかかることがありますが、よろしいですか？",
                OkButtonText = "OK",
                CancelButtonText = "キャンセル",
                HasBackground = false
            };
            var res = await dialog.ShowDialogAsync();
            if (res == ConfirmDialog.Result.OK)
            {
                this.page.Frame.Navigate(typeof(D051Page));
            }
        }

        [RelayCommand(CanExecute = nameof(CanExecuteCommand))]
        public void GotoBackupSettingPage()
        {
            // Plain navigation to the backup settings page.
            this.page.Frame.Navigate(typeof(D031Page));
        }

        /// <summary>
        /// Declared without CanExecute, so CanExecuteCommand is not attached to this command.
        /// </summary>
        [RelayCommand]
        public async Task ShowExcludeFileFileListDialog()
        {
            var title = "バックアップ対象外ファイル一覧";
            var list = new List<FileItem>();
            // Each excluded file becomes a FileItem from its OriginalPath and Name; the list is
            // empty until LoadModel has succeeded.
            foreach (AS041002Response.Types.File file in this.excludedFiles)
            {
                var item = new FileItem(file.OriginalPath, file.Name, true);
                list.Add(item);
            }

            // ダイアログ表示時にable_dragがdisableなためサイズ変更とサイズ変更用ボタン(マウスアダプターで表示されてるやつ)を無効化する対応
            // 暫定：App.MainWindow.AppWindow.Presenter だと dynamic で渡されちゃうため as を使用。
            var presenter = App.MainWindow?.AppWindow.Presenter as OverlappedPresenter;
            // When there is no main window or the presenter is not an OverlappedPresenter, the
            // window buttons are left untouched.
            if (presenter != null)
            {
                presenter.IsMaximizable = false;
                presenter.IsMinimizable = false;
            }

            await UI_D045.ShowAsync(page.XamlRoot, list, title);

            // Both flags are set back to true once the awaited dialog completes, whatever they
            // were before.
            if (presenter != null)
            {
                presenter.IsMaximizable = true;
                presenter.IsMinimizable = true;
            }
        }

        public bool CanExecuteCommand()
        {
            return !executingCommand;
        }

        /// <summary>
        /// Makes a blocking service call and writes any exception's message to the console instead
        /// of throwing; a failed call or null response leaves every property as it was.
        /// </summary>
        public void LoadModel()
        {
            try
            {
                AS041002Request req = new AS041002Request();
                ServiceCallResult<AS041002Response> ret = ServiceCallUiHelper.Execute(channel, client => client.AS041002(req), page.XamlRoot);
                if (!ret.IsSuccess || ret.Response == null)
                {
                    return;
                }
                AS041002Response res = ret.Response;

                // Button visibility always mirrors the flag: Start shows when backup is not
                // running, Stop when it is.
                this.backupFlag = (res.BackupFlag == AS041002Response.Types.BackupFlag.Backup);
                this.IsBackupStartBtnShow = !this.backupFlag;
                this.IsBackupStopBtnShow = this.backupFlag;
                this.HasUnreadHistory = res.DoHaveUnreadHistory;

                // Starts at 1 so the value handed to each directory item stays positive even with
                // no directories or all sizes zero; with sizes 200 and 800 it ends at 800.
                long maxSize = 1;
                foreach (var dir in res.Directories)
                {
                    if (maxSize < dir.Size)
                    {
                        maxSize = dir.Size;
                    }
                }

                this.MustDirectories.Clear();
                this.OptionalDirectories.Clear();
                // A directory whose BackupType is neither Must nor Optional goes into neither
                // list.
                foreach (var dir in res.Directories)
                {
                    D041DirectoryItem m = new D041DirectoryItem(page, dir, maxSize);
                    if (dir.BackupType == AS041002Response.Types.Directory.Types.BackupType.Must)
                    {
                        this.MustDirectories.Add(m);
                    }
                    else if (dir.BackupType == AS041002Response.Types.Directory.Types.BackupType.Optional)
                    {
                        this.OptionalDirectories.Add(m);
                    }
                }

                this.TargetVolumn = res.TargetVolumn;

                // Usage mode "2" shows business files as their own category; the other branch
                // folds them into Other and leaves the business slice at 0.
                if (AppConfig.Instance.GetValue<UsageMode>() == "2")
                {
                    this.IsCommercialAccount = true;
                    this.DocumentFileSize = ToSizeString(res.DocumentFileSize);
                    this.MusicFileSize = ToSizeString(res.MusicFileSize);
                    this.VideoFileSize = ToSizeString(res.VideoFileSize);
                    this.BusinessFileSize = ToSizeString(res.BusinessFileSize);
                    this.OtherFileSize = ToSizeString(res.OtherFileSize);
                    this.NormalFileSize = ToSizeString(res.NormalFileSize);
                    this.PictureFileSize = ToSizeString(res.PictureFileSize);

                    this.donutSlices.Clear();
                    this.DonutSlices.Add(SafeRatio(res.DocumentFileSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.PictureFileSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.VideoFileSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.MusicFileSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.BusinessFileSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.OtherFileSize, res.DiskSize));
                     
                    // Used space is the sum of all seven categories; e.g. disk 1000 and used 250
                    // make the free slice 1 - 0.25 = 0.75.
                    var usedSize = res.DocumentFileSize + res.PictureFileSize + res.VideoFileSize + res.MusicFileSize + res.BusinessFileSize + res.OtherFileSize + res.NormalFileSize;
                    this.DonutSlices.Add(1d - SafeRatio(usedSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.NormalFileSize, res.DiskSize));
                    // Fraction of the disk allowed for backup; 0 when the disk size is 0 or less.
                    this.BackupMaxSizeRatio = SafeRatio((double)res.BackupMaxSize, res.DiskSize);

                    // ドーナツグラフ中央テキスト表示
                    (string value, string unit) res2 = ToDonutCenterSize(res.DiskSize);
                    this.DiskSize = res2.value;
                    this.DiskSizeUnit = res2.unit;
                    res2 = ToDonutCenterSize(usedSize);
                    this.UsedSize = res2.value;
                    this.UsedSizeUnit = res2.unit;
                    // Whole-number percent by long integer division, e.g. 333 used of 1000 gives
                    // 33300 / 1000 = 33; a disk size of 0 or less gives "0".
                    this.UsedSizePercent = ((res.DiskSize > 0) ? (usedSize * 100 / res.DiskSize) : 0).ToString();

                    this.BackupDate = res.HasBackupDate ? res.BackupDate : "-";

                    // 対象外ファイル一覧
                    this.excludedFiles.Clear();
                    this.excludedFiles.AddRange(res.ExcludeFiles);
                }
                else
                {
                    this.DocumentFileSize = ToSizeString(res.DocumentFileSize);
                    this.MusicFileSize = ToSizeString(res.MusicFileSize);
                    this.VideoFileSize = ToSizeString(res.VideoFileSize);
                    // Business size is added into Other in this mode, since no business size text
                    // is set here.
                    this.OtherFileSize = ToSizeString(res.OtherFileSize + res.BusinessFileSize);
                    this.NormalFileSize = ToSizeString(res.NormalFileSize);
                    this.PictureFileSize = ToSizeString(res.PictureFileSize);

                    this.donutSlices.Clear();
                    this.DonutSlices.Add(SafeRatio(res.DocumentFileSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.PictureFileSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.VideoFileSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.MusicFileSize, res.DiskSize));
                    // Keeps the slice count at eight so each slot keeps its category position in
                    // both modes.
                    this.DonutSlices.Add(SafeRatio(0, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio((double)res.OtherFileSize + (double)res.BusinessFileSize, res.DiskSize));

                    var usedSize = res.DocumentFileSize + res.PictureFileSize + res.VideoFileSize + res.MusicFileSize + res.BusinessFileSize +res.OtherFileSize + res.NormalFileSize;
                    this.DonutSlices.Add(1d - SafeRatio(usedSize, res.DiskSize));
                    this.DonutSlices.Add(SafeRatio(res.NormalFileSize, res.DiskSize));
                    this.BackupMaxSizeRatio = SafeRatio((double)res.BackupMaxSize, res.DiskSize);

                    // ドーナツグラフ中央テキスト表示
                    (string value, string unit) res2 = ToDonutCenterSize(res.DiskSize);
                    this.DiskSize = res2.value;
                    this.DiskSizeUnit = res2.unit;
                    res2 = ToDonutCenterSize(usedSize);
                    this.UsedSize = res2.value;
                    this.UsedSizeUnit = res2.unit;
                    this.UsedSizePercent = ((res.DiskSize > 0) ? (usedSize * 100 / res.DiskSize) : 0).ToString();

                    this.BackupDate = res.HasBackupDate ? res.BackupDate : "-";

                    // 対象外ファイル一覧
                    this.excludedFiles.Clear();
                    this.excludedFiles.AddRange(res.ExcludeFiles);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Divides by 1024 at most four times, stopping once the value is below 1024, and truncates
        /// each step: 1536 gives "1KB", 5,000,000 gives 4882 KB then "4MB". Zero, negative or
        /// under-1024 values stay in "B".
        /// </summary>
        public static string ToSizeString(long size)
        {
            var unit = "B";
            if (size / 1024L > 0L)
            {
                unit = "KB";
                size /= 1024L;
            }
            if (size / 1024L > 0L)
            {
                unit = "MB";
                size /= 1024L;
            }
            if (size / 1024L > 0L)
            {
                unit = "GB";
                size /= 1024L;
            }
            if (size / 1024L > 0L)
            {
                unit = "TB";
                size /= 1024L;
            }
            return $"{size}{unit}";
        }

        /// <summary>
        /// Returns the number and unit separately for the donut center, dividing as a double and
        /// stopping at TB: 1,610,612,736 bytes becomes 1.5 GB, formatted "1.50", then trimmed to
        /// "1.5" with "GB".
        /// </summary>
        private static (string, string) ToDonutCenterSize(long size)
        {
            var units = new[] { "B", "KB", "MB", "GB", "TB" };
            double normalizedSize = size;
            int unitIndex = 0;

            // サイズを1024で割りながら単位を変更
            while (normalizedSize >= 1024 && unitIndex < units.Length - 1)
            {
                normalizedSize /= 1024;
                unitIndex++;
            }

            // 小数点の桁数を調整
            var formattedSize = normalizedSize >= 100
                ? normalizedSize.ToString("F0")
                : normalizedSize >= 10
                    ? normalizedSize.ToString("F1")
                    : normalizedSize.ToString("F2");

            // Trimming only when a point is present keeps whole numbers such as "100" from losing
            // their zeros.
            if (formattedSize.Contains('.'))
            {
                formattedSize = formattedSize.TrimEnd('0').TrimEnd('.');
            }

            return (formattedSize, units[unitIndex]);
        }

        /// <summary>
        /// Maps true to Visible and false to Collapsed.
        /// </summary>
        public Microsoft.UI.Xaml.Visibility BoolToVisibility(bool value)
        {
            if (value)
            {
                return Microsoft.UI.Xaml.Visibility.Visible;
            }
            return Microsoft.UI.Xaml.Visibility.Collapsed;
        }
        /// <summary>
        /// Returns column 2 when value is true and column 0 otherwise.
        /// </summary>
        public int GetTheOtherGridColumnIndex(bool value)
        {
            if (value)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 for a zero or negative denominator, so no ratio is ever Infinity or NaN from
        /// division by zero; long arguments are widened to double.
        /// </summary>
        private static double SafeRatio(double numerator, long denominator)
        {
            if (denominator <= 0)
            {
                return 0d;
            }
            return numerator / denominator;
        }
    }
}
