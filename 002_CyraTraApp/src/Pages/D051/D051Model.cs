/*
 * View model for a restore page. It asks a background service over an RpcChannel for the folders
 * on a backup drive, turns each returned folder into a selectable FolderTile, and tracks in
 * _selectedIdSet which file IDs the user wants restored. Control runs InitializeAsync, then
 * LoadFolders, then ReplySuccess on the UI thread, which rebuilds FolderTiles, hooks
 * OnTilePropertyChanged to each tile and preselects everything. Tile toggles, the select-all and
 * clear-all commands, and the tree picker all rewrite the shared ID set and push it back to the
 * tiles while _suppressEvent blocks re-entry. NextAsync filters the tiles' files by that set,
 * decides whether the original path may be chosen, and navigates to the next page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Grpc.Core;
using CyraTra.App.Pages.D051.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using static CyraTra.Common.Network.Message.App2Service;
using CyraTra.Common.Util.DriveHelper;
using Microsoft.UI.Xaml;
using CyraTra.Common.Util;
using Microsoft.UI.Xaml.Controls;
using CyraTra.App.Controls;
using CyraTra.AppUI.D055.Models;
using CyraTra.App.Helpers;
using System.Security.Principal;

namespace CyraTra.App.Pages.D051
{
    public partial class D051Model : ObservableObject
    {
        /// <summary>
        /// Page this model drives. It supplies the XamlRoot and theme for dialogs, the
        /// DispatcherQueue for result handling, the Frame for navigation, and the drive menu
        /// update.
        /// </summary>
        private D051Page page;
        /// <summary>
        /// Assigned only in the constructor. Every service call passes it with a null-forgiving
        /// operator.
        /// </summary>
        private RpcChannel? channel;
        //IDとしてセットした要素
        private HashSet<long> _selectedIdSet = new HashSet<long>();
        // ★ DD修正 BEGIN
        // tileへの選択を取り消すかの状態を制作
        private bool _suppressEvent = false;
        /// <summary>
        /// Last response whose Result was Success, stored just before ReplySuccess reads it.
        /// OpenTreePickerAsync returns early while it is null. NextAsync and ReplySuccess
        /// dereference it directly.
        /// </summary>
        private AS051001Response? reply;
        /// <summary>
        /// Set from the restore drive in dedicated mode, or from targetVolumn in ReplySuccess when
        /// a display name was supplied. NextAsync passes it on as SelectDrive.
        /// </summary>
        private string nowSelectDrive = string.Empty; // 直近に選択したドライブ(子画面への引き継ぎ用)
        // ★ DD修正 END

        // 復元専用モードで開いたかどうか
        private bool _isRestoreDedicated = false;
        // 復元専用モードで開いた際に受け取った RestoreDrive（例: "D:\"）
        private string? _restoreDrive = null;

        // 認証済みのドライブのリスト
        // ★2025/09/19 追加 stringだといちいちトリム等しないといけないので面倒なので実際のドライブレターにする
        // もし記号が入ってた場合でも制作側がちゃんと対応すればエラーにはならない
        private HashSet<string> selectedDrive = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // 対象ドライブがOSのシステムドライブである
        private bool IsCanSelectOriginalPath = false;
        // バックアップしたすディスクがOSのシステムドライブかどうか
        private bool isSystemDrive = false;
        // バックアップ元ボリューム名
        private string? backupSourceVolume = null;

        /// <summary>
        /// Built by NextAsync and handed to Frame.Navigate for D052Page. It carries only files
        /// whose IDs are in _selectedIdSet.
        /// </summary>
        public class D052NavigationParam
        {
            public bool IsRestoreDedicated { get; set; } = false;
            public List<FileInfoItem> AllSelectedFiles { get; set; } = new List<FileInfoItem>();
            public string SelectDrive { get; set; } = string.Empty;
            public bool IsCanSelectOriginalPath { get; set; } = false;
            public string TargetDisk { get; set; } = string.Empty;
        }

        /// <summary>
        /// Input to InitializeAsync. A null parameter means ordinary entry, and a non-null one with
        /// IsRestoreDedicated false loads nothing.
        /// </summary>
        public class D051NavigationParam
        {
            public bool IsRestoreDedicated { get; set; }
            public string? RestoreDrive { get; set; }
        }

        //ユーザーのSID格納用
        // ★2025/09/19 追加 UserSidの取得をこのクラスにした
        string userSid = string.Empty;

        /// <summary>
        /// Rebuilt by ReplySuccess. Each tile gets OnTilePropertyChanged attached, and ResetState
        /// detaches it before clearing.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<FolderTile> folderTiles = new();

        /// <summary>
        /// True while a load is in progress. The toolkit generates IsAreaPrepareShow from this
        /// field, and CanNext reads it, so Next is disabled until the flag drops.
        /// </summary>
        [ObservableProperty]
        public bool isAreaPrepareShow = true; // エリアの準備が出来ているかどうか

        [ObservableProperty]
        private bool isSelectAll = false;

        [ObservableProperty]
        private bool isClearAll = false;

        /// <summary>
        /// CanNext depends on this flag, so the command must be told to re-query whenever it flips.
        /// </summary>
        partial void OnIsAreaPrepareShowChanged(bool value)
        {
            NextCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Turning one of IsSelectAll or IsClearAll on turns the other off. Both may still be false
        /// together, as when only some tiles are selected.
        /// </summary>
        partial void OnIsSelectAllChanged(bool value)
        {
            if (value)
            {
                IsClearAll = false;
            }
        }

        // ValueがIsClearAllの値になったらIsSelectAllをfalseにする
        partial void OnIsClearAllChanged(bool value)
        {
            if (value)
            {
                IsSelectAll = false;
            }
        }

        /// <summary>
        /// Default label until a drive with a display name is loaded successfully.
        /// </summary>
        [ObservableProperty]
        private string selectedDriveName = "ドライブを選択してください";

        [ObservableProperty]
        private string? selectedDrivePath;

        [ObservableProperty]
        private bool isBackButtonVisible = true;   // 戻るボタンの表示制御

        /// <summary>
        /// The channel name is fixed, and this is the only place channel is created.
        /// </summary>
        public D051Model(D051Page page)
        {
            this.page = page;
            channel = new RpcChannel("sb_pipe_app2service");
        }

        /// <summary>
        /// Returns the model to its starting values so the page can be reused without stale tiles
        /// or selections.
        /// </summary>
        public void ResetState()
        {
            _selectedIdSet.Clear();
            reply = null;
            _suppressEvent = false;

            nowSelectDrive = string.Empty;

            _isRestoreDedicated = false;
            _restoreDrive = null;
            selectedDrive.Clear();

            IsSelectAll = false;
            IsClearAll = false;
            SelectedDriveName = "ドライブを選択してください";
            SelectedDrivePath = null;
            IsBackButtonVisible = true;

            // ---- FolderTiles のハンドラ解除 + 初期化 ----
            foreach (var tile in FolderTiles)
            {
                // Detaching first keeps discarded tiles from still rewriting _selectedIdSet if
                // they change later.
                tile.PropertyChanged -= OnTilePropertyChanged;
            }

            FolderTiles.Clear();

            // Setting it back to true keeps Next disabled until the next load completes.
            IsAreaPrepareShow = true;
        }

        /// <summary>
        /// D051ページに非同期で初期化します。指定したパラメータに基づいて、必要なフォルダやそのパスの読み込み処理を実行します。
        /// </summary>
        /// <param name="param">初期化に使用するナビゲーションパラメータ</param>
        public async Task InitializeAsync(D051NavigationParam? param)
        {
            // パラメータがnullならページ初期表示
            if (param != null)
            {
                // Both values are kept so that NextAsync can forward the dedicated flag to the
                // next page.
                _isRestoreDedicated = param.IsRestoreDedicated;
                _restoreDrive = param.RestoreDrive;
                // 復元専用モードで開かれた場合は指定ドライブを自動選択して読み込む
                if (_isRestoreDedicated)
                {
                    IsBackButtonVisible = false;
                    // 戻り先としてアプリが渡してくれた RestoreDrive を使用
                    nowSelectDrive = _restoreDrive;
                    // Loads the given drive without a password and with isFirstTimeEnterPage true.
                    // The waiting dialog shows, and the drive menu is updated as a first entry.
                    await LoadFolders(_restoreDrive, null, null, null, null, true, true);
                }
            }
            else
            {
                // Without a target volume, the request carries no credentials, only
                // IsDontUsePassword false. The reply's BackupDisk list still fills the drive menu.
                await LoadFolders(null, null, null, null, null, false, true);
            }
            // Read after loading. SelectDriveAsync compares disk.Sid against it to skip the
            // password prompt. If lookup fails, GetUserSid returns null, and the IsNullOrEmpty
            // check then matches no drive.
            userSid = GetUserSid();
        }

        /// <summary>
        /// 指定したドライブからファイル/フォルダ情報を取得して、FolderTiles にタイル化する。
        /// </summary>
        /// <param name="targetVolumn"></param>
        /// <param name="password"></param>
        /// <param name="question"></param>
        /// <param name="answer"></param>
        /// <param name="nowSelectedDriveName"></param>
        /// <param name="isDontUsePassword"></param>
        /// <param name="isFirstTimeEnterPage"></param>
        /// <returns></returns>
        /// <remarks>
        /// 基本的に再帰呼出で、ドライブを取得する(クロスドライブは未対応)
        /// 取得したドライブの一覧を列挙する。パスワード等が成功していたら処理対象のドライブから情報を取得して、表示する
        /// エラーハンドリングは各メッセージを出す(ダイアログ)
        /// </remarks>
        public async Task LoadFolders(string? targetVolumn, string? password, string? question, string? answer, string? nowSelectedDriveName, bool isDontUsePassword, bool isFirstTimeEnterPage)
        {
            // Disables Next through OnIsAreaPrepareShowChanged for the length of the call.
            IsAreaPrepareShow = true;
            try
            {
                // The waiting dialog appears only on first entry and only when the main window
                // already has a XamlRoot.
                if (App.MainWindow?.Content?.XamlRoot != null && isFirstTimeEnterPage)
                {
                    // 準備中ダイアログを表示
                    var okDialog = new OkDialog
                    {
                        XamlRoot = App.MainWindow.Content.XamlRoot,
                        TitleText = "復元するファイル選択確認",
                        MessageText = "復元するファイルを準備中です。\nしばらくお待ちください。",
                        OkButtonText = "OK",
                        RequestedTheme = page.ActualTheme
                    };
                    // ShowAsyncを開始して待機中のUIを表示
                    var dialogShowTask = okDialog.ShowAsync().AsTask();

                    // 3秒間の遅延タスクも並行して開始
                    var delayTask = Task.Delay(3000);

                    // どちらか先に完了した方を待つ
                    var completedTask = await Task.WhenAny(dialogShowTask, delayTask);

                    // 遅延タイマーが先に完了した場合、ダイアログを閉じる
                    if (completedTask == delayTask)
                    {
                        // Hiding the dialog completes its ShowAsync, so the await below returns.
                        // If the user presses OK first, WhenAny yields the dialog task instead.
                        // Either way the dialog lasts at most about 3 seconds.
                        okDialog.Hide();
                    }

                    // ダイアログのクローズ完了を待つ（必要に応じて）
                    await dialogShowTask;
                }

                // A new request is built on every load, so credentials from an earlier drive are
                // never carried over.
                var req = new AS051001Request();

                // あとはセット
                if (!string.IsNullOrEmpty(targetVolumn))
                {
                    // Credentials are sent only with a target volume. Null arguments become empty
                    // strings before assignment.
                    req.TargetVolumn = targetVolumn;
                    req.Password = password ?? string.Empty;
                    req.Question = question ?? string.Empty;
                    req.Answer = answer ?? string.Empty;
                }

                req.IsDontUsePassword = isDontUsePassword;
                // The helper receives the page's XamlRoot and returns IsSuccess plus Response. On
                // failure the method returns here, the finally clears the busy flag, and the drive
                // menu is left as it was.
                var callResult = await ServiceCallUiHelper.ExecuteAsync(
                        channel!,
                        client => client.AS051001Async(req).ResponseAsync,
                        page.XamlRoot);
                if (!callResult.IsSuccess || callResult.Response == null)
                {
                    return;
                }

                var response = callResult.Response;

                if (response == null)
                {
                    string message = response == null || string.IsNullOrEmpty(response.Message) ? "Unknown error" : response.Message;
                    Trace.WriteLine($"Failed: {message}");
                    return;
                }

                // The result handling is only queued on the UI thread. LoadFolders does not wait
                // for it, so the finally below can clear IsAreaPrepareShow before ReplySuccess has rebuilt
                // the tiles or an error dialog has shown.
                page.DispatcherQueue.TryEnqueue(async () =>
                {
                    // Title and message are filled in by the switch below. A single dialog is
                    // shown afterwards only when showError is set.
                    string title = "";
                    string message = "";
                    bool showError = false;

                    switch (response.Result)
                    {
                        case AS051001Response.Types.Result.Success:
                            // reply changes only on success. On any other result, the previous
                            // reply and tiles stay in place.
                            reply = response;
                            ReplySuccess(nowSelectedDriveName, targetVolumn);
                            break;

                        case AS051001Response.Types.Result.PasswordIncorrect:
                            title = "パスワード確認";
                            // An empty password means the user answered the security question, so
                            // the message names that instead.
                            message = !string.IsNullOrEmpty(password) ? "パスワードが一致しません。" : "セキュリティー質問が一致しません。";
                            showError = true;
                            break;

                        case AS051001Response.Types.Result.ServiceDbError:
                            // ServiceDbError produces a dialog only when no backup disks came
                            // back. Otherwise the result is silent apart from the drive menu
                            // update.
                            if (response.BackupDisk.Count <= 0)
                            {
                                title = "ドライブ確認";
                                message = "復元できるドライブが見つかりません。\r\n外付けメディアなどを接続してからご利用ください。";
                                showError = true;
                            }
                            break;

                        default:
                            title = "エラー";
                            message = $"復元ドライブ {targetVolumn} からファイルを取得できませんでした。アプリを起動し直して、もう一度復元をやり直してください。このメッセージが何度も繰り返される場合、パソコンを再起動してください。";
                            showError = true;
                            break;
                    }

                    // 一括でエラーダイアログ表示
                    if (showError)
                    {
                        var dialog = new OkDialog
                        {
                            XamlRoot = page.XamlRoot,
                            TitleText = title,
                            MessageText = message
                        };
                        // Awaited so that the drive menu is refreshed only after the user
                        // dismisses the error.
                        await dialog.ShowDialogAsync();
                    }

                    // 最後にドライブメニュー更新
                    page.UpdateDriveMenu(response.BackupDisk, isFirstTimeEnterPage);
                });
            }
            catch (Exception ex)
            {
                // Any exception, including one from the waiting dialog, is only traced. The user
                // sees nothing, and the finally still runs.
                Trace.WriteLine($"RPC Error: {ex.Message}");
            }
            finally
            {
                // Runs on every exit path, including the early returns above.
                IsAreaPrepareShow = false;
            }
        }

        /// <summary>
        /// Tells the service about the exit through AS051002 before leaving. Navigation back
        /// happens only if that call succeeds.
        /// </summary>
        [RelayCommand]
        public async Task BackAsync()
        {
            // ページがあるかどうか確認する
            if (!page.Frame.CanGoBack)
            {
                return;
            }

            var callResult = await ServiceCallUiHelper.ExecuteAsync(
                    channel!,
                    client => client.AS051002Async(new AS051002Request()).ResponseAsync,
                    page.XamlRoot);
            if (callResult.IsSuccess)
            {
                page.Frame.GoBack();
            }
        }

        // EnableとCanExecuteはIsChecked以外変化しないため、毎回呼ぶ関数で判定して不可ならボタンを触れないようにNotifyを呼ぶ
        [RelayCommand(CanExecute = nameof(CanAllSelect))]
        public void AllSelect()
        {
            // 事前に全タイルから ID を収集（FolderTiles が未解決なら空の状態で始まるので都度追加）
            _selectedIdSet.Clear();
            // Every file ID of every tile is collected before the tiles are flipped, because the
            // handler is suppressed below and will not add them.
            foreach (var tile in FolderTiles)
                foreach (var file in tile.Files ?? new List<FileInfoItem>())
                    _selectedIdSet.Add(file.FileId);

            try
            {
                // Without suppression, each IsSelected change would run OnTilePropertyChanged and
                // rewrite the set and the flags once per tile.
                _suppressEvent = true;
                foreach (var tile in FolderTiles)
                {
                    tile.IsSelected = true;
                }

            }
            finally
            {
                _suppressEvent = false;
            }
            // The flags and both commands are updated once, after all tiles have changed.
            IsSelectAll = true;
            IsClearAll = false;
            AllSelectCommand.NotifyCanExecuteChanged();
            ClearAllSelectCommand.NotifyCanExecuteChanged();
        }
        /// <summary>
        /// Counts only tiles whose IsSelected equals false. With no tiles, Any is false, so the
        /// command is disabled.
        /// </summary>
        private bool CanAllSelect()
            => FolderTiles.Any(t => t.IsSelected == false);

        [RelayCommand(CanExecute = nameof(CanClearAllSelect))]
        public void ClearAllSelect()
        {
            // ★ ここでも ID を一括削除
            _selectedIdSet.Clear();

            try
            {
                _suppressEvent = true;
                foreach (var tile in FolderTiles)
                {
                    tile.IsSelected = false;
                }

            }
            finally
            {
                _suppressEvent = false;
            }
            IsSelectAll = false;
            IsClearAll = true;
            AllSelectCommand.NotifyCanExecuteChanged();
            ClearAllSelectCommand.NotifyCanExecuteChanged();
        }
        /// <summary>
        /// Counts only tiles whose IsSelected equals true. With no tiles the command is disabled.
        /// </summary>
        private bool CanClearAllSelect()
            => FolderTiles.Any(t => t.IsSelected == true);

        /// <summary>
        /// Each tile recomputes its own state from the shared ID set. Suppression keeps the
        /// IsSelected changes this causes from feeding back into the handler.
        /// </summary>
        private void UpdateAllTilesState()
        {
            try
            {
                _suppressEvent = true;
                foreach (var tile in FolderTiles)
                {
                    tile.RefreshState(_selectedIdSet);
                }
            }
            finally
            {
                _suppressEvent = false;
            }
        }

        /// <summary>
        /// ドライブ選択コマンドの実行
        /// </summary>
        /// <param name="disk">ディスク情報</param>
        /// <returns></returns>
        /// <remarks>
        /// 今回選択したドライブに対して情報を表示して、選択の可否を計算する
        /// パスワードや質問を答えて許可を出す
        /// </remarks>
        [RelayCommand]
        public async Task SelectDriveAsync(AS051001Response.Types.DiskInfo disk)
        {
            // コードをシンプルにするためにここで
            string simpleName = NormalizeDriveKey(disk.DiskVolumn.Replace(@"\", ""));
            // Codes 0 and 1 get their own labels, and every other code falls back to the unknown
            // label.
            string typeName = GetDiskType(disk.DiskType);
            string diskDispName = string.Empty;

            // 最後にバックアップを行ったときに行ったドライブ
            bool isLastBackupDrive = (!string.IsNullOrEmpty(userSid) && disk.Sid == userSid);
            // ユーザーが一度パスワードを打ったドライブから選択した
            bool isUserSelectedDrive = selectedDrive.Contains(simpleName);

            if (isLastBackupDrive || isUserSelectedDrive || !disk.HasPassword)
            {
                // Example: a DiskVolumn of "d:\" loses its backslash, becomes "D:" after
                // NormalizeDriveKey, and is shown as the type label followed by "(D:)".
                SelectedDrivePath = simpleName;

                diskDispName = typeName + "(" + simpleName + ")";
                // isFirstTimeEnterPage is false here, so no waiting dialog appears, and the
                // display name lets ReplySuccess update the label.
                await LoadFolders(SelectedDrivePath, null, null, null, diskDispName, isDontUsePassword: true, false);
            }
            else
            {
                // If the dialog is cancelled or closed, nothing is loaded and the current tiles
                // stay.
                var content = new PasswordInputDialog();

                var dialog = new CustomModalDialog
                {
                    Title = "パスワード入力",
                    DialogContent = content,
                    PrimaryButtonText = "OK",
                    SecondaryButtonText = "キャンセル",
                    ShowCloseButton = true,
                    DialogWidth = 482,
                    IsLightDismissEnabled = true,
                    RequestedTheme = page.ActualTheme
                };

                var result = await dialog.ShowAsync(page.XamlRoot);

                if (result == DialogResult.Primary)
                {
                    // The password and the question answer are both forwarded. The service decides
                    // which one applies, and LoadFolders picks the error text by whether the
                    // password is empty.
                    string password = content.Password;
                    string question = content.SelectedQuestion ?? string.Empty;
                    //データはセットされていないので空が来ることあり
                    string answer = content.Answer ?? string.Empty;

                    SelectedDrivePath = simpleName;
                    diskDispName = typeName + "(" + simpleName + ")";

                    // LoadFoldersを呼び出してUIを更新
                    await LoadFolders(SelectedDrivePath, password, question, answer, diskDispName, isDontUsePassword: false, false);
                }
            }
        }

        /// <summary>
        /// Maps the service's disk type code to a display label used in the drive name.
        /// </summary>
        public string GetDiskType(int diskType)
        {
            return diskType switch
            {
                0 => "ローカルディスク",
                1 => "リムーバブルディスク",
                2 => "不明ディスク",
                _ => "不明ディスク",
            };
        }

        [RelayCommand]
        /// <summary>
        /// 個別にフォルダ・ファイルを選択する(ツリー選択) コマンド
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// FolderTileの物を一時的に変換して子画面に渡す
        /// 子画面から無事に閉じれたら、取得した名簿からフォルダを探してIDを取得して返す
        /// </remarks>
        public async Task OpenTreePickerAsync()
        {
            // ビューから情報提供求められた時のエラー回避
            // 子画面へ渡す用に型を変換する
            if (reply == null)
                return;

            // Converts the reply and the current tiles, with their present selection, into the
            // picker's tree. It also returns a map from each path back to its file ID.
            var (children, fileIdMap) =
                RestorableFileListHelper.ConvertReplyToRestorableFiles(reply, FolderTiles, _selectedIdSet);

            var (isOk, selectedFiles) = await CyraTra.AppUI.UI_D055.ShowAsync(page.Frame.XamlRoot, children);

            if (isOk)
            {
                // Paths with no entry in the map become -1 and are filtered out, so only known
                // file IDs survive. A real ID of -1 would be dropped as well.
                var replySelectId =
                    selectedFiles
                        .Select(path => fileIdMap.TryGetValue(path, out var id) ? id : -1)
                        .Where(id => id != -1)
                        .ToHashSet();

                // The picker's result replaces the whole set, so anything not returned by the
                // picker is no longer selected.
                _selectedIdSet = replySelectId;

                // Tiles must be refreshed from the new set, because the picker bypasses the tile
                // handlers.
                UpdateAllTilesState();

                if (IsSelectAll == true)
                {
                    IsSelectAll = false;
                }
            }
        }

        /// <summary>
        /// Known folder types map to fixed asset paths, and any other value gets the generic folder
        /// icon.
        /// </summary>
        private string GetIconPathByFolderType(long folderType)
        {
            return folderType switch
            {
                10 => "/Assets/Icon_desktop_l.png",
                11 => "/Assets/Icon_doc_l.png",
                12 => "/Assets/Icon_pic_l.png",
                13 => "/Assets/Icon_video_l.png",
                14 => "/Assets/Icon_music_l.png",
                20 => "/Assets/Icon_download_l.png",
                _ => "/Assets/Icon_folder_l.png", // その他のフォルダの場合
            };
        }

        /// <summary>
        /// IFファイル内の物からフォルダのタイルのリストを完成して、ファイルの中から可能なら検索バーを行い
        /// 中身をタイルに追加する。
        /// </summary>
        /// <param name="nowSelectedDriveName"></param>
        /// <param name="targetVolumn">検索するドライブ</param>
        // ドライブ選択完了時（単一ドライブ対応）
        private void ReplySuccess(string? nowSelectedDriveName, string? targetVolumn)
        {
            // 成功したらそれをセットする。
            if (!string.IsNullOrWhiteSpace(targetVolumn))
            {
                // Recording the drive lets later SelectDriveAsync calls skip the password prompt.
                // Example: "e:\" is stored as "E:", matching the key SelectDriveAsync looks up.
                selectedDrive.Add(NormalizeDriveKey(targetVolumn));
            }

            if (!string.IsNullOrWhiteSpace(reply!.TargetDisk))
            {
                selectedDrive.Add(NormalizeDriveKey(reply!.TargetDisk));
            }

            // Initial loads pass no display name, so the label and the drive kept for the next
            // page change only on a user's drive selection.
            if (!string.IsNullOrEmpty(nowSelectedDriveName))
            {
                SelectedDriveName = nowSelectedDriveName;
                nowSelectDrive = targetVolumn!;
            }

            // These values are overwritten from each successful reply.
            isSystemDrive = reply.IsSystemDrive;
            backupSourceVolume = reply.BackupSourceVolume;
            // Old tiles are dropped without detaching their handler here.
            FolderTiles.Clear();
            _selectedIdSet.Clear();

            // Each folder becomes one tile. Only the ID and size of each file are copied.
            foreach (var folder in reply.Folders)
            {
                var files = new List<FileInfoItem>();
                if (folder.Files != null)
                {
                    foreach (var f in folder.Files)
                    {
                        files.Add(new FileInfoItem { FileId = f.FileId, FileSize = f.FileSize });
                    }
                }

                // ① 表示名を決定
                var displayName = string.IsNullOrEmpty(folder.FolderName)
                                  ? reply.BackupSourceVolume
                                  : folder.FolderName;

                // ② IconImagePath はフォルダータイプで判定
                var iconPath = GetIconPathByFolderType(folder.FolderType);

                var folderPath = folder.FolderPath;
                // An empty folder name falls back to the reply's BackupSourceVolume as the tile
                // label.
                var tile = new FolderTile(displayName, folderPath, iconPath, files, folder.IsComplete);

                // ★ DD修正 begin
                // 各タイルの PropertyChanged を部分更新に差し替えます
                tile.PropertyChanged += OnTilePropertyChanged;

                FolderTiles.Add(tile);
            }

            // Every file starts out selected. AllSelect also fills the ID set and re-queries both
            // selection commands.
            if (FolderTiles.Count > 0)
                AllSelect(); // すべてのタイルを選択状態にする

            // ★ DD修正 end
        }

        /// <summary>
        /// 次へ押したら情報貯めて、渡しながら遷移する
        /// </summary>
        /// <returns></returns>
        private bool CanNext() => !IsAreaPrepareShow;   // CanExecute の判定
        /// <summary>
        /// Enabled only when no load is in progress.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanNext))]
        public async Task NextAsync()
        {
            var targetFiles = new List<FileInfoItem>();
            // A mismatch between the backup's SKU and this system adds extra excluded folders
            // below.
            bool isCrossSKU = !RegistryHelper.IsSameSystemSKU(reply!.SystemSku);
            // Reset on every call, so the result depends only on the current selection.
            IsCanSelectOriginalPath = false;

            // システムドライブが対象ドライブに含まれているかどうか
            if (RegistryHelper.IsPCTypeSupported() && CyraTra.Common.Util.DriveHelper.DriveHelper.IsSystemDrive(reply!.BackupSourceVolume))
            {
                IsCanSelectOriginalPath = true;
                // Only tiles whose IsSelected is not false are checked, so partly selected tiles
                // count too. The first excluded folder stops the loop with the flag false.
                foreach (var tile in FolderTiles)
                {
                    if (tile.IsSelected != false)
                    {
                        // 相対パスを取得してウィンドウフォルダ・ファイルかどうかをチェックする
                        if (tile.FolderPath.StartsWith(@"\"))
                        {
                            // Example: a selected tile at "\Windows\Fonts" clears the flag.
                            // "\Users\Public" leaves it true. Paths not starting with a backslash
                            // are never checked.
                            if (
                                // \Windowsから始まる場合は先を許可しない
                                tile.FolderPath.StartsWith(@"\Windows") ||
                                // \Program FilesまたはProgram Files (x86)
                                tile.FolderPath.StartsWith(@"\Program Files") ||
                                tile.FolderPath.StartsWith(@"\Program Files (x86)"))
                            {
                                IsCanSelectOriginalPath = false; // システムフォルダーが含まれる
                                break;
                            }

                            // 複数SKU間の移行であれば、さらに \APSETUP \MAVP から始まる場合は先を許可しない
                            if (isCrossSKU)
                            {
                                // \APSETUPから始まる場合は先を許可しない
                                // \MAVPから始まる場合は先を許可しない
                                if (tile.FolderPath.StartsWith(@"\APSETUP") || tile.FolderPath.StartsWith(@"\MAVP"))
                                {
                                    IsCanSelectOriginalPath = false; // システムフォルダーが含まれる
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // ターゲットリストは、_selectedIdSet に含まれる id の FileInfoItem のみ保持します。
            foreach (var tile in FolderTiles)
            {
                // Files are gathered tile by tile in FolderTiles order, keeping only IDs present
                // in the set.
                if (tile.Files != null)
                {
                    foreach (var fileItem in tile.Files)
                    {
                        if (_selectedIdSet.Contains(fileItem.FileId))
                            targetFiles.Add(fileItem);
                    }
                }
            }

            // With nothing selected, the user is told how to choose files and no navigation
            // happens.
            if (targetFiles.Count <= 0)
            {
                var dialog = new OkDialog
                {
                    XamlRoot = page.XamlRoot,
                    TitleText = "復元するファイル選択確認",
                    MessageText = "復元するファイルを選択していません。\nフォルダーを選択するか、または「個別にフォルダー・ファイルを選択する」を押してファイルを選択してください。"
                };
                await dialog.ShowDialogAsync();
                return;
            }

            // ナビゲーションパラメータに retrieved folder 情報を渡す
            var navParam = new D052NavigationParam
            {
                IsRestoreDedicated = _isRestoreDedicated,
                AllSelectedFiles = targetFiles,
                SelectDrive = nowSelectDrive,
                IsCanSelectOriginalPath = IsCanSelectOriginalPath,
                TargetDisk = reply.TargetDisk
            };

            // The tiles and reply stay in this model. Only the collected files and flags travel to
            // D052Page.
            page.Frame.Navigate(typeof(D052.D052Page), navParam);
        }

        /// <summary>
        ///　それぞれのタイルで部分的にIsSelectedでプロパティが変化した際に呼び出されるハンドラ   
        /// </summary>
        /// <param name="sender">イベントの呼び出し元のFolderTileオブジェクト</param>
        /// <param name="e"></param>
        private void OnTilePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Bulk operations set this flag, so tile changes they cause are ignored here.
            if (_suppressEvent) return;   // ← AllClear 処理中はスルー
            // ── IsSelected だけ見る ──
            if (e.PropertyName == nameof(FolderTile.IsSelected) && sender is FolderTile tile)
            {
                // tile.Files=tileに含まれるファイルリストを表す。nullだった場合は空リストを含有したIEnumerable<long>を作成し、idsに代入する。
                var ids = tile.Files?.Select(f => f.FileId) ?? Enumerable.Empty<long>();
                // tile.IsSelected == trueならこの中にある
                if (tile.IsSelected == true)
                {
                    // Example: selecting a tile with files 5 and 6 adds both IDs. Deselecting it
                    // removes both, even if another tile lists the same IDs.
                    foreach (var id in ids) _selectedIdSet.Add(id);
                }
                else
                {
                    foreach (var id in ids) _selectedIdSet.Remove(id);
                }

                // The set may now disagree with other tiles that share IDs, so every tile is
                // refreshed from it.
                UpdateAllTilesState();          // すべての tile に自分の状態を反映

                // IsSelectAllをfalseにして、全てのタイルが選択されていない状態にする。
                if (IsSelectAll == true)
                {
                    IsSelectAll = false;
                }

                //IsSelectAll／IsClearAll ( true/falseどちらかを決める )
                bool allSelected = FolderTiles.All(t => t.IsSelected == true);
                // The handler runs only for an existing tile, so FolderTiles is not empty here and
                // the two results cannot both be true.
                bool allUnselected = FolderTiles.All(t => t.IsSelected == false);

                // UI バインディングは既存の ObservableProperty で行う
                IsSelectAll = allSelected;
                // Setting IsSelectAll true above already cleared IsClearAll through its change
                // handler, so this assignment leaves the final value consistent.
                IsClearAll = allUnselected;
                // ④ 全選択・全解除ボタンの有効化条件を再評価
                AllSelectCommand.NotifyCanExecuteChanged();
                ClearAllSelectCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// ユーザーのSID取得用の関数
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// このクラス内でも最終ログインユーザーの比較するために使う
        /// </remarks>
        private string? GetUserSid()
        {
            // Any failure, such as the identity having no user SID, is traced and turned into a
            // null return.
            try
            {
                return WindowsIdentity.GetCurrent().User.Value;
            }
            catch (Exception ex)
            {

                Trace.WriteLine(ex.Message ?? "");
            }
            return null;
        }
        /// <summary>
        /// Trims whitespace and trailing slashes and upper-cases the result, so " d:\ " becomes
        /// "D:". Null or blank input gives an empty string.
        /// </summary>
        private static string NormalizeDriveKey(string? drive)
        => string.IsNullOrWhiteSpace(drive) ? string.Empty : drive.Trim().TrimEnd('\\', '/').ToUpperInvariant();
    }

}
