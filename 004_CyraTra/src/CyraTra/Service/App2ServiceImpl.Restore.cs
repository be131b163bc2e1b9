/*
 * Connects the restore RPCs to the restore library's Execute classes, converting protobuf requests
 * into library request models and library results back into responses, with null strings sent as
 * empty strings. The file listing, space check, cleanup and result calls are single request and
 * response conversions. The two bidirectional calls share one pattern: the first client message
 * starts the library task on the thread pool with a state object, and a background reader turns
 * later messages into user actions or cancellation. StreamUntilDone polls that state and sends a
 * snapshot whenever it changes. A final message marked complete carries the outcome.
 */
using CyraTra.Backup;
using CyraTra.Common.Network.Message;
using CyraTra.Restore.Managers;
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Services;
using Grpc.Core;

#pragma warning disable CA1416 // RestoreTaskState は Windows 向けと宣言されているが、ここでも動く

namespace CyraTra.Service
{
    /// <summary>
    /// App2Service の復元の RPC: 復元ライブラリ (SBRestoreCore) の各 Execute へつなぐ
    /// </summary>
    public partial class App2ServiceImpl
    {
        public override async Task<AS051001Response> AS051001(AS051001Request request, ServerCallContext context)
        {
            // Disposed when the method returns, which is after Execute has finished.
            using var state = new RestoreTaskState();
            var r = await new GetRestoreFileList().Execute(state, new GetRestoreFileListReq
            {
                TargetVolumn = request.TargetVolumn, Password = request.Password, IsDontUsePassword = request.IsDontUsePassword,
                Question = request.Question, Answer = request.Answer,
            });
            var resp = new AS051001Response
            {
                IsSuccess = r.IsSuccess, Message = r.Message ?? "", Result = (AS051001Response.Types.Result)r.Result,
                TargetDisk = r.TargetDisk ?? "", IsSystemDrive = r.IsSystemDrive, BackupSourceVolume = r.BackupSourceVolume ?? "", SystemSku = r.SystemSku ?? "",
            };
            // One entry per backup disk the library found; Sid comes from the library's
            // BackupUserSid and missing strings become empty.
            resp.BackupDisk.AddRange(r.BackupDisk.Select(d => new AS051001Response.Types.DiskInfo
            {
                DiskVolumn = d.DiskVolumn ?? "", DiskType = d.DiskType, Sid = d.BackupUserSid ?? "", Question = d.Question ?? "",
                IsNowUseVolumn = d.isNowUseVolumn, HasPassword = d.HasPassword,
            }));
            foreach (var folder in r.Folder)
            {
                // FolderType defaults to 0 and FolderPath comes from the library's DirectoryPath.
                var dto = new AS051001Response.Types.RestoreFolderDto { FolderName = folder.FolderName ?? "", IsComplete = folder.IsComplete, FolderType = folder.FolderType ?? 0, FolderPath = folder.DirectoryPath ?? "" };
                dto.Files.AddRange(folder.File.Select(f => new AS051001Response.Types.RestoreFolderDto.Types.RestoreFileEntity { FileId = f.FileId, FileRealPath = f.FileRealPath ?? "", FileSize = f.FileSize }));
                resp.Folders.Add(dto);
            }
            return resp;
        }

        /// <summary>復元の一覧を片付ける。キャンセルは今すぐ、それ以外は少し待ってから</summary>
        public override Task<AS051002Response> AS051002(AS051002Request request, ServerCallContext context)
        {
            // Cancel clears the stored restore result at once, every other action goes to
            // DelayClear, and the call reports success either way.
            if (request.UserAction == AS051002Request.Types.UserAction.Cancel) GetRestoreResultManager.Instance.Clear();
            else GetRestoreResultManager.Instance.DelayClear();
            return Task.FromResult(new AS051002Response { IsSuccess = true });
        }

        public override async Task<AS052002Response> AS052002(AS052002Request request, ServerCallContext context)
        {
            // The file size and id lists are copied unchanged; the library decides sufficiency,
            // and each flag is copied as it comes back.
            var r = await new MemorySufficient().Execute(new MemorySufficientReq
            {
                TargetVolumn = request.TargetVolumn, SavePath = request.SavePath, FileSizeList = request.FileSizeList.ToList(),
                FileIdList = request.FileIdList.ToList(), Mode = request.Mode, Sid = request.Sid,
            });
            return new AS052002Response
            {
                Message = r.Message ?? "", IsMemorySufficient = r.IsMemorySufficient, IsToPathDamaged = r.IsToPathDamaged,
                IsFromPathDamaged = r.IsFromPathDamaged, IsDc = r.IsDc, IsDriveNoExist = r.IsDriveNoExist,
            };
        }

        /// <summary>
        /// 復元 (双方向ストリーム): 最初の要求で開始し、進捗とユーザー判断待ちを変わるたびに送り、終わったら is_completed と同名ファイル一覧を送って閉じる。
        /// その後の要求は使用中ファイルへの回答 (RETRY / SKIP) かキャンセル。
        /// </summary>
        public override async Task AS053003(IAsyncStreamReader<AS053003Request> requestStream, IServerStreamWriter<AS053003Response> responseStream, ServerCallContext context)
        {
            // A client that closes the stream without sending anything ends the call with no
            // response, and no restore is started.
            if (!await requestStream.MoveNext(context.CancellationToken)) return;
            var first = requestStream.Current;
            BackupRunner.Instance.Stop(); // 復元中はバックアップを止める (D041 の確認で伝えた通り)
            using var state = new RestoreTaskState();
            // Linked to the call token, so both a client disconnect and a cancel from
            // ReadUserActions stop the library task.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(context.CancellationToken);
            var req = new RestoreAndGetSameFileReq { TargetVolumn = first.TargetVolumn, FileIdList = first.FileIdList.ToList(), SavePath = first.SavePath, Mode = first.Mode, Sid = first.Sid };
            // Runs on the thread pool so this method stays free to poll the state and write
            // progress.
            var run = Task.Run(() => new RestoreAndGetSameFile().Execute(state, cts.Token, req));
            // A separate token for the reader, cancelled once the run is done, so the reader can
            // be stopped without touching the run's token source.
            using var reading = CancellationTokenSource.CreateLinkedTokenSource(context.CancellationToken);
            // Each later request's UserAction name is parsed into the library's UserAction and
            // stored on the state before the state's signal is set, which wakes a library task
            // waiting for an answer about a locked file.
            var reader = ReadUserActions(requestStream, r => r.UserAction.ToString(), a => state.PendingUserAction = a, state.UserSignal, cts, reading.Token);

            // Reads the shared fields under SyncRoot so the library thread cannot change them
            // partway through a snapshot.
            AS053003Response Snapshot()
            {
                lock (state.SyncRoot)
                {
                    var resp = new AS053003Response { IsWaitingForUser = state.IsWaitingForUser, LockedFilePath = state.LockedFilePath ?? "" };
                    if (state.Progress is { } p) resp.Progress = new() { FolderName = p.FolderName ?? "", Processed = p.Processed, FilesNum = p.FilesNum ?? 0 };
                    return resp;
                }
            }
            // The change key is the snapshot's text plus UpdateId, so a new UpdateId forces a send
            // even when the visible fields are unchanged.
            await StreamUntilDone(run, () => $"{Snapshot()} {state.UpdateId}", () => responseStream.WriteAsync(Snapshot()));
            // Kestrel reuses the stream once the call ends, so no read may stay pending.
            reading.Cancel();
            // Waiting for the reader ensures no MoveNext is still running before the final write
            // and the end of the call.
            await reader;

            var last = Snapshot();
            last.IsCompleted = true;
            // Success is decided only by whether the library left ErrorMessage null; an exception
            // from the run is only logged by StreamUntilDone.
            last.IsSuccess = state.ErrorMessage == null;
            last.Message = state.ErrorMessage ?? "";
            // Dates use the round-trip "o" format; a null result gives an empty file list.
            last.FileList.AddRange((state.Result?.File ?? new()).Select(f => new AS053003Response.Types.SameFileDto
            {
                FileId = f.FileId, FileRealPath = f.FileRealPath ?? "", FileRealDate = f.FileRealDate.ToString("o"), FileRealSize = f.FileRealSize,
                FileOriginalPath = f.FileOriginalPath ?? "", FileOriginalDate = f.FileOriginalDate.ToString("o"), FileOriginalSize = f.FileOriginalSize,
            }));
            await responseStream.WriteAsync(last);
        }

        /// <summary>同名ファイルの処理 (双方向ストリーム): AS053003 と同じやり取りで、SameNameFileProcess を動かす</summary>
        public override async Task AS053004(IAsyncStreamReader<AS053004Request> requestStream, IServerStreamWriter<AS053004Response> responseStream, ServerCallContext context)
        {
            if (!await requestStream.MoveNext(context.CancellationToken)) return;
            var first = requestStream.Current;
            // Same setup as AS053003, but it does not stop the backup runner first.
            using var state = new SameNameFileProcessTaskState();
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(context.CancellationToken);
            var req = new SameNameFileProcessReq
            {
                TargetVolumn = first.TargetVolumn,
                SameNameFileList = first.SameNameFileList.Select(f => new SameNameFileEntity { FileId = f.FileId, ProcessMethod = f.ProcessMethod }).ToList(),
            };
            var run = Task.Run(() => new SameNameFileProcess().Execute(state, cts.Token, req));
            using var reading = CancellationTokenSource.CreateLinkedTokenSource(context.CancellationToken);
            // Later requests are handled exactly as in AS053003: a parsed action is stored and
            // signalled, and an unparsed one cancels the run.
            var reader = ReadUserActions(requestStream, r => r.UserAction.ToString(), a => state.PendingUserAction = a, state.UserSignal!, cts, reading.Token);

            AS053004Response Snapshot()
            {
                lock (state.SyncRoot)
                {
                    return new AS053004Response { IsWaitingForUser = state.IsWaitingForUser, LockedFilePath = state.LockedFilePath ?? "" };
                }
            }
            // This snapshot has no progress, so only the wait flag, the locked path and UpdateId
            // trigger sends.
            await StreamUntilDone(run, () => $"{Snapshot()} {state.UpdateId}", () => responseStream.WriteAsync(Snapshot()));
            // Kestrel reuses the stream once the call ends, so no read may stay pending.
            reading.Cancel();
            await reader;

            var last = Snapshot();
            last.IsComplete = true;
            // Message is empty when the library set no error; this response has no separate
            // success field.
            last.Message = state.ErrorMessage ?? "";
            await responseStream.WriteAsync(last);
        }

        public override async Task<AS053005Response> AS053005(AS053005Request request, ServerCallContext context)
        {
            var r = await new GetRestoreResult().Execute(new GetRestoreResultReq { TargetVolumn = request.TargetVolumn });
            // FaileFileNum is filled from the library's FailureFileNum, and the failure list is
            // copied as returned.
            var resp = new AS053005Response { SuccessFileNum = r.SuccessFileNum, FaileFileNum = r.FailureFileNum, FileSize = r.FileSize ?? "", IsGetDataSuccess = r.isGetDataSuccess };
            resp.Files.AddRange(r.FailureFileList);
            return resp;
        }

        /// <summary>実行が終わるまで、状態 (key: 送る内容と UpdateId) が変わるたびに送る</summary>
        private static async Task StreamUntilDone(Task run, Func<string> key, Func<Task> send)
        {
            // sent starts as null, so the first pass always sends and the client gets the initial
            // state at once.
            string? sent = null;
            while (!run.IsCompleted)
            {
                string now = key();
                if (now != sent)
                {
                    sent = now;
                    await send();
                }
                // Wakes when the run finishes or after 100 ms, so changes show up within about 100
                // ms and the loop ends without waiting out the interval.
                await Task.WhenAny(run, Task.Delay(100));
            }
            try
            {
                // Awaiting the finished task surfaces its exception, which is logged and not
                // rethrown, so the caller still sends its final message.
                await run;
            }
            catch (Exception e)
            {
                logger.Error("restore task", e);
            }
        }

        /// <summary>
        /// 後続の要求を読む: proto の UserAction を名前で SBRestoreCore の UserAction に写して待機中の処理へ知らせる。
        /// 名前のない Cancel は処理を止める。
        /// </summary>
        private static Task ReadUserActions<T>(IAsyncStreamReader<T> requests, Func<T, string> actionName, Action<UserAction> setAction, AutoResetEvent signal, CancellationTokenSource cts, CancellationToken ct) =>
            Task.Run(async () =>
            {
                try
                {
                    // Stops when the client half-closes and MoveNext returns false, or when
                    // cancellation or the end of the call makes it throw; the catch below ends the
                    // task quietly in every case.
                    while (await requests.MoveNext(ct))
                    {
                        // Parsing is by name and case-sensitive; a proto value with no name prints
                        // as a number, and TryParse accepts numeric text, so such a value is
                        // passed on as a UserAction instead of cancelling.
                        if (Enum.TryParse<UserAction>(actionName(requests.Current), out var action))
                        {
                            setAction(action);
                            // The AutoResetEvent releases one waiting thread and then resets, so
                            // each answer wakes the task once.
                            signal.Set();
                        }
                        else
                        {
                            cts.Cancel();
                        }
                    }
                }
                catch (Exception)
                {
                    // 呼び出しが終わった
                }
            });
    }
}
