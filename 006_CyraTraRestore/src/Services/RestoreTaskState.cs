/*
 * Holds the shared state of one asynchronous restore task: progress, completion, result or error
 * text, an update counter, and the fields used to ask the user about a locked file. UserSignal is
 * an AutoResetEvent that starts unsignaled, so each Set releases one waiting thread and then
 * resets. Only ToString takes SyncRoot here, and the properties do no locking of their own.
 */
using SBRestoreCore.Models.Internal;
using CyraTra.Common;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using CyraTra.Restore.Managers;
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Utils;
using System.Data.Common;
using System.Runtime.Versioning;

#pragma warning disable CA1416 // プラットフォームの互換性を検証

namespace CyraTra.Restore.Services
{
    /// <summary>
    /// 非同期復元タスクの状態を管理するクラス
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class RestoreTaskState : IDisposable
    {
        public RestoreAndGetSameFileProgressEntity? Progress { get; set; }
        public bool IsCompleted { get; set; } = false;
        public RestoreAndGetSameFileResp? Result { get; set; }
        public string? ErrorMessage { get; set; }
        // 追加：ユーザー判断を待機中かどうか
        public bool IsWaitingForUser { get; set; } = false;
        // 追加：ユーザー判断待ちをするファイルのパス
        public string? LockedFilePath { get; set; } = null;
        // 追加：Main側からのユーザー回答
        public UserAction? PendingUserAction { get; set; } = null;
        // ユーザー回答シグナル
        public AutoResetEvent UserSignal { get; } = new(false);

        public long UpdateId { get; set; } = 0;

        // スレッドセーフなロックオブジェクト
        public object SyncRoot { get; } = new object();


        public void Dispose()
        {
            UserSignal?.Dispose();
        }

        public override string ToString()
        {
            // Locking keeps this snapshot from mixing values written by another thread that also
            // holds SyncRoot.
            lock (SyncRoot)
            {
                return $"RestoreTaskState: Progress?.Processed={Progress?.Processed} IsCompleted={IsCompleted} Result={Result} ErrorMessage={ErrorMessage} IsWaitingForUser={IsWaitingForUser} LockedFilePath={LockedFilePath} PendingUserAction={PendingUserAction} UpdateId={UpdateId}";
            }
        }
    }
}
