using Microsoft.Data.Sqlite;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using CyraTra.Common.Util;
using CyraTra.Restore.Constants;
using CyraTra.Restore.Managers;
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Directory = System.IO.Directory;
using System.Threading;
using System.Threading.Tasks;

namespace CyraTra.Restore.Services
{
    public class SameNameFileProcess
    {
        private RestoreHistory _RestHistory = RestoreHistory.Instance;
        public SameNameFileProcess() { }

        /// <summary>
        /// Runs one same-name restore pass on its own connection and transaction. It ends by
        /// setting state.IsCompleted, with ErrorMessage set on failure or cancel. The caller polls
        /// state and answers lock prompts through PendingUserAction and UserSignal.
        /// </summary>
        public async Task Execute(SameNameFileProcessTaskState state, CancellationToken ct, SameNameFileProcessReq req)
        {
            // API呼び出しごとに新しい接続を作成
            var db = new Common.DB.Service.ServiceDatabase(AppContext.BaseDirectory);
            using var connection = db.CreateConnection();
            connection.Open();
            using var transaction = connection.BeginTransaction();
            var manager = new ServiceManager(db, transaction);

            // Every path inside returns or breaks, so the body runs once. Only the break on the
            // all-skipped case reaches the log save and final commit below.
            while (true)
            {
                try
                {
                    // req.TargetVolumnが設定無しの場合はサービスDBから
                    string targetVolumn;
                    // An explicit volume in the request takes priority over the backup config in
                    // the service DB.
                    if (string.IsNullOrEmpty(req.TargetVolumn))
                    {
                        var config = manager.GetBackupConfig();
                        if (string.IsNullOrEmpty(config.TargetVolumn))
                        {
                            _RestHistory.AddLogToBuf(new SBRestoreCore.Models.Internal.RestoreHistoryItem(
                                RestoreHistory.LogLevel.Error,
                                "復元元ドライブ名が取得できませんでした。",
                                DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                            return;
                        }
                        targetVolumn = config.TargetVolumn;
                    }
                    else
                    {
                        targetVolumn = req.TargetVolumn;
                    }

                    // The response object is only filled in here and is never returned to the
                    // caller; the outcome is reported through state.
                    var response = new SameNameFileProcessResp() { IsRestoreSuccess = false };
                    // 復元先ドライブのルートを保存するため
                    string? fromPath = null;
                    // 復元先ドライブをtempファイルを保存するため
                    string? toPath = null;
                    // Folder name relative to the destination drive root. The whole folder is
                    // deleted in the outer finally.
                    string tempPath = ".restore_tmp";
                    // 上書き対象のfileの集合
                    var overList = new List<long>();
                    // numに変更対象のfileの集合
                    var changeNumList = new List<long>();
                    // スキップ対象のfileの集合
                    var skipList = new List<long>();

                    try
                    {
                        // Overwrite ids go into overList and changeNumList, and Skip ids go into
                        // overList and skipList. Any other ProcessMethod value is ignored, so
                        // overList holds every id that is handled.
                        foreach (var item in req.SameNameFileList)
                        {
                            if (item.ProcessMethod == (int)SameNameFileProcessMethod.Overwrite)
                            {
                                overList.Add(item.FileId);
                                changeNumList.Add(item.FileId);
                            }
                            else if (item.ProcessMethod == (int)SameNameFileProcessMethod.Skip)
                            {
                                overList.Add(item.FileId);
                                skipList.Add(item.FileId);
                            }
                        }
                        // すべてスキップする場合
                        if (overList.Count == 0)
                        {
                            response.IsRestoreSuccess = true;
                            state.IsCompleted = true;
                            break;
                        }

                        // 同名ファイルの処理
                        var restTarget = manager.GetRestoreTargetFile(overList, changeNumList, skipList);
                        // The Overwrite key fills the overwrite pass, and the Skip key fills the
                        // numbered-name pass.
                        restTarget.TryGetValue((int)SameNameFileProcessMethod.Overwrite, out var overWriteList);
                        restTarget.TryGetValue((int)SameNameFileProcessMethod.Skip, out var numToList);
                        // A missing key gives an empty list, so the loops below simply do nothing.
                        overWriteList ??= new List<RestoreTarget>();
                        numToList ??= new List<RestoreTarget>();

                        // 復元処理する対象がひとつもなければ完了扱いにする
                        if (overWriteList.Count == 0 && numToList.Count == 0)
                        {
                            state.IsCompleted = true;
                        }

                        // The temp folder is placed on the root of the first target path. For
                        // example, "D:\docs\a.txt" gives "D:\", so the temp folder is
                        // "D:\.restore_tmp".
                        if (overWriteList.Count != 0 && !string.IsNullOrEmpty(overWriteList[0].ToPath))
                        {
                            fromPath = Path.GetPathRoot(overWriteList[0].ToPath);
                        }
                        else if(numToList.Count != 0 && !string.IsNullOrEmpty(numToList[0].ToPath))
                        {
                            fromPath = Path.GetPathRoot(numToList[0].ToPath);
                        }
                        if (string.IsNullOrEmpty(fromPath))
                        {
                            _RestHistory.AddLogToBuf(new SBRestoreCore.Models.Internal.RestoreHistoryItem(
                                RestoreHistory.LogLevel.Error,
                                "復元先ドライブが見つかりません。",
                                DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                            state.ErrorMessage = $"対象ファイルは空または復元先の場所は異常";
                            state.IsCompleted = true;
                        }

                        // 復元先ドライブに一時フォルダ作成
                        toPath = Path.Combine(fromPath, tempPath);

                        // CreateDirectory does nothing if the folder already exists. The temp copy
                        // stays on the same drive as its final target.
                        var tempDirInfo = Directory.CreateDirectory(toPath);
                        tempDirInfo.Attributes |= FileAttributes.Hidden; // 隠し属性を付与

                        string tempFilePath;
                        long tempState;

                        // overwriteの復元
                        foreach (var item in overWriteList)
                        {
                            // Status 3 means failed, and such rows are not retried. Rows with no
                            // ToPath get no file IO.
                            if (item.status == 3) continue;
                            if (string.IsNullOrEmpty(item.ToPath)) continue; // skip them. so don't IO process.

                            if (!File.Exists(item.FromPath))
                            {
                                _RestHistory.AddLogToBuf(new SBRestoreCore.Models.Internal.RestoreHistoryItem(
                                    RestoreHistory.LogLevel.Info,
                                    "復元元ファイル(" + item.FromPath + ")が見つかりません。",
                                    DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                                // A missing source is recorded as failed and the loop moves on to
                                // the next file.
                                item.status = 3;
                                manager.UpdateRestoreFile(item);
                                continue;
                            }
                            // Temp names are the file id, so files with the same name do not
                            // collide. Overwriting lets a stale temp file from an earlier run be
                            // replaced.
                            tempFilePath = Path.Combine(toPath, item.file_id.ToString()); // 一時ファイルのパス

                            tempState = 0;
                            try
                            {
                                // 一時ファイルでコピーして保存本番ファイル名に書き換える
                                File.Copy(item.FromPath, tempFilePath, true);

                                string? toDirectory = Path.GetDirectoryName(item.ToPath);
                                if (!string.IsNullOrEmpty(toDirectory) && !Directory.Exists(toDirectory))
                                {
                                    Directory.CreateDirectory(toDirectory);
                                }

                                // Retries the overwrite until it stops returning LOCKED. The user
                                // can pick Skip, or the token can cancel, and either ends the
                                // loop.
                                while (true)
                                {
                                    // Returning here skips the commit. The outer finally still
                                    // removes the temp folder.
                                    if (ct.IsCancellationRequested)
                                    {
                                        return;
                                    }
                                    tempState = FileOverwrite(tempFilePath, item.ToPath);
                                    if (tempState != RestoreFileStatus.FILESTATE_LOCKED)
                                        break;

                                    //強制切替：ロックが解除されるまで待機。解除されたら上書きを再開する。
                                    lock (state.SyncRoot)
                                    {
                                        state.LockedFilePath = item.ToPath;
                                        state.IsWaitingForUser = true;
                                        state.UpdateId++; // UIの更新を促す
                                    }

                                    // ユーザーの選択またはキャンセルを待機
                                    int signalIndex = WaitHandle.WaitAny(new[] { state.UserSignal, ct.WaitHandle });

                                    // 待機解除後の処理
                                    lock (state.SyncRoot)
                                    {
                                        state.IsWaitingForUser = false;
                                        state.LockedFilePath = null;
                                        state.UpdateId++;
                                    }

                                    if (signalIndex == 1)
                                    {
                                        // キャンセル要求が来たならループ脱出
                                        return;
                                    }

                                    // ユーザーの選択結果を確認
                                    var action = state.PendingUserAction;
                                    if (action == UserAction.Skip)
                                    {
                                        // A skipped locked file is stored with status 0, which is
                                        // not one of the 1/3/4 values FileOverwrite returns.
                                        tempState = 0;
                                        break;
                                    }
                                }
                                // Holds 1 for success or 3 for failure. LOCKED never reaches this
                                // line, because the loop only exits on other values.
                                item.status = tempState; // 一時ファイルのコピー完了

                                manager.UpdateRestoreFile(item);
                            }
                            catch (Exception ex)
                            {
                                _RestHistory.AddLogToBuf(new SBRestoreCore.Models.Internal.RestoreHistoryItem(
                                    RestoreHistory.LogLevel.Error,
                                    "ファイル(" + item.FromPath + ")の復元中にエラーが発生しました。" + ex.Message,
                                    DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                // Errors from the temp copy or from creating the directory mark
                                // only this file failed; the pass keeps going.
                                item.status = RestoreFileStatus.FILESTATE_FAILED;
                                manager.UpdateRestoreFile(item);
                                continue;
                            }
                            finally
                            {
                                // A failed temp delete is ignored, because the whole temp folder
                                // is removed afterwards.
                                try
                                {
                                    // 一時ファイルの削除
                                    if (File.Exists(tempFilePath))
                                    {
                                        File.Delete(tempFilePath);
                                    }
                                }
                                catch { }
                            }
                        }

                        // 番号付け名して復元
                        foreach (var item in numToList)
                        {
                            if (item.status == 3) continue;
                            if (string.IsNullOrEmpty(item.ToPath)) continue;
                            if (!File.Exists(item.FromPath))
                            {
                                item.status = 3; // FILESTATE_FAILED
                                manager.UpdateRestoreFile(item);
                                continue;
                            }
                            tempFilePath = Path.Combine(toPath, item.file_id.ToString()); // 一時ファイルのパス

                            tempState = 0;
                            try
                            {
                                // 一時ファイルでコピーして保存本番ファイル名に書き換える
                                File.Copy(item.FromPath, tempFilePath, true);

                                string? toDirectory = Path.GetDirectoryName(item.ToPath);
                                if (!string.IsNullOrEmpty(toDirectory) && !Directory.Exists(toDirectory))
                                {
                                    Directory.CreateDirectory(toDirectory);
                                }
                                // Writes to a free "_n" name next to the target and never touches
                                // the existing file.
                                tempState = AddNumToFileName(tempFilePath, item.ToPath);

                                item.status = tempState; // 一時ファイルのコピー完了
                                manager.UpdateRestoreFile(item);
                            }
                            catch (Exception ex)
                            {
                                item.status = 3; // FILESTATE_FAILED
                                manager.UpdateRestoreFile(item);
                                continue;
                            }
                            finally
                            {
                                try
                                {
                                    // 一時ファイルの削除
                                    if (File.Exists(tempFilePath))
                                    {
                                        File.Delete(tempFilePath);
                                    }
                                }
                                catch { }
                            }
                        }

                        // Status updates are committed only once both passes have finished.
                        transaction.Commit();
                        response.IsRestoreSuccess = true;
                        state.IsCompleted = true;
                        return;
                    }
                    catch (OperationCanceledException ex)
                    {
                        // Commits the status rows written before the cancellation, so files
                        // already restored keep their results.
                        transaction.Commit();
                        Trace.WriteLine(ex.Message);
                        // Cancelした場合、処理を終了。
                        state.IsCompleted = true;
                        state.ErrorMessage = "Canceled by user";
                        _RestHistory.AddLogToBuf(new SBRestoreCore.Models.Internal.RestoreHistoryItem(
                            RestoreHistory.LogLevel.Warn,
                            "ユーザーが同名ファイル復元中に復元をキャンセルしました。",
                            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                        return;
                    }
                    catch (Exception ex)
                    {
                        _RestHistory.AddLogToBuf(new SBRestoreCore.Models.Internal.RestoreHistoryItem(
                            RestoreHistory.LogLevel.Error,
                            $"同名ファイル復元中にエラーが発生しました。{ex.ToString()}",
                            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                        state.IsCompleted = true;
                        state.ErrorMessage = $"エラー : {ex.ToString()}";
                        return;
                    }
                    finally
                    {
                        // Removes the temp folder on every exit path. A failure here is only
                        // logged and never changes the outcome.
                        try
                        {
                            if (toPath != null && Directory.Exists(toPath))
                            {
                                Directory.Delete(toPath, true);
                            }
                        }
                        catch(Exception ex)
                        {
                            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Error("Tempファイル削除失敗: " + ex.Message);
                        }
                    }
                }
                catch { }
            }

            // ログファイルに保存
            _RestHistory.SaveLogsToDB(connection);
            transaction.Commit();
        }

        /// <summary>
        /// 保存先ファイルを上書きで復元。
        /// </summary>
        /// <param name="fromPath">保存元ファイルパス</param>
        /// <param name="toPath">保存先ファイルのパス</param>
        /// <returns>1 : success / 3 : failed(systemerror) / 4 : failed(locked file)</returns>
        private static long FileOverwrite(string fromPath, string toPath)
        {
            try
            {
                File.Copy(fromPath, toPath, true);
                return RestoreFileStatus.FILESTATE_SUCCESSFUL;
            }
            catch (IOException ioEx)
            {
                // ファイルが使用中（ロック中など）の場合は LOCKED (4) を返す
                return RestoreFileStatus.FILESTATE_LOCKED;
            }
            catch (Exception ex)
            {
                // 上記以外のエラーは FAILED (3) を返す
                return RestoreFileStatus.FILESTATE_FAILED;
            }
        }

        /// <summary>
        /// Copies to the first free "name_n.ext" beside toPath, starting from n = 1. For example,
        /// with "a.txt" and "a_1.txt" present, the result is "a_2.txt". Returns 1 or 3.
        /// </summary>
        private static long AddNumToFileName(string fromPath, string toPath)
        {
            try
            {
                string? directory = Path.GetDirectoryName(toPath);
                string fileName = Path.GetFileNameWithoutExtension(toPath);
                string extension = Path.GetExtension(toPath);

                // 親ディレクトリがnullの場合は失敗
                if (string.IsNullOrEmpty(directory)) { return RestoreFileStatus.FILESTATE_FAILED; }

                string newtoPath = toPath;
                int cnt = 1;

                while (File.Exists(newtoPath))
                {
                    string tempFileName = $"{fileName}_{cnt}{extension}";
                    newtoPath = Path.Combine(directory, tempFileName);
                    cnt++;
                }

                // Overwrite is false, so a file that appears between the check and the copy makes
                // the copy fail instead of being clobbered.
                File.Copy(fromPath, newtoPath, false);
                return RestoreFileStatus.FILESTATE_SUCCESSFUL;
            }
            catch
            {
                return RestoreFileStatus.FILESTATE_FAILED;
            }
        }


    }

    /// <summary>
    /// State shared between the worker and the UI. Fields touched during a lock prompt should be
    /// read and written under SyncRoot.
    /// </summary>
    public class SameNameFileProcessTaskState : IDisposable
    {
        public bool IsCompleted { get; set; } = false;
        public string? ErrorMessage { get; set; } = null;

        // 同期制御用
        public object SyncRoot { get; } = new object(); // lock対象
        /// <summary>
        /// Auto-reset, so each Set wakes exactly one wait, one answer per locked file.
        /// </summary>
        public AutoResetEvent? UserSignal { get; } = new AutoResetEvent(false);
        public bool IsWaitingForUser { get; set; } = false; // UIに選択を求める状態か
        public string? LockedFilePath { get; set; } // どのファイルがロックされているか

        // ユーザーが選択した結果を受け取る
        public UserAction PendingUserAction { get; set; } = UserAction.None;
        /// <summary>
        /// Bumped on every prompt change so observers can detect updates without comparing fields.
        /// </summary>
        public long UpdateId { get; set; } = 0; // プロパティ変更通知用カウンター

        public void Dispose() => UserSignal?.Dispose();
    }
}
