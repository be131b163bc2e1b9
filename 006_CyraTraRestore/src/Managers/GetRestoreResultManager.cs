/*
 * Holds the shared state of one restore run in a process-wide instance: restore items and file
 * rows keyed by t_file.id, plus a cached backup file count. Callers load the dictionaries through
 * the setters, change item status with UpdateRestoreFile, and read copies or filtered groups back
 * out. All dictionary access goes through _LockObj, while the count uses its own lock so reading
 * it never waits on dictionary work. DelayClear arms a one-shot timer that empties everything five
 * seconds later and then requests garbage collection; calling DelayClear again, or calling Clear,
 * cancels the pending timer.
 */
using Microsoft.Data.Sqlite;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Util;
using CyraTra.Restore.Models.Internal;

namespace CyraTra.Restore.Managers
{
    /// <summary>
    /// 目的：
    /// 1.log時の並發問題
    /// 2.並發用の変数管理
    /// </summary>
    public class GetRestoreResultManager
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Guards both dictionaries and _DelayClearTimer; Clear takes it and then takes it again
        /// inside DisposeDelayClearTimer, which works because a C# lock is reentrant on the same
        /// thread.
        /// </summary>
        private object _LockObj { get; } = new object();

        public static GetRestoreResultManager Instance { get; private set; } = new GetRestoreResultManager();

        // 更新時用到的辞書（キー:t_file.id、値:RestoreFileItem）
        private Dictionary<long, RestoreFileItem> _RestoreFileItemList = new Dictionary<long, RestoreFileItem>();

        // 作成日時用の辞書（キー:t_file.id、値:Filerowdata）
        private Dictionary<long, Common.DB.Backup.File> _RestoreFileRowDataList = new Dictionary<long, Common.DB.Backup.File>();

        private long _RestoreStartTimeMs = 0;
        /// <summary>
        /// The timer is created with an InfiniteTimeSpan period, so it fires once after this delay
        /// and never repeats.
        /// </summary>
        const int DelayClearTimerInterval = 5000; //ms

        private Timer? _DelayClearTimer = null;

        private object _LockObj_BackupFileNum { get; } = new object();
        /// <summary>
        /// Cached row count of t_file, refreshed only by the connection overload of
        /// GetBackupFileNum and reset to 0 by Clear.
        /// </summary>
        private long _BackupFileNum = 0;

        public GetRestoreResultManager()
        {
        }

        public long RestoreStartTimeMs { get => _RestoreStartTimeMs; set => _RestoreStartTimeMs = value; }

        public void Dispose()
        {
            _DelayClearTimer?.Dispose();
        }

        /// <summary>
        /// The count is reset under its own lock first, then the dictionaries are emptied and any
        /// pending timer cancelled under _LockObj; the two locks are never held at the same time
        /// here.
        /// </summary>
        public void Clear()
        {
            lock (_LockObj_BackupFileNum)
            {
                _BackupFileNum = 0;

                logger?.Debug($"Clear() _BackupFileNum = 0");

            }

            lock (_LockObj)
            {
                // Cleared in place, so a dictionary handed to a setter earlier is emptied for its
                // caller too, because the setters keep the caller's instance.
                _RestoreFileRowDataList.Clear();
                logger?.Debug($"Clear() _RestoreFileRowDataList.Clear()");

                _RestoreFileItemList.Clear();
                logger?.Debug($"Clear() _RestoreFileItemList.Clear()");
                DisposeDelayClearTimer();
            }
        }

        public void DisposeDelayClearTimer()
        {
            lock (_LockObj)
            {
                if (_DelayClearTimer != null)
                {
                    logger?.Debug($"AbortDelayClearTimer() _IsDelayClearTimerAlive=true");
                    _DelayClearTimer?.Dispose();
                    _DelayClearTimer = null;
                }
            }
        }

        /// <summary>
        /// すべきことは、タイマー生成とTimerFunc登録のみ
        /// </summary>
        public void DelayClear()
        {
            logger?.Debug($"DelayClear() called.");

            // Disposing any earlier timer first means repeated calls restart the five-second
            // countdown from the latest call.
            DisposeDelayClearTimer();

            lock (_LockObj)
            {
                _DelayClearTimer = new Timer(
                    DelayClearTimerFunc,
                    null,
                    TimeSpan.FromMilliseconds(DelayClearTimerInterval),
                    System.Threading.Timeout.InfiniteTimeSpan
                );
            }
        }

        // 5s後に実行するタイマー処理
        private void DelayClearTimerFunc(object? state)
        {
            logger?.Debug($"DelayClearAsync() START");

            // Runs on a thread-pool thread; Clear also disposes this same timer from inside its
            // own callback, leaving _DelayClearTimer null.
            Clear();
            MemHelper.GarbageCollection();
            logger?.Debug($"DelayClearAsync() END");
        }

        /// <summary>
        /// _RestoreFileRowDataListのgetter
        /// </summary>
        /// <returns></returns>
        public Dictionary<long, Common.DB.Backup.File> GetRestoreFileRowDataList()
        {
            // Returns a new dictionary with the same entries, so callers can add or remove keys
            // without touching shared state, though the File objects inside are shared.
            lock (_LockObj)
            {
                // nullなら空のDictionaryを返す
                if (_RestoreFileRowDataList == null)
                {
                    return new Dictionary<long, Common.DB.Backup.File>();
                }

                return new Dictionary<long, Common.DB.Backup.File>(_RestoreFileRowDataList);
            }
        }

        /// <summary>
        /// _RestoreFileRowDataListのsetter
        /// </summary>
        /// <param name="value"></param>
        public void SetRestoreFileRowDataList(Dictionary<long, Common.DB.Backup.File>? value)
        {
            lock (_LockObj)
            {
                if (value == null)
                {
                    _RestoreFileRowDataList.Clear();
                    return;
                }
                logger?.Debug($"SetRestoreFileRowDataList()");

                // Keeps the caller's dictionary itself, not a copy; a null argument empties the
                // current dictionary instead of replacing it.
                _RestoreFileRowDataList = value;
            }
        }

        /// <summary>
        /// _RestoreFileItemListのsetter
        /// </summary>
        /// <param name="value"></param>
        public void SetRestoreFileItemList(Dictionary<long, RestoreFileItem>? value)
        {
            lock (_LockObj)
            {
                if (value == null)
                {
                    _RestoreFileItemList.Clear();
                    return;
                }
                logger?.Debug($"RestoreFileItemList()");

                // As with the row-data setter, the passed dictionary becomes the shared one, and
                // null only empties the existing one.
                _RestoreFileItemList = value;
            }
        }

        /// <summary>
        /// 復元一覧の部分的な更新
        /// </summary>
        /// <param name="restoreTarget"></param>
        public void UpdateRestoreFile(RestoreTarget restoreTarget)
        {
            lock (_LockObj)
            {
                // A null file_id looks up key -1, and when no item matches nothing changes. The
                // status is written onto the stored object, so lists returned earlier by
                // GetAllRestoreTarget, which hold the same objects, see the new value.
                if (_RestoreFileItemList.TryGetValue(restoreTarget.file_id ?? -1, out RestoreFileItem? value))
                {
                    // リストへ上書き
                    value.status = restoreTarget.status;
                }
            }
        }

        /// <summary>
        /// RestoreFileItem型の List へ変換して返す
        /// </summary>
        /// <returns></returns>
        public List<RestoreFileItem> GetAllRestoreTarget()
        {
            lock (_LockObj)
            {
                if (_RestoreFileItemList == null || _RestoreFileItemList.Count == 0)
                {
                    return new List<RestoreFileItem>();
                }
                logger?.Debug($"GetAllRestoreTarget() before convert to list: count={_RestoreFileItemList.Count}");
                // The new list holds the same item objects as the dictionary, in the dictionary's
                // enumeration order.
                List<RestoreFileItem> list = new List<RestoreFileItem>(_RestoreFileItemList.Values);
                logger?.Debug($"GetAllRestoreTarget() after  convert to list: count={list.Count}");
                return list;
            }
        }

        /// <summary>
        /// actionへ渡す値、本メソッドの戻り値を格納する
        /// 直列処理管理クラス内の復元結果を取得
        /// バックアップデータ、転送データ、リネームデータの種類ごとにフィルタをかける
        /// </summary>
        /// <param name="fileIdList"></param>
        /// <param name="backUpFileOnlyList"></param>
        /// <param name="renameFileList"></param>
        /// <returns></returns>
        public Dictionary<int, List<RestoreTarget>> GetRestoreTargetFile(List<long> fileIdList, List<long> backUpFileOnlyList, List<long> renameFileList)
        {
            // 初期化
            Dictionary<int, List<RestoreTarget>> ret = new Dictionary<int, List<RestoreTarget>>();

            // Key 1 collects backup-only files and key 3 renamed files; both keys exist even when
            // empty, and no other key is ever added.
            ret[1] = new List<RestoreTarget>();
            ret[3] = new List<RestoreTarget>();

            // 辞書をロックして安全にアクセス
            lock (_LockObj)
            {
                // Ids not loaded into _RestoreFileItemList, or whose item has no file_id, are
                // skipped. A file in both lists lands under key 1 because that test runs first,
                // and a file in neither list is left out. Example: ids [10, 11, 12] with
                // backup-only [10, 11] and rename [11, 12] give {1: [10, 11], 3: [12]}.
                foreach (long fileId in fileIdList)
                {
                    if (_RestoreFileItemList.TryGetValue(fileId, out RestoreFileItem? fileItem))
                    {
                        if (fileItem.file_id.HasValue)
                        {
                            if (backUpFileOnlyList.Contains(fileItem.file_id ?? -1))
                            {
                                if (ret.TryGetValue(1, out List<RestoreTarget>? fileItemList))
                                {
                                    fileItemList.Add((RestoreTarget)fileItem);
                                    ret[1] = fileItemList;
                                }
                            }
                            else if (renameFileList.Contains(fileItem.file_id ?? -1))
                            {
                                // リネームされたファイルはこちらに分類する。
                                if (ret.TryGetValue(3, out List<RestoreTarget>? fileItemList))
                                {
                                    fileItemList.Add((RestoreTarget)fileItem);
                                    ret[3] = fileItemList;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// static変数からファイル数を取ってくる
        /// 原則使用禁止
        /// DB経由で無いと正確な値が取れない
        /// </summary>
        /// <returns></returns>
        public long GetBackupFileNum()
        {
            lock (_LockObj_BackupFileNum)
            {
                logger?.Debug($"GetBackupFileNum() without DB access return {_BackupFileNum}");
                return _BackupFileNum;
            }
        }

        /// <summary>
        /// DB経由でファイル数を取ってくる
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public long GetBackupFileNum(SqliteConnection conn)
        {
            // Counts t_file rows and stores the result in the cache; if conn is null or the query
            // throws, the exception is swallowed and the last cached value is returned, which is 0
            // after Clear.
            if (conn != null)
            {
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = @"SELECT COUNT(*) FROM t_file";
                        object? scaler = cmd.ExecuteScalar();
                        lock (_LockObj_BackupFileNum)
                        {
                            _BackupFileNum = Convert.ToInt64(scaler);
                            logger?.Debug($"GetBackupFileNum(conn) get value from DB: {_BackupFileNum}");
                            return _BackupFileNum;
                        }
                    }
                }
                catch { }
            }

            lock (_LockObj_BackupFileNum)
            {
                logger?.Debug($"GetBackupFileNum(conn) without DB access return {_BackupFileNum}");
                return _BackupFileNum;
            }
        }
    }
}
