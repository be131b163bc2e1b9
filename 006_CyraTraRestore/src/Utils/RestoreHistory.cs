/*
 * Buffers restore history entries and writes them as History rows to the service database.
 * _SyncRoot guards the buffer and every write, so calls on one instance run one at a time. A save
 * merges any passed entries into the buffer and inserts each buffered entry. It clears the buffer
 * only after all inserts and any commit succeed; on failure it returns false and keeps the entries
 * for a later save. GetRestoreFileList creates a fresh instance for each save rather than using
 * Instance.
 */
using log4net;

using Microsoft.Data.Sqlite;

using SBRestoreCore.Models.Internal;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyraTra.Restore.Utils
{
    /// <summary>
    /// 復元履歴および進捗管理クラス
    /// </summary>
    public class RestoreHistory
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        public static RestoreHistory Instance { get; private set; } = new RestoreHistory();

        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        public object _SyncRoot { get; } = new object();

        private List<RestoreHistoryItem> _LogBuffer = new List<RestoreHistoryItem>();

        /// <summary>
        /// 履歴の種別 (RestoreHistoryItem.HistoryTypeEnum)
        /// </summary>
        public static class LogLevel
        {
            public const int Info = RestoreHistoryItem.HistoryTypeEnum.Notification;
            public const int Error = RestoreHistoryItem.HistoryTypeEnum.Error;
            public const int Warn = RestoreHistoryItem.HistoryTypeEnum.Warning;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RestoreHistory()
        {
        }

        /// <summary>
        /// ログをバッファに入れる
        /// </summary>
        /// <param name="item">バッファに入れる履歴アイテム</param>
        public void AddLogToBuf(RestoreHistoryItem item)
        {
            lock (_SyncRoot)
            {
                _LogBuffer.Add(item);
            }
        }


        /// <summary>
        /// ログ保存
        /// </summary>
        /// <returns></returns>
        public async Task SaveLogsAsync(Database serviceDB, List<RestoreHistoryItem>? logs = null)
        {
            // Runs synchronously with no await, so the returned task is already complete, and the
            // bool from SaveLogsToDB is dropped.
            SaveLogsToDB(serviceDB, logs);
        }

        public bool SaveLogsToDB(Database? db, List<RestoreHistoryItem>? logs = null)
        {
            try
            {
                lock (_SyncRoot)
                {
                    // A null db returns false before the passed entries are added to the buffer.
                    if (db == null)
                    {
                        return false;
                    }
                    if (logs != null)
                    {
                        _LogBuffer.AddRange(logs);
                    }
                    // An empty buffer returns true without opening a connection.
                    if (_LogBuffer.Count == 0)
                    {
                        return true;
                    }

                    using var con = db.CreateConnection();
                    // This overload takes the same lock again; C# lock is reentrant on one thread,
                    // so the call does not block.
                    return SaveLogsToDB(con, null);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool SaveLogsToDB(SqliteConnection conn, List<RestoreHistoryItem>? logs = null)
        {
            try
            {
                lock (_SyncRoot)
                {
                    if (logs != null)
                    {
                        _LogBuffer.AddRange(logs);
                    }
                    if (_LogBuffer.Count == 0)
                    {
                        return true;
                    }

                    // ログ保存
                    // A transaction the caller still holds on conn can't be nested: the rows then
                    // go into it, and the caller's commit keeps them.
                    using var trans = HasPendingTransaction(conn) ? null : conn.BeginTransaction();
                    // One INSERT per entry, with its SQL and parameters set by
                    // History.ConfigureInsertCommand; any failure jumps to the catch before the
                    // buffer is cleared.
                    foreach (var logItem in _LogBuffer)
                    {
                        var history = new History
                        {
                            Type = logItem.Type,
                            Message = logItem.Message,
                            RegistDate = logItem.RegistDate
                        };
                        using var insertCmd = conn.CreateCommand();
                        history.ConfigureInsertCommand(insertCmd);
                        insertCmd.ExecuteNonQuery();
                    }
                    trans?.Commit();
                    // Cleared only here, so after a failure the entries stay and are inserted by
                    // the next successful save on this instance.
                    _LogBuffer.Clear();
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private static bool HasPendingTransaction(SqliteConnection conn)
        {
            try
            {
                // Probes by starting a transaction and disposing it at once, which rolls back
                // nothing. Microsoft.Data.Sqlite throws InvalidOperationException when the
                // connection already has an active transaction, and any InvalidOperationException
                // is read here as pending; other exception types reach the caller's catch.
                conn.BeginTransaction().Dispose();
                return false;
            }
            catch (InvalidOperationException)
            {
                return true;
            }
        }
    }
}
