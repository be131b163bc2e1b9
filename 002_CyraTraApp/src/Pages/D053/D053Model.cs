/*
 * Drives a restore progress screen over a duplex gRPC stream on a named-pipe RpcChannel.
 * InitializeAsync copies the navigation parameters into fields and starts StartRestoreAndListen.
 * That method sends one full AS053003 request, then reads progress responses into the bound
 * properties and answers locked-file prompts with Retry or Skip. On completion it may show a
 * conflict dialog and run a second AS053004 stream through StartSameNameFileProcessAndListen, then
 * navigates to D054. While the RequestCancel confirmation dialog is open, the receive loop waits
 * on a shared TaskCompletionSource. Dispose cancels the shared token and releases both calls and
 * the channel.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input; // RelayCommand用
using Grpc.Core;
using Microsoft.UI.Xaml.Controls; // ContentDialog用
using CyraTra.App.Controls;
using CyraTra.App.Helpers;
using CyraTra.App.Pages.D053.Controls;
using CyraTra.App.Pages.D054;
using CyraTra.AppUI.D057;
using CyraTra.AppUI.D057.ViewModels;
using CyraTra.AppUI.D059;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace CyraTra.App.Pages.D053
{
    public partial class D053Model : ObservableObject, IDisposable
    {
        /// <summary>
        /// Complement of ProgressValue, e.g. 0.25 gives 0.75; NotifyPropertyChangedFor on
        /// progressValue raises its change notification whenever progress changes.
        /// </summary>
        public double InverseProgressValue => 1.0 - ProgressValue;
        /// <summary>
        /// Its token is passed to both response-stream reads; Dispose cancels it so a pending read
        /// in either loop stops.
        /// </summary>
        private readonly CancellationTokenSource _cts = new();

        // 復元対象のファイルリスト
        private List<long> _files { get; set; } = new();

        /// <summary>
        /// Supplies the Frame whose XamlRoot hosts every dialog, the theme for the cancel dialog,
        /// and the Frame used to navigate to D054.
        /// </summary>
        private D053Page page;
        private string _savePath = string.Empty;
        /// <summary>
        /// Forwarded unchanged as Mode in the first AS053003 request.
        /// </summary>
        private int _mode = 0;
        /// <summary>
        /// Sent as TargetVolumn in both the AS053003 and AS053004 requests and passed on to D054 as
        /// SelectDrive.
        /// </summary>
        private string _receivedDrive = string.Empty;
        /// <summary>
        /// Only carried through to D054NavigationParam.
        /// </summary>
        private bool _isRestoreDedicated = false;
        /// <summary>
        /// Sent as Sid in the first AS053003 request.
        /// </summary>
        private string _userSid = string.Empty;
        /// <summary>
        /// One channel serves both streaming calls; it is created in the constructor and disposed
        /// in Dispose.
        /// </summary>
        private RpcChannel channel;

        // 双方向ストリーミングコール
        private AsyncDuplexStreamingCall<AS053003Request, AS053003Response>? _as053003Call;
        /// <summary>
        /// Set only by StartSameNameFileProcessAndListen and otherwise touched only by Dispose.
        /// </summary>
        private AsyncDuplexStreamingCall<AS053004Request, AS053004Response>? _as053004Call;
        /// <summary>
        /// Non-null while the cancel confirmation dialog is open; the receive loop awaits its Task
        /// before handling each response, so no progress update or prompt is processed until the
        /// user decides.
        /// </summary>
        private TaskCompletionSource<bool>? _cancelConfirmationTcs;
        /// <summary>
        /// Set on the first completion response; it turns RequestCancel into a no-op and makes
        /// later completion responses be ignored.
        /// </summary>
        private bool _isRestoreCompleted;

        /// <summary>
        /// Only stores the page and opens the channel; no call is made until InitializeAsync runs.
        /// </summary>
        public D053Model(D053Page page)
        {
            this.page = page;
            channel = new RpcChannel("sb_pipe_app2service");
        }


        /// <summary>
        /// Fraction from 0 to 1, not a percentage; it starts at 0.01 and InitializeAsync resets it
        /// to 0.01 again.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(InverseProgressValue))]
        private double progressValue = 0.01;
        [ObservableProperty]
        private string statusText = "準備中...";

        [ObservableProperty]
        private string statusMessage = "復元の準備をしています…";

        [ObservableProperty]
        private bool isCancelEnabled = true;

        /// <summary>
        /// Passed to Frame.Navigate when leaving for D054Page after completion or cancellation.
        /// </summary>
        public class D054NavigationParam
        {
            public bool IsRestoreDedicated { get; set; }
            public string SelectDrive { get; set; } = string.Empty;
        }

        /// <summary>
        /// 処理開始
        /// </summary>
        public async Task InitializeAsync(D052.D052Model.D053NavigationParam param)
        {
            // With a null param nothing is sent and the page stays on its initial "preparing"
            // texts.
            if (param != null)
            {
                _savePath = param.SavePath;
                _mode = param.Mode;
                _files = param.Files;
                ProgressValue = 0.01; // 初期化
                _receivedDrive = param.SelectDrive;
                _isRestoreDedicated = param.IsRestoreDedicated;
                _userSid = param.UserSid;

                Trace.WriteLine("Get Drive :  " + _receivedDrive);
                // 処理開始とともにSubscribeをスタート
                await StartRestoreAndListen(_files, _savePath, _mode);
            }
        }

        /// <summary>
        /// Disposeメソッドでリソース解放 (ストリームを閉じる)
        /// </summary>
        public void Dispose()
        {

            // Order matters: cancelling the token first stops pending reads, and completing the
            // confirmation source releases a loop blocked on it; only then are both calls and the
            // channel disposed. Any exception is only traced.
            try
            {
                _cts.Cancel();
                _cancelConfirmationTcs?.TrySetResult(true);
                _as053003Call?.Dispose();
                _as053004Call?.Dispose();
                channel?.Dispose();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Error during Dispose: {ex.Message}");
            }
        }

        /// <summary>
        /// 中断ボタンの処理
        /// </summary>
        [RelayCommand]
        private async Task RequestCancel()
        {
            // Ignored while a dialog is already open, after completion, or once cancel has been
            // disabled.
            if (_cancelConfirmationTcs is not null ||
                _isRestoreCompleted ||
                !IsCancelEnabled)
            {
                return;
            }

            // Without a XamlRoot no dialog can be shown, so no cancel request is sent.
            var xamlRoot = page?.Frame?.XamlRoot;
            if (xamlRoot is null)
            {
                return;
            }

            // RunContinuationsAsynchronously keeps the receive loop awaiting this task from
            // resuming inline inside the TrySetResult call in the finally block.
            var confirmationTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _cancelConfirmationTcs = confirmationTcs;

            try
            {
                // 復元中断の確認ダイアログを表示
                var dialogContent = new InsufficientSpaceDialog();
                // Primary means stop the restore and Secondary means continue; the light-dismiss
                // and close buttons are off, so only those two outcomes occur.
                var dialog = new CustomModalDialog()
                {
                    Title = "復元キャンセル",
                    DialogContent = dialogContent,
                    PrimaryButtonText = "復元中止",
                    SecondaryButtonText = "復元続行",
                    ShowCloseButton = false,
                    IsLightDismissEnabled = false,
                    RequestedTheme = page.ActualTheme
                };

                var dialogResult = await dialog.ShowAsync(xamlRoot);
                // Continuing sends nothing; the finally block still releases the paused receive
                // loop.
                if (dialogResult == DialogResult.Secondary)
                {
                    return;
                }

                // Re-checked because completion may have been reached while the dialog was open.
                if (_isRestoreCompleted)
                {
                    return;
                }

                StatusText = "キャンセル処理中...";

                // AS053003 に対してキャンセル要求を送信
                var cancelReq = new AS053003Request
                {
                    UserAction = AS053003Request.Types.UserAction.Cancel
                };

                // The cancel goes out as one more request on the same AS053003 stream. Errors
                // showing the stream has already ended or been disposed are traced and dropped,
                // not raised.
                if (_as053003Call is not null)
                {
                    try
                    {
                        await _as053003Call.RequestStream.WriteAsync(cancelReq);
                    }
                    catch (RpcException ex) when (ex.StatusCode is StatusCode.Cancelled or StatusCode.Unavailable or StatusCode.Unknown)
                    {
                        Trace.WriteLine($"復元キャンセルしたまたは既に完了、キャンセル無視: {ex.StatusCode}");
                    }
                    catch (HttpIOException ex)
                    {
                        Trace.WriteLine($"復元既に完了、キャンセル要求は無視: {ex.Message}");
                    }
                    catch (ObjectDisposedException ex)
                    {
                        Trace.WriteLine($"復元既に完了、キャンセル要求は無視: {ex.Message}");
                    }
                }
            }
            finally
            {
                // The field is cleared only if it still holds this dialog's source; the source is
                // then completed so the receive loop resumes.
                if (ReferenceEquals(_cancelConfirmationTcs, confirmationTcs))
                {
                    _cancelConfirmationTcs = null;
                }

                confirmationTcs.TrySetResult(true);
            }
        }

        /// <summary>
        /// バックアップ処理開始と進捗受信ループ
        /// </summary>
        public async Task StartRestoreAndListen(List<long> files, string savePath, int mode)
        {
            // Captured once and reused for every dialog shown by this method and by the same-name
            // flow.
            var xamlRoot = page.Frame.XamlRoot;
            bool shouldNavigateToD054 = false;
            //Progress初期化
            _isRestoreCompleted = false;
            IsCancelEnabled = true;
            try
            {
                // On failure the method returns with shouldNavigateToD054 still false, so the
                // finally block only disables cancel and the page stays put.
                var response = await ServiceCallUiHelper.CreateDuplexStreamingCallAsync(
            channel,
            client => client.AS053003(),
            xamlRoot);

                if (!response.IsSuccess || response.Response is null)
                {
                    Trace.WriteLine(response.Exception?.Message);
                    return;
                }

                _as053003Call = response.Response;

                // 初回リクエスト送信
                var req = new AS053003Request
                {
                    SavePath = savePath,
                    Mode = mode,
                    UserAction = AS053003Request.Types.UserAction.None,
                    TargetVolumn = _receivedDrive,
                    Sid = _userSid
                };

                // Only this first request carries path, mode, drive, SID and file IDs; every later
                // request on this stream sets just UserAction.
                req.FileIdList.AddRange(files);
                await _as053003Call.RequestStream.WriteAsync(req);

                // Reads until the server ends the stream, _cts is cancelled, or the completion
                // branch breaks out.
                var responseStream = _as053003Call.ResponseStream.ReadAllAsync(_cts.Token);
                await using var enumerator = responseStream.GetAsyncEnumerator();

                while (await enumerator.MoveNextAsync())
                {
                    var resp = enumerator.Current;

                    // Blocks here while the cancel dialog is open; the response already read is
                    // handled only after the user chooses.
                    if (_cancelConfirmationTcs is { } cancelTask)
                    {
                        await cancelTask.Task;
                    }
                    // 進捗更新
                    if (resp.Progress != null)
                    {
                        // Processed is a percentage, e.g. 45 becomes 0.45.
                        ProgressValue = resp.Progress.Processed / 100.0;

                        // 表示テキストの更新ロジック
                        if (!string.IsNullOrEmpty(resp.Progress.FolderName))
                        {
                            StatusText = $"{resp.Progress.FolderName} に {resp.Progress.FilesNum} 個のファイルを復元しています...";
                        }
                        else
                        {
                            StatusText = "処理中";
                        }

                        // Switches the message from "preparing" at 10 percent or more; nothing in
                        // the shown code switches it back.
                        if (resp.Progress.Processed >= 10)
                        {
                            StatusMessage = "ファイルを復元しています...";
                        }
                    }


                    // The server is paused on a locked file and waits for one reply; continue
                    // means the same response is not also checked for completion.
                    if (resp.IsWaitingForUser)
                    {
                        // 1. 状況を解析
                        string fileName = resp.LockedFilePath ?? "Unknown File";
                        var userAction = AS053003Request.Types.UserAction.None;

                        // 2. ダイアログ表示（リトライしますか？ はい/いいえ）
                        var retry = await UI_D059.ShowAsync(
                            xamlRoot,
                            fileName,
                            "使用中のファイル",
                            "使用中のファイル",
                            $"ファイルが開かれているため復元できません。\nファイルを閉じてから再試行してください。"
                        );

                        // 4. サーバーへ返答
                        
                        if (retry)
                        {
                            userAction = AS053003Request.Types.UserAction.Retry;
                        }
                        else
                        {
                            userAction = AS053003Request.Types.UserAction.Skip; //復号化で再度暗号化ファイルかどうか確認する
                        }
                        var waitForUserReq = new AS053003Request
                        {
                            UserAction = userAction
                        };



                        // Choosing to close the dialog without retrying sends Skip, so the server
                        // always gets a reply.
                        await _as053003Call.RequestStream.WriteAsync(waitForUserReq);
                        continue;
                    }

                    // 完了判定
                    if (resp.IsCompleted)
                    {
                        // A repeated completion response is skipped and the loop keeps reading.
                        if (_isRestoreCompleted)
                        {
                            continue;
                        }

                        _isRestoreCompleted = true;
                        // Disabling cancel here keeps RequestCancel from writing to the stream
                        // while conflicts are being resolved or the stream is being closed.
                        IsCancelEnabled = false;

                        // ★サーバーから同名ファイルリストが届いている場合は処理を開始する
                        if (resp.FileList != null && resp.FileList.Count > 0)
                        {
                            StatusText = "同名ファイルの処理を準備しています...";

                            // 1. ViewModel生成
                            var conflictItems = new List<(long FileId, FileConflictItem Item)>();

                            // Left holds the FileReal* fields and Right the FileOriginal* fields.
                            // DateTime.Parse throws on an unparseable date, which lands in the
                            // general catch: an error dialog is shown and there is no navigation.
                            foreach (var x in resp.FileList)
                            {
                                var saveFileItem = new FileConflictItem
                                {
                                    GroupName = System.IO.Path.GetFileName(x.FileOriginalPath),
                                    Left = new FileSideInfo
                                    {
                                        Size = x.FileRealSize,
                                        Modified = DateTime.Parse(x.FileRealDate),
                                        Path = x.FileRealPath
                                    },
                                    Right = new FileSideInfo
                                    {
                                        Size = x.FileOriginalSize,
                                        Modified = DateTime.Parse(x.FileOriginalDate),
                                        Path = x.FileOriginalPath
                                    },
                                    SelectLeft = false,
                                    SelectRight = false,
                                };

                                // The FileId stays paired with its item because the dialog only
                                // receives the items; the selections are read back from these same
                                // objects afterwards.
                                conflictItems.Add((x.FileId, saveFileItem));
                            }

                            // 2. 処理結果を受け取る

                            var conflictItemList = conflictItems.Select(x => x.Item).ToList();

                            int itemCount = conflictItemList.Count;
                            // E.g. three conflicts give the title "3 件のファイルの競合（ファイルの復元）".
                            string title = $"{itemCount} 件のファイルの競合（ファイルの復元）";

                            string rightTitle = "復元先の場所のファイル";

                            var result = await CUI_D057.ShowAsync(
                                xamlRoot,
                                conflictItemList,
                                title,
                                "バックアップファイル",
                                rightTitle);


                            // A null result skips the AS053004 stream entirely, but the AS053003
                            // stream is still completed and the page still navigates to D054.
                            if (result is not null)
                            {
                                var replies = new List<AS053004Request.Types.SameNameFileEntity>();

                                foreach (var item in conflictItems)
                                {
                                    var fileId = item.FileId;
                                    var file = item.Item;

                                    // 選択肢の決定
                                    int processMethod = 0;
                                    // Mapping: left only gives 1, right only gives 2, both give 3,
                                    // neither gives 4. E.g. an item with only SelectRight checked
                                    // is sent as 2.
                                    if (file.SelectLeft == true && file.SelectRight == false)
                                    {
                                        processMethod = 1; // 1. バックアップ用ファイル上書き
                                    }
                                    else if (file.SelectLeft == false && file.SelectRight == true)
                                    {
                                        processMethod = 2; // 2. 復元先ファイル上書き
                                    }
                                    else if (file.SelectLeft == true && file.SelectRight == true)
                                    {
                                        processMethod = 3; // 3. 両方を残す
                                    }
                                    else //(selectLeft == false && selectRight == false)
                                    {
                                        processMethod = 4; //４：両方を破棄、４以上：バグとして破棄扱い
                                    }

                                    replies.Add(new AS053004Request.Types.SameNameFileEntity
                                    {
                                        FileId = fileId,
                                        ProcessMethod = processMethod
                                    });
                                }

                                // デバッグ表示
                                foreach (var reply in replies)
                                {
                                    Trace.WriteLine($"ID: {reply.FileId}, Op: {reply.ProcessMethod}");
                                }

                                // Unlike the first AS053003 request, this one carries the drive
                                // and one entry per conflicting file ID with its chosen method.
                                var req04 = new AS053004Request();
                                req04.TargetVolumn = _receivedDrive;
                                req04.UserAction = AS053004Request.Types.UserAction.None;
                                req04.SameNameFileList.AddRange(replies);

                                Trace.WriteLine($"[D053] Start same-name flow. rootNull={xamlRoot is null}, sameNameCount={replies.Count}");
                                // Awaited in full before the AS053003 stream is closed. Its own
                                // errors are caught inside it, so this method still goes on to
                                // complete the stream and navigate.
                                await StartSameNameFileProcessAndListen(req04, xamlRoot);
                            }
                            else
                            {
                                Trace.WriteLine("ユーザーキャンセル");

                            }
                            conflictItems = null;
                        }

                        // The field is cleared before the await, so a late RequestCancel sees null
                        // and writes nothing to a stream that is being completed.
                        var call = _as053003Call; // ローカル変数へ退避

                        _as053003Call = null; // ★先に null にして再入防止

                        if (call is not null)
                        {
                            // Ends the request side of the stream; the response side is not read
                            // again because of the break below.
                            await call.RequestStream.CompleteAsync();
                        }

                        // Set to 0.99 rather than 1.0 just before navigation.
                        ProgressValue = 0.99;
                        StatusText = "復元完了";
                        shouldNavigateToD054 = true;
                        break;
                    }
                }
            }
            catch (RpcException ex) when (ex.StatusCode is StatusCode.Cancelled or StatusCode.Unavailable)
            {
                // Cancelled and Unavailable count as a user cancellation: a status is shown and
                // navigation to D054 still happens.
                StatusText = "復元がキャンセルされました。";
                Trace.WriteLine("Restore operation cancelled by user.");
                shouldNavigateToD054 = true;
            }
            catch (Exception ex)
            {
                // Any other failure shows the transport error dialog and leaves the page without
                // navigating.
                await ServiceCallUiHelper.ShowTransportErrorAsync(ex, xamlRoot);
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on every exit path, so the cancel command is disabled once this method
                // returns.
                IsCancelEnabled = false;
                if (shouldNavigateToD054)
                {
                    var navParam = new D054NavigationParam
                    {
                        IsRestoreDedicated = _isRestoreDedicated,
                        SelectDrive = _receivedDrive
                    };

                    // The page or its Frame may be gone by now; navigation is then skipped and
                    // only traced.
                    var frame = page?.Frame;
                    if (frame is not null)
                    {
                        frame.Navigate(typeof(D054.D054Page), navParam);
                    }
                    else
                    {
                        Trace.WriteLine("D053: Frame is null, skip navigation to D054.");
                    }
                }
            }
        }

        /// <summary>
        /// Second stream, used for same-name conflicts. It sends the prepared request, answers
        /// locked-file prompts with Retry or Skip, and closes its request side on IsComplete.
        /// Cancelled or Unavailable statuses end it silently; other errors show the transport error
        /// dialog and set StatusText, which the caller then overwrites with the completion text.
        /// </summary>
        public async Task StartSameNameFileProcessAndListen(AS053004Request req, Microsoft.UI.Xaml.XamlRoot xamlRoot)
        {
            try
            {
                Trace.WriteLine($"[D053] Enter StartSameNameFileProcessAndListen. rootNull={xamlRoot is null}");

                var response = await ServiceCallUiHelper.CreateDuplexStreamingCallAsync(
                    channel,
                    client => client.AS053004(),
                    xamlRoot);

                if (!response.IsSuccess || response.Response is null)
                {
                    Trace.WriteLine(response.Exception?.Message);
                    return;
                }

                _as053004Call = response.Response;

                await _as053004Call.RequestStream.WriteAsync(req);

                var responseStream = _as053004Call.ResponseStream.ReadAllAsync(_cts.Token);
                await using var enumerator = responseStream.GetAsyncEnumerator();

                while (await enumerator.MoveNextAsync())
                {
                    var resp = enumerator.Current;

                    // There is no continue here, so a response that is both waiting and complete
                    // is answered first and then closes the stream.
                    if (resp.IsWaitingForUser)
                    {
                        // ここでダイアログ表示 ...
                        string fileName256 = resp.LockedFilePath ?? "Unknown File";
                        var userAction = AS053004Request.Types.UserAction.None;

                        var retry = await UI_D059.ShowAsync(
                            xamlRoot,
                            fileName256,
                            "使用中のファイル",
                            "使用中のファイル",
                            $"ファイルが開かれているため復元できません。\nファイルを閉じてから再試行してください。"
                        );

                        if (retry)
                        {
                            userAction = AS053004Request.Types.UserAction.Retry;
                        }
                        else
                        {
                            userAction = AS053004Request.Types.UserAction.Skip; //復号化で再度暗号化ファイルかどうか確認する
                        }
                        var waitForUserReq = new AS053004Request
                        {
                            UserAction = userAction
                        };

                        await _as053004Call.RequestStream.WriteAsync(waitForUserReq);
                    }

                    // Completing the request side and breaking is the only normal exit; otherwise
                    // the loop ends when the server closes the stream or _cts is cancelled.
                    if(resp.IsComplete)
                    {
                        await _as053004Call.RequestStream.CompleteAsync();
                        break;
                    }
                }
            }
            catch (RpcException ex) when (ex.StatusCode is StatusCode.Cancelled or StatusCode.Unavailable)
            {
            }
            catch (Exception ex)
            {
                await ServiceCallUiHelper.ShowTransportErrorAsync(ex, xamlRoot);
                StatusText = $"Error: {ex.Message}";
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Shows a plain retry/skip ContentDialog with Retry as the default button and returns the
        /// raw ContentDialogResult; a null XamlRoot throws ArgumentNullException before any dialog
        /// is built.
        /// </summary>
        public async Task<Microsoft.UI.Xaml.Controls.ContentDialogResult> ShowUserActionDialog(Microsoft.UI.Xaml.XamlRoot xamlRoot, string title, string message)
        {
            if (xamlRoot == null)
            {
                throw new ArgumentNullException(nameof(xamlRoot), "XamlRoot cannot be null");
            }

            var dialog = new Microsoft.UI.Xaml.Controls.ContentDialog
            {
                XamlRoot = xamlRoot,
                Title = title,
                Content = message,
                PrimaryButtonText = "再試行",
                SecondaryButtonText = "スキップ", //スキップは無視するやつ
                DefaultButton = Microsoft.UI.Xaml.Controls.ContentDialogButton.Primary
            };

            return await dialog.ShowAsync();
        }
    }
}
