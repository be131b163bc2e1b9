/*
 * Restores chosen files from a backup volume, either to their original locations or to a save
 * folder, and applies a per-mode rule when a destination file already exists. Execute reads
 * directory and file rows from the backup SQLite database and builds a source and destination path
 * for each file. It records that list in the service database in one transaction, then copies each
 * file through a hidden work folder and stores each outcome in a second transaction. A low
 * battery, a vanished drive or user cancellation stops the run, and a locked file in overwrite
 * mode pauses it. Buffered history entries are written to the service database at the end, and
 * progress, waiting state and the result go back through the shared RestoreTaskState.
 */
using log4net;
using Microsoft.Data.Sqlite;
using Microsoft.Win32;
using SBRestoreCore.Models.Internal;
using CyraTra.Common;
using CyraTra.Common.DB;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using CyraTra.Common.Util;
using CyraTra.Restore.Managers;
using CyraTra.Restore.Models.Internal;
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Hashing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using File = System.IO.File;
using Directory = System.IO.Directory;
using Task = System.Threading.Tasks.Task;

namespace CyraTra.Restore.Services
{
    /// <summary>
    /// The hash buffer and the battery-check cache are instance state shared by every file hashed
    /// and every power check during an Execute run.
    /// </summary>
    public class RestoreAndGetSameFile
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Cached answer of ComputerStatus; true means the last real check found battery power
        /// under 30 percent.
        /// </summary>
        private bool _LastStatusResult = false;

        /// <summary>
        /// Time of the last real power check; MinValue makes the first ComputerStatus call query
        /// PowerSupplyHelper.
        /// </summary>
        private DateTime _LastStatusCheckTime = DateTime.MinValue;
        /// <summary>
        /// Read chunk for hashing: 1024 * 1024 = 1,048,576 bytes.
        /// </summary>
        private const int FileBufferSize = 1024 * 1024;
        /// <summary>
        /// Reused by every CreateFileHash call, so hashing many backup files allocates no per-file
        /// buffer; calls on one instance therefore cannot overlap.
        /// </summary>
        private byte[] _FileHashBuf = new byte[FileBufferSize];
        private int _FileHashBufLen = FileBufferSize;
        /// <summary>
        /// Singleton history buffer; entries added during a run are persisted only when Execute's
        /// outer finally calls SaveLogsToDB.
        /// </summary>
        private RestoreHistory _RestHistory = RestoreHistory.Instance;


        public RestoreAndGetSameFile()
        {
            // Ties the read length to the buffer actually allocated, so CreateFileHash never reads
            // past it.
            _FileHashBufLen = _FileHashBuf.Length;
        }

        // ---------------------------------------------------------------------
        //  Entry point: start restoring backup images
        // ---------------------------------------------------------------------
        public async Task Execute(RestoreTaskState state, CancellationToken ct, RestoreAndGetSameFileReq req)
        {
            // Reports through state rather than a return value: the early checks and the catch
            // blocks set state.ErrorMessage and state.IsCompleted, and a finished run sets
            // state.Result to the response holding the same-name conflicts collected in mode 0.
            logger.Debug("[FUNC] RestoreAndGetSameFile.Execute() START");

            // Shared result manager: it supplies the backup file count and any file rows cached
            // before this run, and it receives the restore list built below.
            var mgr = GetRestoreResultManager.Instance;

            string backupVolumn;

            // Same singleton as mgr; the start time is stamped before any database is opened, so
            // it also covers runs that end at the early checks.
            var mgr2 = GetRestoreResultManager.Instance;

            // 復元開始時間を記録（UTC基準）
            mgr2.RestoreStartTimeMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

            // The service database lives under the application folder; its connection stays open
            // for the whole run because the outer finally writes the history through it.
            var serviceDB = new ServiceDatabase(AppContext.BaseDirectory);
            BackupDatabase? backupDB = null;
            // Counts only drive-missing failures; the outer finally reports this count to
            // telemetry on every exit through it.
            var errorCount = 0;

            using var serviceConn = serviceDB.CreateConnection();
            serviceConn.Open();
            logger.Debug("using var serviceConn = serviceDB.CreateConnection();");
            // The init transaction covers clearing the previous restore list and inserting the new
            // one; if anything fails before its commit, disposing it in the outer finally rolls
            // both back and the old list stays.
            using var serviceInitTransaction = serviceConn.BeginTransaction();
            {
                // serviceManagerTx writes inside the init transaction; serviceManager starts with
                // no transaction for the config read and is replaced after the commit by one bound
                // to the update transaction.
                var serviceManagerTx = new ServiceManager(serviceDB, serviceInitTransaction);
                var serviceManager = new ServiceManager(serviceDB);
                SqliteTransaction? serviceUpdateTransaction = null;

                try
                {
                    // --------------------------------------------------------------
                    //  use backupVolumn
                    //

                    if (string.IsNullOrEmpty(req.TargetVolumn))
                    {
                        var config = serviceManager.GetBackupConfig();
                        if (string.IsNullOrEmpty(config.TargetVolumn))
                        {
                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, $"復元元ドライブ名が取得できませんでした。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                            state.ErrorMessage = "復元元ドライブ名が取得できませんでした。";
                            state.IsCompleted = true;
                            return;
                        }
                        // The configured volume is used only when the request names none.
                        backupVolumn = config.TargetVolumn;

                        logger.Debug($"backupVolumn is config.TargetVolumn ({config.TargetVolumn})");
                    }
                    else
                    {
                        backupVolumn = req.TargetVolumn;

                        logger.Debug($"backupVolumn is req.TargetVolumn ({req.TargetVolumn})");
                    }
                    // Only the drive root of the volume string is checked here.
                    if (!IsDriveReadyForPath(backupVolumn))
                    {
                        errorCount += 1;
                        logger.Error($"復元元ドライブ ({backupVolumn}) が見つかりません。");
                        _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, $"復元元ドライブが見つかりません。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                        state.ErrorMessage = "復元元ドライブが見つかりません。";
                        state.IsCompleted = true;
                        return;
                    }
                    // Plain concatenation, so any separator between volume and relative path has
                    // to come from the two strings themselves.
                    var BKDBPath = backupVolumn + BackupDatabase.RelativeBackupDatabasePath;

                    logger.Debug($"BKDBPath: {BKDBPath}");

                    backupDB = new BackupDatabase(BKDBPath);
                    using var conn = backupDB.CreateConnection();
                    logger.Debug("using var conn = backupDB.CreateConnection();");

                    // The backup-side transaction is committed through TryCommit on the normal,
                    // cancelled and failed exits of the inner try below; manager reads the backup
                    // rows inside it.
                    using var transaction = conn.BeginTransaction();
                    var manager = new RestoreAndGetSameFileManager(backupDB, transaction);

                    var BKFileNum = mgr.GetBackupFileNum(conn);

                    logger.Debug($"BKFileNum={BKFileNum}");


                    // レスポンス用インスタンスを作成
                    var res = new RestoreAndGetSameFileResp
                    {
                        File = new List<SameFileEntity>() // 空のリストで初期化
                    };
                    string targetPath = null;
                    int mode = 0;
                    int process_num = 1;
                    // completedCapacity ends up as the summed size of every queued file, filled
                    // before copying begins, while totalCapacity grows as the copy loop reaches
                    // each file.
                    long completedCapacity = 0;
                    long totalCapacity = 0;

                    string? sid;
                    // Filled only when restoring to original locations; its keys are the directory
                    // type codes 10 to 14 and 20.
                    Dictionary<long, string> specialFolderPaths = new Dictionary<long, string>();
                    BackupInfo? restoreInfo = null;
                    // wasCancel stops both copy loops at their next check; cancelErrMessage
                    // becomes state.ErrorMessage, with a generic text used when it stays null.
                    bool wasCancel = false;
                    string? cancelErrMessage = null;

                    var fileIdList = req.FileIdList;
                    {
                        // An empty SavePath means restore to original locations; mode picks the
                        // rule applied when each file is placed.
                        targetPath = req.SavePath;
                        mode = req.Mode;

                        // Directory id to its display name plus the backup-side and destination
                        // folder paths that file paths are joined onto.
                        var restorDirectoryItemMap = new Dictionary<long, RestoreDirectoryItem>();
                        var restoreDirectoryRowDataMap = new Dictionary<long, CyraTra.Common.DB.Backup.Directory>();

                        var restoreFileRowDataList = new Dictionary<long, CyraTra.Common.DB.Backup.File>();

                        // File id to restore item; items are added once their paths are fixed.
                        var restoreFileList = new Dictionary<long, RestoreFileItem>(fileIdList.Count);

                        // Files bucketed by directory id, so the copy loop reports progress one
                        // folder at a time.
                        var stateGroups = new Dictionary<long, List<RestoreFileItem>>();

                        string moveToPath;
                        string tempWorkDir;

                        GetRestoreResultManager.Instance.SetRestoreFileItemList(restoreFileList);


                        // Original-location restore needs the user's special folders from the SID
                        // and the BackupInfo row; a missing registry key makes
                        // GetSpecialFolderPaths throw outside the inner catch blocks, and the
                        // exception leaves Execute after the outer finally.
                        if (string.IsNullOrEmpty(targetPath))
                        {
                            sid = req.Sid;

                            specialFolderPaths = GetSpecialFolderPaths(sid);
                            // BackupInfo supplies the original volume the backup was taken from.
                            restoreInfo = manager.GetBackupInfo();
                            if (restoreInfo == null)
                            {
                                logger.Error($"復元情報が取得できませんでした。");
                                _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, $"復元情報が取得できませんでした。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                state.ErrorMessage = "復元情報が取得できませんでした。";
                                state.IsCompleted = true;
                                return;
                            }
                            // Only the drive root of the original volume is kept; each directory's
                            // OriginalPath supplies the rest.
                            moveToPath = Path.GetPathRoot(restoreInfo.OriginalVolumn!)!;
                        }
                        else
                        {
                            moveToPath = Path.GetPathRoot(targetPath)!;
                        }

                        // Path.GetPathRoot gives an empty string for a relative path, so a
                        // relative save folder makes the work folder go under the system temp
                        // folder.
                        if (string.IsNullOrEmpty(moveToPath))
                        {
                            moveToPath = Path.GetTempPath()!;
                        }

                        // The work folder is created under this root, so the drive must be ready
                        // before anything is deleted or copied.
                        if (!IsDriveReadyForPath(moveToPath))
                        {
                            errorCount += 1;
                            logger.Error($"復元先ドライブ ({moveToPath}) が見つかりません。");
                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, $"復元先ドライブが見つかりません。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                            state.ErrorMessage = "復元先ドライブが見つかりません。";
                            state.IsCompleted = true;
                            return;
                        }

                        // 初回処理: Temp フォルダー作成
                        var tempDir = ".restore_tmp";
                        // Example: a save folder "D:\Restore\Out" gives root "D:\" and work folder
                        // "D:\.restore_tmp".
                        tempWorkDir = Path.Combine(moveToPath, tempDir);

                        // A fresh progress object per run; Processed is set to 1 once the
                        // directories are known and later replaced by CalculateProgress values
                        // from 10 to 90.
                        state.Progress = new RestoreAndGetSameFileProgressEntity();

                        try
                        {
                            // Clears the previous restore list inside the init transaction, so it
                            // is gone only once the new list is committed.
                            serviceManagerTx.DeleteRestoreTargetData();
                            logger.Debug($"serviceManagerTx.DeleteRestoreTargetData();");


                            logger.Debug($"before manager.GetDirectoryIdListFromFileList();  fileIdList.Count={fileIdList.Count}");

                            // Maps the requested file ids to their parent directories in the
                            // backup database; each entry starts without names or paths.
                            restorDirectoryItemMap = manager.GetDirectoryIdListFromFileList(fileIdList);

                            logger.Debug($"after  manager.GetDirectoryIdListFromFileList();  RestoreDirectoryItemMap.Count={restorDirectoryItemMap.Count}");

                            var num = restorDirectoryItemMap.Count;

                            state.Progress.Processed = 1;

                            logger.Debug($"before manager.GetDirectoryFromDirectoryIdList();");
                            var restoreDirectoryRowDataList = manager.GetDirectoryFromDirectoryIdList(restorDirectoryItemMap);
                            logger.Debug($"after  manager.GetDirectoryFromDirectoryIdList();");


                            // Gives each directory a display name and its folder pair; a directory
                            // skipped by a continue below keeps no paths.
                            foreach (var item in restoreDirectoryRowDataList)
                            {
                                // Type 0 with a known OriginalPath uses the folder's own last name
                                // segment; any other type, or a null path, uses the label from
                                // GetNameFromType, e.g. type 12 gives "ピクチャ".
                                string directoryName = item.Value.OriginalPath == null || item.Value.DirectoryType != 0
                                    ? GetNameFromType(item.Value.DirectoryType)
                                    : Path.GetFileName(item.Value.OriginalPath);

                                restorDirectoryItemMap.TryGetValue(item.Key, out var restorDirectoryItem);
                                if (restorDirectoryItem != null)
                                {
                                    restorDirectoryItem.DirectoryName = directoryName;
                                }

                                if (restorDirectoryItem != null)
                                {
                                    string typePath = GetPathFromType(item.Value.DirectoryType);
                                    // Leading separators are trimmed because Path.Combine drops
                                    // every earlier part when a later part is rooted; "\Users\a"
                                    // would otherwise replace the base path.
                                    string pathFromDb = (item.Value.RealPath ?? "").TrimStart(new[] { '\\', '/' });
                                    string pathToDb = (item.Value.OriginalPath ?? "").TrimStart(new[] { '\\', '/' });

                                    // Backup-side folder: the backup database path, then the type
                                    // folder such as "Documents" or "Other", then the stored real
                                    // path.
                                    string dummyRestoreSource = Path.Combine(backupVolumn + BackupDatabase.RelativeBackupDatabasePath, typePath, pathFromDb);

                                    string dummyRestoreDest = "";
                                    if (string.IsNullOrEmpty(targetPath))
                                    {
                                        // Original-location restore: type 0 folders go under the
                                        // original volume root, typed folders under the user's
                                        // matching special folder from the registry.
                                        if (item.Value.DirectoryType == 0)
                                        {
                                            dummyRestoreDest = Path.Combine(moveToPath ?? "", (item.Value.OriginalPath ?? "").TrimStart(new[] { '\\', '/' }));
                                        }
                                        else if (!item.Value.DirectoryType.HasValue || specialFolderPaths == null)
                                        {
                                            continue;
                                        }
                                        else if (!specialFolderPaths.TryGetValue(item.Value.DirectoryType.Value, out var specialFolderPath))
                                        {
                                            // A DirectoryType that is not one of the six keys
                                            // added by GetSpecialFolderPaths is left without
                                            // paths in the same way.
                                            continue;
                                        }
                                        else
                                        {
                                            dummyRestoreDest = Path.Combine(specialFolderPath ?? "", (item.Value.OriginalPath ?? "").TrimStart(new[] { '\\', '/' }));
                                        }
                                    }
                                    else
                                    {
                                        // Save-folder restore keeps the type folder except
                                        // "Other", which Path.Combine skips as an empty segment;
                                        // e.g. "D:\Restore", type 11 and OriginalPath "\Work" give
                                        // "D:\Restore\Documents\Work", while type 0 gives
                                        // "D:\Restore\Work".
                                        dummyRestoreDest = Path.Combine(targetPath, typePath == "Other" ? "" : typePath, pathToDb);
                                    }

                                    restorDirectoryItem.RestoreDirectoryOriginalPath = dummyRestoreDest;
                                    restorDirectoryItem.RestoreDirectoryRealPath = dummyRestoreSource;

                                    restorDirectoryItemMap[item.Key] = restorDirectoryItem;
                                }

                            }

                            // Rows cached in the result manager are reused; the backup database is
                            // queried only when that cache is empty.
                            restoreFileRowDataList = mgr.GetRestoreFileRowDataList();
                            if (restoreFileRowDataList.Count == 0)
                            {
                                logger.Debug($"before manager.GetFileFromFileIdList();  fileIdList.Count={fileIdList.Count}");
                                // File rows for the requested ids, keyed by file id.
                                restoreFileRowDataList = manager.GetFileFromFileIdList(fileIdList);
                                logger.Debug($"after  manager.GetFileFromFileIdList();  restoreFileList.Count={restoreFileRowDataList.Count}");
                            }

                            foreach (var item in restoreFileRowDataList) // item is KeyValuePair<long, File>
                            {
                                var tmpRestoreFile = new RestoreFileItem(item.Value);

                                // A file is queued only when its directory is in the map and has a
                                // name; other files are neither inserted nor copied.
                                if (item.Value.DirectoryId.HasValue && restorDirectoryItemMap.TryGetValue(item.Value.DirectoryId.Value, out var restorDirectoryItem))
                                {
                                    if (restorDirectoryItem.DirectoryName != null)
                                    {
                                        // 宣言: tmpRestoreFile (RestoreFileItem) - dummy restore用の復元元/復元先ファイルパスを組み立てる

                                        var fromPath = Path.Combine(restorDirectoryItem.RestoreDirectoryRealPath, (item.Value.RealPath ?? "").TrimStart(new[] { '\\', '/' }) ?? "");
                                        tmpRestoreFile.FromPath = fromPath;

                                        var toPath = Path.Combine(restorDirectoryItem.RestoreDirectoryOriginalPath, (item.Value.OriginalPath ?? "").TrimStart(new[] { '\\', '/' }) ?? "");
                                        tmpRestoreFile.ToPath = toPath;

                                        tmpRestoreFile.DirectoryName = restorDirectoryItem.DirectoryName;


                                        // An empty path marks the item 3 before any copy; both
                                        // paths are checked so the logged text shows which one is
                                        // missing.
                                        if (string.IsNullOrEmpty(tmpRestoreFile.ToPath))
                                        {
                                            if (String.IsNullOrEmpty(tmpRestoreFile.FromPath))
                                            {
                                                logger.Error($"[ERROR] バックアップファイルの復元用ファイルパスが破損しています。(FromPath=null) [Class] " + tmpRestoreFile.ToString());

                                            }
                                            else
                                            {
                                                logger.Error($"[ERROR] バックアップファイルの復元用ファイルパスが破損しています。[Class] " + tmpRestoreFile.ToString());
                                            }
                                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(2, $"バックアップファイルの復元用ファイルパスが破損しています", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                                            tmpRestoreFile.status = 3; // DummyRestore error

                                        }
                                        else if (string.IsNullOrEmpty(tmpRestoreFile.FromPath))
                                        {
                                            logger.Error($"[ERROR] バックアップファイルの復元用ファイルパスが破損しています。(FromPath=null) [Class] " + tmpRestoreFile.ToString());
                                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(2, $"バックアップファイルの復元用ファイルパスが破損しています。(ToPath=" + tmpRestoreFile.ToPath + ")", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                                            tmpRestoreFile.status = 3; // DummyRestore error
                                        }
                                        else
                                        {
                                            tmpRestoreFile.status = 0; // OK 
                                        }

                                        // done: ここでパス情報が確定
                                        restoreFileList.Add(item.Key, tmpRestoreFile);

                                        // Grouping uses the item's DirectoryId; an item already at
                                        // status 3 is still grouped, and the copy loop skips it.
                                        if (!stateGroups.TryGetValue(tmpRestoreFile.DirectoryId, out var bucket))
                                        {
                                            bucket = new List<RestoreFileItem>();
                                            stateGroups[tmpRestoreFile.DirectoryId] = bucket;
                                        }
                                        bucket.Add(tmpRestoreFile);

                                        // Sum of every queued file's size, failed ones included;
                                        // it becomes the denominator of the progress ratio.
                                        if (item.Value.Size != null)
                                        {
                                            completedCapacity += item.Value.Size.GetValueOrDefault();
                                        }

                                        // Each queued item gets a row in the service database
                                        // under the init transaction; later status changes update
                                        // that row.
                                        serviceManagerTx.InsertRestoreFile(tmpRestoreFile);
                                    }
                                }
                            }

                            logger.Debug($"Before serviceInitTransaction.Commit();");
                            // Committing here makes the full restore list durable before any file
                            // is copied; status updates from then on go to a new transaction.
                            serviceInitTransaction.Commit(); // 成功時に確定
                            logger.Debug($"After  serviceInitTransaction.Commit();");
                            serviceUpdateTransaction = serviceConn.BeginTransaction();
                            serviceManager = new ServiceManager(serviceDB, serviceUpdateTransaction);
                            logger.Debug($"serviceManager = new ServiceManager(serviceDB, serviceUpdateTransaction);");

                            // Temp フォルダー作成
                            Directory.CreateDirectory(tempWorkDir).Attributes |= FileAttributes.Hidden;
                            var stateGroupCount = stateGroups.Count;

                            // The battery and cancel checks run before each group and again before
                            // each file.
                            foreach (var group in stateGroups)
                            {
                                if (wasCancel) { break; }
                                // ComputerStatus queries power only once per check interval, so
                                // most calls return the cached answer.
                                if (ComputerStatus())
                                {
                                    wasCancel = true;
                                    cancelErrMessage = "バッテリー残量が少ないため、復元をキャンセルしました。";
                                    break;
                                }

                                var dirId = group.Key;
                                var fileList = group.Value;

                                if (fileList != null && fileList.Count > 0)
                                {
                                    // Progress is 10 plus 80 times the share of bytes already
                                    // reached; e.g. 300 of 1200 bytes gives 10 + 0.25 × 80 = 30.
                                    state.Progress.Processed = CalculateProgress(completedCapacity, totalCapacity);
                                    state.Progress.FolderName = fileList[0]?.DirectoryName ?? string.Empty;
                                    state.Progress.FilesNum = fileList.Count;

                                    // 各ファイルを移動  

                                    foreach (var file in fileList)
                                    {
                                        if (wasCancel) { break; }
                                        if (ComputerStatus())
                                        {
                                            wasCancel = true;
                                            cancelErrMessage = "バッテリー残量が少ないため、復元をキャンセルしました。";
                                            break;
                                        }

                                        // Throws OperationCanceledException, handled by the catch
                                        // that records a user cancel and commits both
                                        // transactions.
                                        ct.ThrowIfCancellationRequested(); // キャンセルがリクエストされたかを確認

                                        // Computed before this file's size is added, so the
                                        // current file counts from the next update on.
                                        state.Progress.Processed = CalculateProgress(completedCapacity, totalCapacity);
                                        // Skipped and failed files still add their size, so
                                        // progress moves past them as well.
                                        totalCapacity += (file.Size ?? 0);

                                        // status: 0=NotRestored, 1=Restored, 2=restore again, 3=peses
                                        if ((file.status) == 3) { continue; }  // Skip DummyRestore error
                                        if ((file.status) == 1) { continue; }  // Skip Restored

                                        // An existing destination of the same size whose write
                                        // time TimeHelper accepts against the source is marked 1
                                        // without copying; RestoreTargetFileSize is kept for the
                                        // same-file list either way.
                                        FileInfo fi = new FileInfo(file.ToPath);
                                        if (fi.Exists)
                                        {
                                            file.RestoreTargetFileSize = fi.Length;
                                            if (fi.Length == file.Size && TimeHelper.IsFileLastWriteTimeDiffLessThan3Seconds(file.FromPath, file.ToPath))
                                            {
                                                file.status = 1;
                                                serviceManager.UpdateRestoreFile(file);
                                                continue;  // 復元済みとしてスキップ
                                            }
                                        }

                                        bool isEqual = false;
                                        // Only an existing source is hashed; a missing one goes
                                        // straight to the failure branch below.
                                        if (!string.IsNullOrEmpty(file.FromPath) && System.IO.File.Exists(file.FromPath))
                                        {
                                            try
                                            {
                                                // Hashes the backup copy and compares the hex text
                                                // with the item's stored Hash; a read error is
                                                // logged and leaves isEqual false.
                                                isEqual = file.Hash == CreateFileHash(file.FromPath);
                                            }
                                            catch (Exception ex)
                                            {
                                                logger.Error($"[Exception] 復元元ファイル({file.FromPath})のハッシュ取得失敗: {ex.Message}");
                                                _RestHistory.AddLogToBuf(new RestoreHistoryItem(2, "復元元ファイル(" + file.FromPath + $")のハッシュ取得失敗 : " + ex.Message, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                            }
                                        }

                                        // A missing source, an unreadable source and a hash
                                        // mismatch all end as status 3 here.
                                        if (!isEqual)
                                        {
                                            logger.Error($"[Exception] 復元元ファイル({file.FromPath})が存在しないまたはファイルが破損しています [Class] " + file.ToString());
                                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(2, "復元元ファイル(" + file.FromPath + $")存在しないまたはファイルが破損しています", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                                            file.status = 3; // DummyRestore error                                
                                        }
                                        if (file.status == 3) { continue; }  // Skip DummyRestore error
                                        if (file.status == 1) { continue; }  // Skip Restored

                                        // A missing source or destination drive stops the whole
                                        // run, not only this file.
                                        if (TryGetMissingDriveMessage(file.FromPath, file.ToPath, out var driveErr))
                                        {
                                            file.status = 3;
                                            serviceManager.UpdateRestoreFile(file);
                                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, driveErr, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                            wasCancel = true;
                                            cancelErrMessage = driveErr;
                                            break;
                                        }

                                        // The temp copy is named by file id, so files with the
                                        // same name from different folders do not collide in the
                                        // work folder.
                                        string tempPath = Path.Combine(tempWorkDir, file.file_id.ToString());


                                        // Reached only when the source disappears after the hash
                                        // check; it stops the run when the drive is gone.
                                        if (!System.IO.File.Exists(file.FromPath))
                                        {
                                            file.status = 3;
                                            logger.Error($"[ERROR] 復元元ファイル({file.FromPath})が存在しません [Class] " + file.ToString());
                                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(2, "復元元ファイル(" + file.FromPath + ")が見つかりません。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                            serviceManager.UpdateRestoreFile(file);
                                            if (TryGetMissingDriveMessage(file.FromPath, file.ToPath, out var missingSourceMsg))
                                            {
                                                wasCancel = true;
                                                cancelErrMessage = missingSourceMsg;
                                                break;
                                            }
                                            // Without a lost drive only this file fails and the
                                            // loop moves on.
                                            continue;
                                        }

                                        bool tempMoveSuccess = false;
                                        try
                                        {
                                            // The placement step below reads this work-folder copy
                                            // rather than the backup file; a leftover temp file
                                            // with the same id is overwritten.
                                            System.IO.File.Copy(file.FromPath, tempPath, true);
                                            tempMoveSuccess = true;
                                        }
                                        catch (DirectoryNotFoundException)
                                        {
                                            // A missing folder during the copy is treated as a
                                            // lost drive and stops the run.
                                            file.status = 3;
                                            serviceManager.UpdateRestoreFile(file);
                                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, "復元元または復元先ドライブが見つかりません。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                            wasCancel = true;
                                            cancelErrMessage = "復元元または復元先ドライブが見つかりません。";
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Other copy errors stop the run only when a drive
                                            // check fails; otherwise just this file is marked 3
                                            // and the loop continues.
                                            logger.Error($"[Exception] 復元のファイルはまずTempフォルダーへコピーする: ファイル({file.FromPath})の復元中にエラーが発生しました。: " + ex.Message);
                                            if (TryGetMissingDriveMessage(file.FromPath, file.ToPath, out var tempCopyDriveMsg))
                                            {
                                                file.status = 3;
                                                serviceManager.UpdateRestoreFile(file);
                                                _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, tempCopyDriveMsg, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                                wasCancel = true;
                                                cancelErrMessage = tempCopyDriveMsg;
                                                break;
                                            }
                                            file.status = 3;
                                            serviceManager.UpdateRestoreFile(file);
                                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, "ファイル(" + file.FromPath + ")の復元中にエラーが発生しました。 " + ex.Message, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                            continue;
                                        }

                                        if (tempMoveSuccess)
                                        {
                                            // ファイルを移動
                                            try
                                            {
                                                // Creates the destination folder tree first, since
                                                // every placement method copies into an existing
                                                // folder.
                                                string? toDir = Path.GetDirectoryName(file.ToPath);
                                                if (!string.IsNullOrEmpty(toDir) && !Directory.Exists(toDir))
                                                {
                                                    Directory.CreateDirectory(toDir);
                                                }

                                                long restoreStatus = 0;
                                                // Results: 1 placed, 2 destination already exists
                                                // (mode 0), 3 failed, 4 locked in overwrite mode,
                                                // and 0 when the user skipped a locked file.
                                                switch (mode)
                                                {
                                                    // Mode 0 never overwrites; an existing file comes
                                                    // back as 2 and is added to the response so the
                                                    // caller can decide per file.
                                                    case 0:
                                                        restoreStatus = DetermineByFileUnit(tempPath, file.ToPath);
                                                        if (restoreStatus == 2)
                                                        {
                                                            // The entry is built from the backup path, not the
                                                            // temp copy that the finally below deletes.
                                                            AddSameFileToList(res.File, file, restoreFileList);
                                                        }

                                                        break;
                                                    // Mode 1 places the file beside an existing one
                                                    // under a numbered name.
                                                    case 1:
                                                        restoreStatus = AddNumToFileName(tempPath, file.ToPath);
                                                        break;
                                                    // Mode 2 overwrites; a status 4 pauses the run and
                                                    // publishes the locked path so the user can retry or
                                                    // skip.
                                                    case 2:
                                                        while (true)
                                                        {
                                                            // Checked before each overwrite attempt, so a cancel
                                                            // during retries returns before touching the file
                                                            // again.
                                                            if (ct.IsCancellationRequested) { return; }
                                                            restoreStatus = FileOverwrite(tempPath, file.ToPath);
                                                            if (restoreStatus != 4) { break; }
                                                            // Flags change under SyncRoot and UpdateId is
                                                            // bumped, so a reader sees the waiting state and the
                                                            // path as one update.
                                                            lock (state.SyncRoot)
                                                            {
                                                                state.LockedFilePath = file.ToPath;
                                                                state.IsWaitingForUser = true;
                                                                state.UpdateId++;
                                                            }

                                                            // Blocks this thread until the user signals or the
                                                            // token is cancelled; index 0 is UserSignal and 1
                                                            // the token.
                                                            int userIdx = WaitHandle.WaitAny(new WaitHandle[]
                                                                        {
                                                                            state.UserSignal,
                                                                            ct.WaitHandle
                                                                        });

                                                            lock (state.SyncRoot)
                                                            {
                                                                state.IsWaitingForUser = false;
                                                                state.LockedFilePath = null;
                                                                state.UpdateId++;
                                                            }

                                                            // Cancellation while waiting returns at once; the
                                                            // finally blocks still delete the temp file and work
                                                            // folder, and the commits further down are not
                                                            // reached.
                                                            if (userIdx == 1)
                                                            {
                                                                return;
                                                            }

                                                            // Skip leaves the file at 0; any other action loops
                                                            // back and tries the overwrite again.
                                                            if (state.PendingUserAction == UserAction.Skip)
                                                            {
                                                                restoreStatus = 0;
                                                                break;
                                                            }
                                                        }
                                                        break;
                                                    // Mode 3 keeps an existing destination and reports 1
                                                    // for it as well.
                                                    case 3:
                                                        restoreStatus = FileSkip(tempPath, file.ToPath);
                                                        break;
                                                }

                                                // Saved to the service row under the update
                                                // transaction, whatever the result.
                                                file.status = restoreStatus;
                                                serviceManager.UpdateRestoreFile(file);

                                                // A failure caused by a lost drive sets wasCancel,
                                                // which ends the loops at the next file's check
                                                // after this iteration's temp cleanup.
                                                if (restoreStatus == 3
                                                    && TryGetMissingDriveMessage(file.FromPath, file.ToPath, out var postRestoreDriveMsg))
                                                {
                                                    errorCount += 1;
                                                    _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, postRestoreDriveMsg, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                                    wasCancel = true;
                                                    cancelErrMessage = postRestoreDriveMsg;
                                                }
                                                continue;
                                            }
                                            catch (Exception ex)
                                            {
                                                logger.Error($"[Exception] Tempフォルダーから復元先へコピーする: ファイル({file.ToPath})の復元中にエラーが発生しました。: " + ex.Message);
                                                if (TryGetMissingDriveMessage(file.FromPath, file.ToPath, out var tempToDestDriveMsg))
                                                {
                                                    file.status = 3;
                                                    serviceManager.UpdateRestoreFile(file);
                                                    errorCount += 1;
                                                    _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, tempToDestDriveMsg, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                                    wasCancel = true;
                                                    cancelErrMessage = tempToDestDriveMsg;
                                                    // Here too the stop takes effect at the next file's
                                                    // check.
                                                    continue;
                                                }
                                                file.status = 3;
                                                serviceManager.UpdateRestoreFile(file);
                                                _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, "ファイル(" + file.ToPath + ")の復元中にエラーが発生しました。 " + ex.Message, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                                continue;
                                            }
                                            finally
                                            {

                                                // Runs on every path out of the placement try,
                                                // including continue and the return while waiting,
                                                // so no file copy stays in the work folder.
                                                try
                                                {
                                                    DeleteFileForce(tempPath);
                                                }
                                                catch (Exception ex)
                                                {
                                                    logger.Error($"[Exception] DeleteFileForce({tempPath}): {ex.Message}");
                                                }
                                            }
                                        }
                                    }
                                    process_num++;
                                }
                            }
                            // Final progress after the loop; once every file has been reached this
                            // gives 90.
                            state.Progress.Processed = CalculateProgress(completedCapacity, totalCapacity);

                            // Both branches commit the update and backup transactions, so statuses
                            // written before a stop are kept.
                            if (wasCancel)
                            {
                                logger.Error($"[Exception] 復元エラーが発生しました。: " + cancelErrMessage);
                                TryCommit(serviceUpdateTransaction);  // ★DB更新用トランザクション
                                TryCommit(transaction);

                                state.ErrorMessage = cancelErrMessage ?? "復元エラーが発生しました。";
                                state.IsCompleted = true;
                                return;
                            }
                            else
                            {
                                TryCommit(serviceUpdateTransaction);  // ★DB更新用トランザクション
                                TryCommit(transaction);

                                // res carries only mode 0 conflicts; it stays empty for the other
                                // modes.
                                state.Result = res;
                                state.IsCompleted = true;
                            }
                        }

                        catch (DirectoryNotFoundException ex)
                        {
                            // Raised by a lost folder outside the per-file handlers; statuses
                            // written so far are still committed.
                            logger.Error($"[Exception] 復元場所が見つかりません。: " + ex.Message);

                            TryCommit(serviceUpdateTransaction);
                            TryCommit(transaction);

                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, $"復元場所が見つかりません。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                            state.IsCompleted = true;
                            state.ErrorMessage = ex.Message;
                        }

                        catch (OperationCanceledException ex)
                        {
                            // The state gets a fixed English text, and the history entry uses
                            // level 0 rather than 1.
                            logger.Error($"[Exception] ユーザーが復元をキャンセルしました。: " + ex.Message);

                            TryCommit(serviceUpdateTransaction);
                            TryCommit(transaction);

                            Trace.WriteLine(ex.Message);
                            state.IsCompleted = true;
                            state.ErrorMessage = "Canceled by user";

                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(0, $"ユーザーが復元をキャンセルしました。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                        }


                        catch (Exception ex)
                        {
                            // Any other failure, including one before the init commit; in that
                            // case the init transaction is rolled back by its disposal in the
                            // outer finally.
                            logger.Error($"[Exception] ファイル復元中にエラーが発生しました。: " + ex.Message);

                            TryCommit(serviceUpdateTransaction);
                            TryCommit(transaction);

                            _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, $"ファイル復元中にエラーが発生しました。" + ex.Message, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                            state.IsCompleted = true;
                            state.ErrorMessage = ex.Message;
                        }

                        finally
                        {

                            logger.Debug($"finally before serviceUpdateTransaction?.Dispose() try block");
                            try
                            {
                                // Ends the update transaction after the commits above, or without
                                // a commit when a mode 2 wait returned early.
                                serviceUpdateTransaction?.Dispose();
                            }
                            catch (Exception ex)
                            {
                                logger.Error($"[Exception] serviceUpdateTransaction?.Dispose(): " + ex.Message);
                            }
                            logger.Debug($"        after  serviceUpdateTransaction?.Dispose() try block");

                            try
                            {
                                // Removes the hidden work folder and anything left in it,
                                // read-only files included.
                                if (Directory.Exists(tempWorkDir))
                                {
                                    DeleteDirectoryForce(tempWorkDir);
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Error($"Tempファイル削除失敗: " + ex.Message);
                            }
                        }
                    }
                }
                
                finally
                {
                    logger.Debug($"before loggerHis.SaveLogsToDB(serviceConn);");
                    // History is flushed in the outer finally, so early returns before the
                    // transactions exist are also recorded. The init transaction still open on an
                    // early return is ended first, or it would roll the history back.
                    serviceInitTransaction.Dispose();
                    // Writes the buffered history through the same service connection after the
                    // init transaction has ended.
                    _RestHistory.SaveLogsToDB(serviceConn);
                    logger.Debug($"after  loggerHis.SaveLogsToDB(serviceConn);");
                    // Reports the drive-missing failures counted during the run.
                    RecordGa4ErrorDeferred(Ga4ErrorCountKind.RestoreFailed, errorCount);
                }
            }

            logger.Debug("[FUNC] RestoreAndGetSameFile.Execute() END");
        }

        /// <summary>
        /// Records one telemetry error per counted failure; zero or a negative count records
        /// nothing.
        /// </summary>
        private static void RecordGa4ErrorDeferred(Ga4ErrorCountKind kind, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Ga4WeeklyTelemetry.RecordError(kind);
            }
        }

        /// <summary>
        /// Describes one conflict for the response: the backup copy's path, write time and size
        /// against the existing destination's path, write time and size.
        /// </summary>
        private void AddSameFileToList(List<SameFileEntity> list, RestoreTarget item, Dictionary<long, RestoreFileItem> restoreFileItemList)
        {
            SameFileEntity file = new SameFileEntity();
            long fileId = item.file_id ?? -1;

            string fileRealPath = item.FromPath ?? "";
            // Read from the backup file, since item.FromPath is still the backup path at this
            // point.
            var fileRealDate = File.GetLastWriteTime(item.FromPath);

            var fileRealSize = 0L;
            var restoreTargetFileSize = 0L;
            // Sizes come from the restore list by file id; an item not found there, or with no id
            // (-1), reports 0 for both sizes.
            if (restoreFileItemList.TryGetValue(fileId, out var restoreFileItem))
            {
                fileRealSize = restoreFileItem.Size.GetValueOrDefault();
                restoreTargetFileSize = restoreFileItem.RestoreTargetFileSize.GetValueOrDefault();
            }

            string fileOriginalPath = item.ToPath ?? "";
            var fileOriginalDate = File.GetLastWriteTime(item.ToPath);
            // The destination size measured before copying, when the existence check found a file
            // there.
            var fileOriginalSize = restoreTargetFileSize;

            file.FileId = fileId;
            file.FileRealPath = fileRealPath;
            file.FileRealDate = fileRealDate;
            file.FileRealSize = fileRealSize;

            file.FileOriginalPath = fileOriginalPath;
            file.FileOriginalDate = fileOriginalDate;
            file.FileOriginalSize = fileOriginalSize;

            list.Add(file);
        }

        /// <summary>
        /// Mode 3: an existing destination is kept and counted as 1, otherwise the file is copied
        /// without overwrite; any copy error gives 3.
        /// </summary>
        private static long FileSkip(string fromPath, string toPath)
        {
            if (!IsDriveReadyForPath(fromPath) || !IsDriveReadyForPath(toPath)) return 3;
            if (File.Exists(toPath)) { return 1; }

            try
            {
                // With overwrite off, a file created at the destination after the existence check
                // makes the copy throw and return 3.
                File.Copy(fromPath, toPath, false);
                return 1;
            }
            catch
            {
                return 3;
            }
        }

        /// <summary>
        /// Mode 1: finds the first free name by adding _1, _2 and so on before the extension; e.g.
        /// with "report.txt" and "report_1.txt" present the copy becomes "report_2.txt".
        /// </summary>
        private static long AddNumToFileName(string fromPath, string toPath)
        {
            try
            {
                if (!IsDriveReadyForPath(fromPath) || !IsDriveReadyForPath(toPath)) return 3;
                string? directory = Path.GetDirectoryName(toPath);
                string fileName = Path.GetFileNameWithoutExtension(toPath);
                string extension = Path.GetExtension(toPath);

                // A path with no folder part cannot take a numbered name, so it fails as 3.
                if (string.IsNullOrEmpty(directory)) { return 3; }

                string tempPath = toPath;
                int counter = 1;

                while (File.Exists(tempPath))
                {
                    string newFileName = $"{fileName}_{counter}{extension}";
                    tempPath = Path.Combine(directory, newFileName);
                    counter++;
                }

                // With overwrite off, a file appearing at the chosen name before the copy makes it
                // throw and return 3.
                File.Copy(fromPath, tempPath, false);
                return 1;
            }
            catch
            {
                return 3;
            }
        }

        /// <summary>
        /// Mode 2: overwrites the destination; an IOException with both drives still ready is
        /// reported as 4 so Execute can wait for the user, and any other failure as 3.
        /// </summary>
        private static long FileOverwrite(string fromPath, string toPath)
        {
            try
            {
                if (!IsDriveReadyForPath(fromPath) || !IsDriveReadyForPath(toPath)) return 3;
                File.Copy(fromPath, toPath, true);
                return 1;
            }
            catch (IOException) //ファイルでの判断が必要な場合
            {
                if (!IsDriveReadyForPath(fromPath) || !IsDriveReadyForPath(toPath)) return 3;
                return 4;
            }
            catch
            {
                return 3;
            }
        }

        /// <summary>
        /// Mode 0: copies only when nothing exists at the destination; an IOException with both
        /// drives ready, such as an existing file, gives 2 for the same-file list.
        /// </summary>
        private static long DetermineByFileUnit(string fromPath, string toPath)
        {
            try
            {
                if (!IsDriveReadyForPath(fromPath) || !IsDriveReadyForPath(toPath)) return 3;
                File.Copy(fromPath, toPath, false);
                return 1;
            }
            catch (IOException) //ファイルでの判断が必要な場合
            {
                if (!IsDriveReadyForPath(fromPath) || !IsDriveReadyForPath(toPath)) return 3;
                return 2;
            }
            catch
            {
                return 3;
            }
        }

        /// <summary>
        /// Display label per directory type code, matching GetPathFromType and the special-folder
        /// keys; null and unknown codes get the catch-all label.
        /// </summary>
        public static string GetNameFromType(long? typeId)
        {
            return typeId switch
            {
                10 => "デスクトップ",
                11 => "ドキュメント",
                12 => "ピクチャ",
                13 => "ビデオ",
                14 => "ミュージック",
                20 => "ダウンロード",
                _ => "その他"
            };
        }

        /// <summary>
        /// Folder name used under a save folder and under the backup path; "Other" covers type 0,
        /// null and unknown codes, and Execute drops it as an empty segment only for save-folder
        /// destinations.
        /// </summary>
        public string GetPathFromType(long? typeId)
        {
            return typeId switch
            {
                10 => "Desktop",
                11 => "Documents",
                12 => "Pictures",
                13 => "Videos",
                14 => "Music",
                20 => "Downloads",
                _ => "Other"
            };
        }

        // 進捗率を計算して整数で返すヘルパー関数
        /// <param name="totalCapacity">終了時点で処理対象となる総量（バイト、>=0）。0 以下はゼロ区間として扱う。</param>
        /// <param name="completedCapacity">現在までに処理済みの分量（バイト）。総量を超えた場合は総量で頭打ち。</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int CalculateProgress(long totalCapacity, long completedCapacity)
        {
            // 0 割り防止・負数防止
            if (totalCapacity <= 0) return 10; // 合計が無い＝途中経過は無い
            // Clamping keeps the ratio within 0 to 1, so the result stays between 10 and 90; e.g.
            // total 200 and completed 250 gives 90.
            if (completedCapacity < 0) completedCapacity = 0;
            if (completedCapacity > totalCapacity) completedCapacity = totalCapacity;

            // [0.0, 1.0] の割合に変換
            double ratio = (double)completedCapacity / totalCapacity;

            // 10%～90% の範囲に写像：
            // 例: ratio=0.0 -> 10, ratio=0.5 -> 50, ratio=1.0 -> 90
            double mapped = 10 + ratio * (90 - 10);

            // 四捨五入して整数に丸める
            int result = (int)Math.Round(mapped, MidpointRounding.AwayFromZero);

            // Example: total 1000 and completed 375 give 10 + 0.375 × 80 = 40; total 160 and
            // completed 1 give 10.5, rounded away from zero to 11.
            return result;
        }

        /// <summary>
        /// 大容量ストリームでも省メモリ・高速に 64bit ハッシュ値を取得
        /// </summary>
        /// <param name="path">取得対象のファイルパス</param>
        /// 宣言: createFileHash — 指定ファイルの高速ハッシュ（XXH3）を算出し、16進文字列で返す
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private string CreateFileHash(string path)
        {
            // Streams the file in 1 MiB chunks, so memory use stays fixed whatever the file size.
            using var fs = File.OpenRead(path);
            var xx = new XxHash3();
            int read = fs.Read(_FileHashBuf, 0, _FileHashBufLen);

            while (read > 0)
            {
                xx.Append(_FileHashBuf.AsSpan(0, read));
                read = fs.Read(_FileHashBuf, 0, _FileHashBufLen);
            }

            // XXH3 gives 8 bytes, shown as 16 uppercase hex digits once BitConverter's dashes are
            // removed; the stored Hash must use the same form to compare equal.
            return BitConverter.ToString(xx.GetHashAndReset()).Replace("-", string.Empty);
        }

        /// <summary>
        /// Commits when there is a transaction and only logs a failure, so one failed commit does
        /// not stop the other commit or the state updates after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void TryCommit(SqliteTransaction? transaction)
        {
            if (transaction == null) return;
            try
            {
                transaction.Commit();
            }
            catch (Exception ex)
            {
                logger.Error($"[Exception] TryCommit(): " + ex.Message);
            }
        }

        /// <summary>
        /// True only when the path has a root and that drive reports ready; blank or relative paths
        /// give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsDriveReadyForPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;
            string? root = Path.GetPathRoot(path);
            if (string.IsNullOrWhiteSpace(root)) return false;
            try
            {
                var drive = new DriveInfo(root);
                return drive.IsReady;
            }
            catch
            {
                // If constructing DriveInfo throws, the root folder's existence is used instead.
                try
                {
                    return Directory.Exists(root);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Names the first unready drive, checking the source before the destination; blank paths
        /// are ignored, so two blank paths give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool TryGetMissingDriveMessage(string fromPath, string toPath, out string message)
        {
            if (!string.IsNullOrWhiteSpace(fromPath) && !IsDriveReadyForPath(fromPath))
            {
                message = "復元元ドライブが見つかりません。";
                return true;
            }
            if (!string.IsNullOrWhiteSpace(toPath) && !IsDriveReadyForPath(toPath))
            {
                message = "復元先ドライブが見つかりません。";
                return true;
            }
            message = string.Empty;
            return false;
        }

        /// <summary>
        /// Clears read-only before deleting, since File.Delete fails on a read-only file; a missing
        /// file returns at once, and a failing delete throws to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeleteFileForce(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                FileAttributes attr = File.GetAttributes(path);
                if ((attr & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(path, attr & ~FileAttributes.ReadOnly);
                }
            }
            catch (Exception ex)
            {
                logger.Error($"[Exception] File.SetAttributes(" + path + ", attr & ~FileAttributes.ReadOnly): " + ex.Message);
            }

            File.Delete(path);
        }

        /// <summary>
        /// Deletes files first, then clears read-only on folders deepest first and on the root,
        /// then does one recursive delete; a file that cannot be deleted throws out of the method.
        /// </summary>
        private static void DeleteDirectoryForce(string path)
        {
            if (!Directory.Exists(path))
                return;

            // 1. 先に全ファイルを削除
            foreach (var file in Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories))
            {
                DeleteFileForce(file);
            }

            // 2. ディレクトリ属性をすべて解除（深いものから）
            foreach (var dir in Directory.EnumerateDirectories(path, "*", SearchOption.AllDirectories)
                                         .OrderByDescending(x => x.Length))
            {
                // A child path is always longer than its parent's, so the length sort handles
                // deeper folders first.
                try
                {
                    FileAttributes attr = File.GetAttributes(dir);
                    if ((attr & FileAttributes.ReadOnly) != 0)
                    {
                        File.SetAttributes(dir, attr & ~FileAttributes.ReadOnly);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error($"[Exception] File.SetAttributes(" + path + ", attr & ~FileAttributes.ReadOnly): " + ex.Message);
                }
            }

            // 3. ルートの ReadOnly も解除
            try
            {
                FileAttributes attr = File.GetAttributes(path);
                if ((attr & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(path, attr & ~FileAttributes.ReadOnly);
                }
            }
            catch (Exception ex)
            {
                logger.Error($"[Exception] File.SetAttributes(" + path + ", attr & ~FileAttributes.ReadOnly): " + ex.Message);
            }

            // 4. 最後に必ず再帰削除
            Directory.Delete(path, recursive: true);
        }


        /// <summary>
        /// Reads the given user's Shell Folders values; a missing key throws, while a missing value
        /// is stored as null.
        /// </summary>
        public Dictionary<long, string> GetSpecialFolderPaths(string sid)
        {
            var map = new Dictionary<long, string>();

            // The SID names the user's hive under HKEY_USERS, so the paths belong to that user
            // rather than to the account running the process.
            string userRoot = $@"{sid}\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";

            var key = Registry.Users.OpenSubKey(userRoot);
            if (key == null)
            {
                throw new Exception($"Special Folder取得失敗");
            }
            // Keys match the directory type codes of GetNameFromType; "Personal" is the value for
            // the type labelled as documents.
            map.Add(10, (string)key.GetValue("Desktop")!);
            map.Add(11, (string)key.GetValue("Personal")!);
            map.Add(12, (string)key.GetValue("My Pictures")!);
            map.Add(13, (string)key.GetValue("My Video")!);
            map.Add(14, (string)key.GetValue("My Music")!);
            // Type 20, labelled as downloads by GetNameFromType, is read from a value named by a
            // GUID.
            map.Add(20, (string)key.GetValue(@"{374DE290-123F-4565-9164-39C4925E467B}")!);

            return map;
        }

        /// <summary>
        /// True means stop: the machine runs on battery below 30 percent; the answer is cached for
        /// PowerSupplyHelper.StatusCheckInterval.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private bool ComputerStatus()
        {
            // Within the interval the previous answer is returned unchanged, including a cached
            // true.
            if (DateTime.UtcNow - _LastStatusCheckTime < PowerSupplyHelper.StatusCheckInterval)
            {
                return _LastStatusResult; // キャッシュを返す
            }

            if (PowerSupplyHelper.GetPowerSupplyMode() == PowerSupplyHelper.PowerSupplyMode.Battery &&
                PowerSupplyHelper.GetBatteryPercentage() < 30)
            {
                // A history entry is added at each real check that finds low battery, not at
                // cached returns.
                _RestHistory.AddLogToBuf(new RestoreHistoryItem(1, $"バッテリー残量が少ないため、復元をキャンセルしました。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                _LastStatusCheckTime = DateTime.UtcNow;
                _LastStatusResult = true;
                return true;
            }

            _LastStatusCheckTime = DateTime.UtcNow;
            _LastStatusResult = false;
            return false;
        }
    }
}
