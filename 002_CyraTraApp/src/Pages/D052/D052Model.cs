/*
 * Backs a restore-destination page. It takes the selected files and drive handed over by the
 * previous page and lets the user choose between the original location and a browsed folder, plus
 * a conflict mode. On restore it checks the choice locally, then asks a background service over an
 * RPC channel whether the restore can go ahead. Initialize must run before RestoreAsync, because
 * the file list, drive and original-path permission it stores feed both the service request and
 * the D053NavigationParam. Browsed folders pass through IsAllowedRestoreFolder, and the service's
 * reply either becomes a dialog or leads to navigation to D053Page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Win32;
using CyraTra.App.Controls;
using CyraTra.App.Helpers;
using CyraTra.App.Pages.D041;
using CyraTra.App.Pages.D051;
using CyraTra.App.Pages.D052.Controls;
using CyraTra.App.Pages.D053;
using CyraTra.AppUI.D056;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using static CyraTra.Common.Network.Message.App2Service;
using CyraTra.Common.Util.DriveHelper;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Windows.Storage.Pickers;

namespace CyraTra.App.Pages.D052
{
    public partial class D052Model : ObservableObject
    {
        /// <summary>
        /// The page supplies the Frame used for navigation and dialog roots, and the theme applied
        /// to the insufficient-space dialog.
        /// </summary>
        private readonly D052Page page;
        /// <summary>
        /// Created once in the constructor and reused for every capacity check this model sends.
        /// </summary>
        private readonly RpcChannel channel;
        private AS052002Response reply;
        /// <summary>
        /// Copied from the navigation parameter and passed through unchanged to the next page.
        /// </summary>
        private bool _isRestoreDedicated;
        /// <summary>
        /// Decides whether the save-mode radio buttons stay enabled and which wording the
        /// missing-folder message uses.
        /// </summary>
        private bool _isCanSelectOriginalPath;

        /// <summary>
        /// Set from a command parameter string and sent unchanged to the service and to the next
        /// page.
        /// </summary>
        [ObservableProperty]
        private int selectedConflictMode; // 0:連番, 1:更新日時, 2:上書き

        //届いたデータ格納用
        private List<FileInfoItem> _receivedData = new List<FileInfoItem>();
        /// <summary>
        /// Sent to the service as TargetVolumn and forwarded to the next page as SelectDrive.
        /// </summary>
        private string _receivedDrive = string.Empty;
        /// <summary>
        /// Filled only when a restore to the original location is attempted. As a field, it keeps
        /// that value for later calls.
        /// </summary>
        private string userSid = string.Empty;

        // 元の場所がシステムドライブにありうるかどうか
        private string _receivedTargetDisk = string.Empty;

        //②元の場所、③別の場所にのみ復元（画面の選択肢）
        [ObservableProperty]
        private int selectedSaveMode;
        /// <summary>
        /// Bound to a radio button. The setter acts only on true, so the false sent when a radio is
        /// unchecked never changes SelectedSaveMode.
        /// </summary>
        public bool IsSaveToOriginal
        {
            get => SelectedSaveMode == 0;
            set { if (value && SelectedSaveMode != 0) SelectedSaveMode = 0; }
        }

        /// <summary>
        /// Same pattern as IsSaveToOriginal, for mode 1.
        /// </summary>
        public bool IsSaveToCustom
        {
            get => SelectedSaveMode == 1;
            set { if (value && SelectedSaveMode != 1) SelectedSaveMode = 1; }
        }

        /// <summary>
        /// Set by BrowseAsync. RestoreAsync refuses to continue in mode 1 while this is empty.
        /// </summary>
        [ObservableProperty]
        private string userInputSavePath = string.Empty;

        /// <summary>
        /// Cleared while the folder picker is open. The attribute re-evaluates BrowseCommand so the
        /// button disables and a second picker cannot open.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(BrowseCommand))]
        private bool isBrowseAllowed = true;
        /// <summary>
        /// Turned off whenever the original location is not selectable, which locks the user into
        /// mode 1.
        /// </summary>
        [ObservableProperty]
        private bool isRadioButtonEnabled = true;


        /// <summary>
        /// The pipe name must match the one the service listens on. The channel is only used later,
        /// by CheckMemorySufficientAsync.
        /// </summary>
        public D052Model(D052Page page)
        {
            this.page = page;
            channel = new RpcChannel("sb_pipe_app2service");
        }

        /// <summary>
        /// 情報画面から渡されたパラメタを受け取る
        /// </summary>
        /// <param name="param">前画面から渡されたパラメタ</param>
        public void Initialize(D051Model.D052NavigationParam param)
        {
            // A null parameter or a null file list leaves all previously stored state as it was.
            if (param != null && param.AllSelectedFiles != null)
            {
                _receivedData = param.AllSelectedFiles;
                _receivedDrive = param.SelectDrive;
                _isRestoreDedicated = param.IsRestoreDedicated;
                _isCanSelectOriginalPath = param.IsCanSelectOriginalPath;
                // A backslash is appended so the stored value reads as a root path, for example
                // "D:" becomes "D:\".
                _receivedTargetDisk = param.TargetDisk + "\\";

                // Forces mode 1 and disables the radios. Returning here skips the re-enable step
                // below.
                if (!_isCanSelectOriginalPath)
                {
                    IsRadioButtonEnabled = false;
                    SelectedSaveMode = 1;
                    return;

                }

                // Re-enables the radios, since an earlier parameter on this same model may have
                // disabled them.
                if (!IsRadioButtonEnabled)
                {
                    IsRadioButtonEnabled = true;
                }
            }
        }
        /// <summary>
        /// Reapplies the radio rules from the stored flag without touching the received data.
        /// Unlike the forced mode 1 case, it leaves SelectedSaveMode as it is when the original
        /// location is allowed.
        /// </summary>
        public void ResetState()
        {
            if (!_isCanSelectOriginalPath)
            {
                IsRadioButtonEnabled = false;
                SelectedSaveMode = 1;
            }
            else
            {
                if (!IsRadioButtonEnabled)
                {
                    IsRadioButtonEnabled = true;
                }
            }
        }

        /// <summary>
        /// A non-numeric string leaves the mode unchanged. There is no range check, so "5" would be
        /// stored as 5.
        /// </summary>
        [RelayCommand]
        public void ChangeConflictMode(string modeStr)
        {
            if (int.TryParse(modeStr, out int mode))
            {
                SelectedConflictMode = mode;
            }
        }

        [RelayCommand]
        public void Back()
        {
            // Without a back entry the command does nothing.
            if (page.Frame.CanGoBack)
                page.Frame.GoBack();
        }

        [RelayCommand(CanExecute = nameof(CanBrowse))]
        public async Task BrowseAsync()
        {
            // Captured before the first await so that both the picker and the error dialog use the
            // same root.
            XamlRoot root = page.Frame.XamlRoot;
            IsBrowseAllowed = false;

            try
            {
                // A null result is treated as cancel and leaves the current path and mode
                // untouched.
                var selectedPath = await CUI_D056.ShowAsync(root);
                if (selectedPath != null)
                {
                    // IsAllowedRestoreFolder shows its own message, so the rejected path is simply
                    // dropped and the previous selection stays.
                    if (!IsAllowedRestoreFolder(selectedPath))
                    {
                        return;
                    }
                    // Picking a folder also switches to mode 1.
                    SelectedSaveMode = 1;
                    UserInputSavePath = selectedPath;
                }
            }
            catch (COMException ex) when (ex.HResult == -2147221247)
            {
                // 何もしない
            }
            catch (Exception ex)
            {
                // Any other failure is shown with its message. The finally block still re-enables
                // browsing.
                ContentDialog errorDialog = new ContentDialog
                {
                    Title = "実行エラー",
                    Content = $"処理中にエラーが発生しました:\n{ex.Message}",
                    CloseButtonText = "OK",
                    XamlRoot = root
                };
                await errorDialog.ShowAsync();
            }
            finally
            {
                // ボタンを再度有効化
                IsBrowseAllowed = true;
            }

        }


        [RelayCommand]
        public async Task RestoreAsync()
        {
            // Checks run in a fixed order: empty path, writability, user SID, then the service
            // check. The first failure shows a dialog and returns before the service is contacted.
            XamlRoot root = page.Frame.XamlRoot;

            // ★別の場所が未選択の条件
            if (SelectedSaveMode == 1 && string.IsNullOrEmpty(UserInputSavePath))
            {
                // The hint to choose the original location appears only when that option is
                // selectable.
                await new OkDialog
                {
                    XamlRoot = root,
                    TitleText = "復元場所確認",
                    MessageText = _isCanSelectOriginalPath
                        ? "復元先のフォルダーを選択していません。「参照」を押して復元先のフォルダーを選択するか、または「元の場所」を選択してください。"
                        : "復元先のフォルダーを選択していません。「参照」を押して復元先のフォルダーを選択してください。"
                }.ShowDialogAsync();
                return;
            }
            // ★別の場所の場合、そのフォルダへ書き込みが可能かどうか（システムドライブの場合、フォルダ生成は不可）
            if (SelectedSaveMode == 1 && !DriveHelper.IsSystemDriveStrict(UserInputSavePath) && !IsDirectoryWritable(UserInputSavePath))
            {
                // For a folder on the system drive the probe is not run, so this check passes.
                await new OkDialog
                {
                    XamlRoot = root,
                    TitleText = "復元場所確認",
                    MessageText = "指定した復元場所は書き込みできないため、復元できません。\n他の復元場所を選択してください。"
                }.ShowDialogAsync();
                return;
            }
            // ★元の場所の場合、ユーザーSIDを取得
            if (SelectedSaveMode == 0)
            {
                // GetUserSid returns null on any failure, which this check catches.
                userSid = GetUserSid();
                if (string.IsNullOrEmpty(userSid))
                {
                    await new OkDialog
                    {
                        XamlRoot = root,
                        TitleText = "復元場所確認",
                        MessageText = "ユーザー情報の取得に失敗したため、「元の場所」へ復元できません。\n「別の場所」を選択し、「参照」を押して復元先のフォルダーを選択してください。"
                    }.ShowDialogAsync();
                    return;
                }
            }

            // ★容量チェック処理
            AS052002Response _response = await CheckMemorySufficientAsync(
                SelectedSaveMode == 1 ? UserInputSavePath : string.Empty,
                _receivedData.Select(f => f.FileSize).ToList(),
                _receivedData.Select(f => f.FileId).ToList(),
                SelectedConflictMode,
                userSid
            );

            // A null response (a failed call or an exception) ends the restore without any dialog
            // from this method.
            if (_response != null)
            {
                // Created up front but only shown in the insufficient-space branch.
                var dialog = new InsufficientSpaceDialog();

                bool isSpaceOk = _response.IsMemorySufficient;  // 容量OK
                bool isDamaged = _response.IsToPathDamaged;       // 書き込み寿命到達
                bool isDc = _response.IsDc;            // AC未接続
                bool isNotPlug = _response.IsDriveNoExist;          // HDDドライブがPCに接続されていない

                // The flags are tested in order and the first true one wins. For example, a reply
                // with IsDc true and IsMemorySufficient false shows only the power dialog.
                if (isNotPlug)
                {
                    await new OkDialog
                    {
                        XamlRoot = page.XamlRoot,
                        TitleText = "復元エラー",
                        MessageText = "復元元ドライブが見つかりません。"
                    }.ShowDialogAsync();

                    return;
                }

                if (isDamaged)
                {
                    await new OkDialog
                    {
                        XamlRoot = page.XamlRoot,
                        TitleText = "復元場所確認",
                        MessageText = "復元先のドライブは書き込み寿命に達しています。別のドライブを復元場所として選択してください。"
                    }.ShowDialogAsync();

                    return;
                }

                if (isDc)
                {
                    await new OkDialog
                    {
                        XamlRoot = page.XamlRoot,
                        TitleText = "電源コードを接続してください",
                        MessageText = "電源コードを未接続のため、バックアップファイルを復元することができません。\n電源コードを接続してから、再度「復元する」を押してください。"
                    }.ShowDialogAsync();

                    return;
                }

                // ★ UI制御（分岐） 容量で足りない場合
                if (!isSpaceOk)
                {
                    // The user stays on this page after closing the dialog.
                    await new CustomModalDialog
                    {
                        Title = "復元エラー",
                        DialogContent = dialog,
                        PrimaryButtonText = "閉じる",
                        ShowCloseButton = true,
                        DialogWidth = 482,
                        IsLightDismissEnabled = false,// 外側タップで閉じない
                        RequestedTheme = page.ActualTheme
                    }.ShowAsync(root);
                }
                // 容量が足りている場合
                else
                {
                    // SavePath is empty for the original location. Files keeps the order of the
                    // received list.
                    var param = new D053NavigationParam
                    {
                        IsRestoreDedicated = _isRestoreDedicated,
                        SavePath = SelectedSaveMode == 1 ? UserInputSavePath : string.Empty,
                        Mode = SelectedConflictMode,
                        Files = _receivedData.Select(f => f.FileId).ToList(),
                        SelectDrive = _receivedDrive,
                        UserSid = userSid,
                    };
                    // The parameter object is handed to the navigated page.
                    page.Frame.Navigate(typeof(D053Page), param);
                }
            }

        }

        /// <summary>
        /// sizes and fileIds come from the same list in the same order, so index i of each
        /// describes the same file. Returns null on any failure.
        /// </summary>
        public async Task<AS052002Response> CheckMemorySufficientAsync(
            string savePath,
            List<long> sizes,
            // itemid（restore_list.file_id と対応）
            List<long> fileIds,
            int mode, string sid
        )
        {
            try
            {
                // 通信用オブジェクトを生成して渡す
                var req = new AS052002Request
                {
                    TargetVolumn = _receivedDrive,
                    SavePath = savePath,
                    Mode = mode,
                    Sid = sid ?? string.Empty,
                };
                // Both lists are appended in matching order so that the service can pair each size
                // with its id.
                req.FileSizeList.AddRange(sizes);
                req.FileIdList.AddRange(fileIds);


                // The helper runs the call on a client from the channel and reports success
                // separately from the response.
                var result = await ServiceCallUiHelper.ExecuteAsync(
                        channel,
                        client => client.AS052002Async(req).ResponseAsync,
                        page.XamlRoot);

                if (!result.IsSuccess || result.Response == null)
                {
                    return null;
                }

                // The latest successful reply is also kept in a field.
                reply = result.Response;

                return reply;
            }
            catch (Exception ex)
            {
                // Exceptions are logged to trace only. The null return makes the caller stop
                // silently.
                Trace.WriteLine("RPC Error: " + ex.Message);
                return null;
            }

        }

        /// <summary>
        /// userSidの取得
        /// </summary>
        private string GetUserSid()
        {
            try
            {
                // If User is null, the access throws and the method falls through to return null.
                return System.Security.Principal.WindowsIdentity.GetCurrent().User.Value;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message ?? "");
            }
            return null;
        }

        /// <summary>
        /// 書き込み確認
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public static bool IsDirectoryWritable(string dirPath)
        {
            // Existence is checked first, then a file is actually created, because only a real
            // create proves write access. Any exception counts as not writable.
            try
            {
                // フォルダなければそもそも書き込めない
                if (!Directory.Exists(dirPath))
                {
                    return false;
                }
                // 一時ファイル作れるか
                string tempFile = Path.Combine(dirPath, Guid.NewGuid().ToString("N") + ".tmp");
                // CreateNew fails if the name already exists. The GUID in "N" form gives a new
                // 32-hex-digit name, so the probe never reuses an existing file.
                using (var fs = new FileStream(tempFile,
                    FileMode.CreateNew,
                    FileAccess.Write,
                    FileShare.None,
                    bufferSize: 1,
                    FileOptions.DeleteOnClose))
                {
                    // Returning inside the using block disposes the stream, and DeleteOnClose then
                    // removes the probe file.
                    return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 送信リクエストするための型。
        /// </summary>
        public class D053NavigationParam
        {
            public bool IsRestoreDedicated { get; set; }
            /// <summary>
            /// The defaults give the next page non-null empty values when a field is left unset.
            /// </summary>
            public string SavePath { get; set; } = string.Empty;
            public int Mode { get; set; }
            public List<long> Files { get; set; } = new();
            public string SelectDrive { get; set; } = string.Empty;
            public string UserSid { get; set; } = string.Empty;
        }
        /// <summary>
        /// Returns false and shows a message for system and other users' folders. Paths are
        /// normalized and lowercased before comparison. Example: with the Windows folder at
        /// C:\Windows, "C:\Windows\Temp" becomes "c:\windows\temp", starts with "c:\windows\", and
        /// is rejected. "C:\WindowsOld" passes, because a match needs either equality or the
        /// trailing backslash.
        /// </summary>
        public bool IsAllowedRestoreFolder(string folderPath)
        {
            // ユーザー名をフォルダ名に含むかどうかだが、文字列を比較すると仕様書以外になる場合があるため、
            // 完全一致 or 指定パス配下の場合はNG

            bool IsUnderOrEqual(string x, string y) =>
                x == y || x.StartsWith(y + @"\");

            // Blank or whitespace input is rejected with no dialog.
            if (string.IsNullOrWhiteSpace(folderPath))
            {
                return false;
            }

            // GetFullPath resolves relative segments, and the trailing backslash is trimmed so
            // that "D:\Data\" and "D:\Data" compare equal. A drive root such as "C:\" becomes
            // "c:".
            try
            {
                // 例: Case.1 \\server\share\folder/.. を解釈してフルパス化
                string path = Path.GetFullPath(folderPath.Replace("¥", "\\"))
                                  .TrimEnd('\\').ToLowerInvariant();

                // Every reference path is trimmed and lowercased the same way as the input, so
                // comparisons ignore case.
                string sysDrive = DriveHelper.GetSystemDrivePath().TrimEnd('\\').ToLowerInvariant();
                string windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows).TrimEnd('\\').ToLowerInvariant();
                string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).TrimEnd('\\').ToLowerInvariant();
                string programFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86).TrimEnd('\\').ToLowerInvariant();
                string userSelfProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile).TrimEnd('\\').ToLowerInvariant();
                string userRootProfile = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile))?.FullName
                                            .TrimEnd('\\').ToLowerInvariant() ?? sysDrive + @"\users";
                string pData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).TrimEnd('\\').ToLowerInvariant();

                // ドライブ直下の apsetup / mavp フォルダー
                string apSetup = sysDrive + @"\apsetup";
                // These two folders, like users and ProgramData, are blocked only by exact match,
                // so their subfolders are allowed.
                string mavp = sysDrive + @"\mavp";

                // ★Step‑1: Windows / Program Files 配下は不可
                if (IsUnderOrEqual(path, windows) ||
                    IsUnderOrEqual(path, programFiles) ||
                    IsUnderOrEqual(path, programFilesX86))
                {
                    // Folders inside or equal to these three system folders are refused.
                    new OkDialog
                    {
                        XamlRoot = page.XamlRoot,
                        TitleText = "復元場所確認",
                        MessageText = "このフォルダーは使用できません。他の復元場所を選択してください。"
                    }.ShowDialogAsync();
                    return false;
                }

                // ★Step‑2: 小文字化したパス文字列で比較
                //    -- ① 自分以外のユーザープロファイル配下は除外
                if (path.StartsWith(userRootProfile + @"\") &&
                    !IsUnderOrEqual(path, userSelfProfile))
                {
                    new OkDialog
                    {
                        XamlRoot = page.XamlRoot,
                        TitleText = "復元場所確認",
                        MessageText = "このフォルダーは使用できません。他の復元場所を選択してください。"
                    }.ShowDialogAsync();
                    return false;
                }

                // ② Users、ProgramData などそのものがターゲットになっていたら
                if (path == userRootProfile || path == pData || path == apSetup || path == mavp)
                {
                    // Exact equality only: "c:\programdata\x" passes this step.
                    new OkDialog
                    {
                        XamlRoot = page.XamlRoot,
                        TitleText = "復元場所確認",
                        MessageText = "このフォルダーは使用できません。他の復元場所を選択してください。"
                    }.ShowDialogAsync();

                    return false;
                }

                // Reached only when no rule matched.
                return true;
            }
            catch
            {
                // Any exception from path handling, such as invalid characters passed to
                // GetFullPath, ends in a generic message and false.
                new OkDialog
                {
                    XamlRoot = page.XamlRoot,
                    TitleText = "復元場所確認",
                    MessageText = "この復元場所は使用できません。他の復元場所を選択してください。"
                }.ShowDialogAsync();
                // パス処理中に何か失敗した場合も安全側に倒す
                return false;
            }
        }

        // ---  Relay Command ヘルパ ---
        private bool CanBrowse() => IsBrowseAllowed;
    }

}
