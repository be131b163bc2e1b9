/*
 * Decides whether a set of backed-up files can be restored to a destination and reports drive
 * problems. It fills MemorySufficientResp flags for free space, SMART errors on the destination
 * and backup drives, a missing drive and DC power. Execute hands a local log buffer to
 * CheckRestoreCondition and saves it afterwards, even when an exception escapes.
 * CheckRestoreCondition resolves the backup volume and save path, opens the backup database under
 * a transaction and first compares a worst-case size sum with free space. Only when that sum does
 * not fit and file IDs were sent does CalculateRequiredPhysicalSizeByMode re-estimate per file,
 * using the restore mode and any file already at the destination.
 */
using log4net;
using Microsoft.Data.Sqlite;
using Microsoft.Win32;
using SBRestoreCore.Models.Internal;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using CyraTra.Common.Util;
using CyraTra.Common.Util.DriveHelper;
using CyraTra.Common.Util.VelneVan.Util;
using CyraTra.Restore.Managers;
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Utils;
using System.IO;
using System.Reflection;
using Dir = CyraTra.Common.DB.Backup.Directory;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace CyraTra.Restore.Services
{
    public class MemorySufficient
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod()!.DeclaringType!);

        public MemorySufficient()
        {
        }

        /// <summary>
        /// Every flag starts false, so any early return from the check leaves IsMemorySufficient
        /// false. A DriveNotFoundException rethrown by the check passes through after the logs are
        /// saved.
        /// </summary>
        public async Task<MemorySufficientResp> Execute(MemorySufficientReq req)
        {
            logger.Debug("[FUNC] MemorySufficient.Execute() START");

            List<RestoreHistoryItem> logBuffer = new();

            var serviceDB = new ServiceDatabase(AppContext.BaseDirectory);

            MemorySufficientResp resultData = new MemorySufficientResp
            {
                IsMemorySufficient = false,
                IsFromPathDamaged = false,
                IsToPathDamaged = false,
                IsDc = false,
                IsDriveNoExist = false
            };

            try
            {
                CheckRestoreCondition(req, serviceDB, resultData, logBuffer);
            }
            finally
            {
                // ログファイルに保存
                await RestoreHistory.Instance.SaveLogsAsync(serviceDB, logBuffer);
            }

            logger.Debug("[FUNC] MemorySufficient.Execute() END");
            return resultData;
        }

        /// <summary>
        /// Fills resultData in place. The backup volume comes from the request or, when that is
        /// empty, from the service config. An empty config value ends the check with only a history
        /// entry and every flag false.
        /// </summary>
        private void CheckRestoreCondition(
            MemorySufficientReq req,
            Database serviceDB,
            MemorySufficientResp resultData,
            List<RestoreHistoryItem> logBuffer)
        {
            Database? backupDB = null;

            // Used both to locate the backup database and, through its root, for the SMART check
            // on the read side.
            string sourceVolumnPATH; // "E:\\"

            string? driveLetter = null;

            #region VolunmPath

            //バックアップ先のPATH取得
            if (string.IsNullOrEmpty(req.TargetVolumn))
            {
                ServiceManager serviceMana = new(serviceDB, null);
                Config serviceConfig = serviceMana.GetBackupConfig();

                if (string.IsNullOrEmpty(serviceConfig.TargetVolumn))
                {
                    logBuffer.Add(new RestoreHistoryItem(1, "バックアップ先ボリューム名取得失敗", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                    return;
                }
                else
                {
                    sourceVolumnPATH = serviceConfig.TargetVolumn; // "E:\\"
                }
            }
            else
            {
                sourceVolumnPATH = req.TargetVolumn;
            }

            // Pathを作成
            string backupRootPATH = sourceVolumnPATH + BackupDatabase.RelativeBackupDatabasePath;

            // A missing backup folder sets IsDriveNoExist without a history entry and returns
            // before any database is opened.
            if (!Directory.Exists(backupRootPATH))
            {
                logger.Error("[ERROR] Not found BackupRootPath=" + backupRootPATH);
                resultData.IsDriveNoExist = true;
                return;
            }

            backupDB = new BackupDatabase(backupRootPATH);
            using var conn = backupDB.CreateConnection(SqliteOpenMode.ReadWriteCreate);
            // Committed only after every check below completes. Each early return and the general
            // catch leave it uncommitted, and the using declaration disposes it.
            using var transaction = conn.BeginTransaction();
            logger.Debug("using var transaction = conn.BeginTransaction();");

            MemorySufficientManager memoMana = new MemorySufficientManager(backupDB, transaction);
            string? savePath = null;
            // Headroom kept free on the system drive: 200 × 1024 × 1024 = 209,715,200 bytes.
            long othersRatioMb = 200;
            try
            {
                savePath = req.SavePath;
                List<long> fileSizeList = req.FileSizeList;

                #region 容量取得

                // With no save path in the request, the default comes from the backup database. If
                // that folder is gone but its root exists, the root is used instead, e.g. a
                // missing D:\Restore\Data falls back to D:\. A missing root sets IsDriveNoExist.
                if (string.IsNullOrEmpty(savePath))
                {
                    savePath = memoMana.GetDefaultSavePath();

                    if (!Directory.Exists(savePath))
                    {
                        string? root = Path.GetPathRoot(savePath);
                        if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                        {
                            logger.Error("[ERROR] Not found savePath=" + savePath);
                            logBuffer.Add(new RestoreHistoryItem(1, "復元先が見つかりません。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                            resultData.IsDriveNoExist = true;
                            return;
                        }
                        savePath = root;
                    }
                }

                // A zero cluster size from the manager is replaced with 4096, so the size
                // calculations below always get a nonzero cluster size.
                uint clusterSize = memoMana.GetClusterSize(savePath!);
                if (clusterSize == 0)
                {
                    clusterSize = 4096;
                }

                // Example: a system drive with 1,073,741,824 bytes free leaves 1,073,741,824 −
                // 209,715,200 = 864,026,624 bytes for the restore. A non-system drive keeps all of
                // its free space, and a negative result is clamped to 0.
                long systemDriveReservedBytes = DriveHelper.IsSystemDrive(savePath!) ? othersRatioMb * 1024L * 1024L : 0L;
                long ridCurrentFreeSpace = memoMana.GetDriveFreeSpace(savePath!);
                long availableBytesForRestore = ridCurrentFreeSpace - systemDriveReservedBytes;
                if (availableBytesForRestore < 0)
                    availableBytesForRestore = 0;

                // Worst-case need: each requested size is converted by the manager to its on-disk
                // size for this cluster size, then summed, ignoring any files already at the
                // destination.
                long maxPossibleRequiredBytes = 0;
                foreach (long nFileSize in fileSizeList)
                {
                    maxPossibleRequiredBytes += memoMana.CalculatePhysicalSize(nFileSize, clusterSize);
                }

                long totalRestoreRequiredBytes;
                // When the worst case fits, the slower per-file pass is skipped.
                if (maxPossibleRequiredBytes <= availableBytesForRestore)
                {
                    logger.Debug($"{nameof(maxPossibleRequiredBytes)}={maxPossibleRequiredBytes} <= {nameof(availableBytesForRestore)}={availableBytesForRestore}");
                    totalRestoreRequiredBytes = maxPossibleRequiredBytes;
                }
                else
                {
                    // 容量不足の場合は上書き状態を見て復元に必要なバイト数を再計算する
                    if (req.FileIdList.Count > 0)
                    {
                        // Requires file IDs because the refined pass reads file rows from the
                        // backup database. A negative result marks a failed calculation and ends
                        // the check with IsMemorySufficient false and no commit. Without IDs, the
                        // worst case stands.
                        totalRestoreRequiredBytes = CalculateRequiredPhysicalSizeByMode(
                            req, sourceVolumnPATH, backupDB, memoMana, clusterSize, savePath!, availableBytesForRestore, logBuffer);
                        if (totalRestoreRequiredBytes < 0)
                        {
                            logger.Error($"[ERROR] 復元容量計算失敗 {nameof(totalRestoreRequiredBytes)}={totalRestoreRequiredBytes}");
                            logBuffer.Add(new RestoreHistoryItem(1, "復元容量計算失敗", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                            return;
                        }
                    }
                    else
                    {
                        totalRestoreRequiredBytes = maxPossibleRequiredBytes;
                    }
                }

                // The reserve is added back so the comparison uses raw free space. For example, a
                // need of 900,000,000 plus the 209,715,200 reserve against 1,073,741,824 free
                // gives a shortage of 35,973,376 bytes.
                long totalRequest = totalRestoreRequiredBytes + systemDriveReservedBytes;

                if (ridCurrentFreeSpace >= totalRequest)
                {
                    #region IsMemorySufficient

                    resultData.IsMemorySufficient = true;

                    #endregion IsMemorySufficient
                }
                else
                {
                    long shortageBytes = totalRequest - ridCurrentFreeSpace;
                    logger.Warn($"[WARN] 復元場所{savePath} , 空き容量が不足しています。shortage={shortageBytes}:  totalPhysicalSize={totalRequest} - freeSpace={ridCurrentFreeSpace}");
                    logBuffer.Add(new RestoreHistoryItem(0, $"復元場所" + savePath + " , 空き容量が不足しています。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                    resultData.IsMemorySufficient = false;
                }

                #endregion 容量取得

                #region ドライブ確認

                #region 書き込み先ドライブ確認

                // 復元先ドライブの物理状態確認
                if (!string.IsNullOrEmpty(savePath))
                {
                    // The drive root, e.g. "E:\", is what IsDriveDamaged compares with each
                    // physical drive's letter. It is also the value named in the
                    // DriveNotFoundException message, where it is still null if the exception came
                    // before this point.
                    driveLetter = Path.GetPathRoot(savePath);
                    if (IsDriveDamaged(driveLetter))
                    {
                        resultData.IsToPathDamaged = true;
                        logger.Error($"[ERROR] 復元先のドライブ({driveLetter})は書き込み寿命に達しています。別のドライブを復元場所として選択してください。");
                        logBuffer.Add(new RestoreHistoryItem(2, $"復元先のドライブ({driveLetter})は書き込み寿命に達しています。別のドライブを復元場所として選択してください。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                    }
                }

                #endregion 書き込み先ドライブ確認

                #region 読み取り先ドライブ確認

                // バックアップ元ドライブの物理状態確認
                if (!string.IsNullOrEmpty(sourceVolumnPATH))
                {
                    string? drive = Path.GetPathRoot(sourceVolumnPATH);
                    // Unlike the destination check, a damaged backup drive only sets its flag,
                    // with no log or history entry.
                    resultData.IsFromPathDamaged = IsDriveDamaged(drive);
                }

                #endregion 読み取り先ドライブ確認

                #endregion ドライブ確認

                #region DC検査

                //DC検査
                if (PowerSupplyHelper.GetPowerSupplyMode() == PowerSupplyHelper.PowerSupplyMode.Dc)
                {
                    // Reported only as a flag and has no effect on the space result.
                    resultData.IsDc = true;
                }

                #endregion DC検査
            }
            catch (DriveNotFoundException)
            {
                logger.Error($"[Exception] 復元場所のドライブ({driveLetter})が存在しません。");
                logBuffer.Add(new RestoreHistoryItem(1, $"復元場所のドライブ({driveLetter})が存在しません。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                // Rethrown after logging, so this failure reaches Execute's caller instead of
                // being folded into the response, while Execute's finally still saves the history.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure ends the check with the flags set so far and without
                // committing.
                logger.Error("[Exception] 復元容量計算中にエラーが発生しました。 " + e.Message);
                logBuffer.Add(new RestoreHistoryItem(1, "復元容量計算中にエラーが発生しました。 " + e.Message, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                return; // エラー発生時はコミットしない
            }

            // トランザクションをコミットします　 
            transaction.Commit();

            #endregion VolunmPath
        }

        /// <summary>
        /// Estimates the bytes that restoring req.FileIdList would add at the destination, counting
        /// existing files and req.Mode. It returns 0 when no file rows are found and −1 after
        /// logging any exception. It stops with the running total once that total exceeds
        /// availableBytesForRestore, which gives the same insufficient result at the caller. It
        /// also stores the file rows in the GetRestoreResultManager singleton.
        /// </summary>
        private long CalculateRequiredPhysicalSizeByMode(
            MemorySufficientReq req,
            string backupVolumn,
            Database backupDb,
            MemorySufficientManager manager,
            uint clusterSize,
            string savePath,
            long availableBytesForRestore,
            List<RestoreHistoryItem> logBuffer)
        {
            logger.Debug("[FUNC] MemorySufficient.CalculateRequiredPhysicalSizeByMode() START");
            try
            {
                // Created without a transaction, so its reads do not use the caller's open
                // transaction.
                RestoreAndGetSameFileManager sameFileManager = new(backupDb, null);

                // 復元対象ディレクトリID一覧取得
                var restoreDirectoryIdMap = sameFileManager.GetDirectoryIdListFromFileList(req.FileIdList);

                // 復元ディレクトリ取得
                Dictionary<long, Dir> dirMap = sameFileManager.GetDirectoryFromDirectoryIdList(restoreDirectoryIdMap);

                // 復元対象ファイル取得
                Dictionary<long, CyraTra.Common.DB.Backup.File> fileMap = sameFileManager.GetFileFromFileIdList(req.FileIdList);
                if (fileMap.Count == 0)
                {
                    logger.Error("[FUNC] MemorySufficient.CalculateRequiredPhysicalSizeByMode() END by fileMap.Count=0");
                    return 0;
                }

                // （結果一時保存用）復元対象ファイルの情報を保存
                GetRestoreResultManager.Instance.SetRestoreFileRowDataList(fileMap);

                // With a custom save path, files land under that path. Otherwise they go back to
                // their original locations, rooted at the drive of the backup's original volume
                // when known, or else at the save path's root. isCustomSavePath looks at the
                // request, not at the default path resolved earlier.
                string sourceRootPath = Path.GetPathRoot(savePath) ?? savePath;
                Dictionary<long, string>? specialFolders = null;
                bool isCustomSavePath = !string.IsNullOrEmpty(req.SavePath);

                if (!isCustomSavePath)
                {
                    BackupInfo? binfo = sameFileManager.GetBackupInfo();
                    if (binfo != null && !string.IsNullOrEmpty(binfo.OriginalVolumn))
                    {
                        sourceRootPath = Path.GetPathRoot(binfo.OriginalVolumn) ?? sourceRootPath;
                    }

                    // Without a SID no special-folder map is built, so typed directories fall back
                    // to the source root in BuildRestoreToPath.
                    if (!string.IsNullOrEmpty(req.Sid))
                    {
                        specialFolders = GetSpecialFolderPaths(req.Sid);
                    }
                }

                long requiredPhysicalSize = 0;
                foreach (var fileRow in fileMap.Values)
                {
                    // Files without a loaded directory, or with a physical size of zero or less,
                    // add nothing to the total.
                    if (fileRow.DirectoryId == null || !dirMap.TryGetValue(fileRow.DirectoryId.Value, out var directory))
                    {
                        continue;
                    }

                    long fileSize = fileRow.Size ?? 0;
                    long physicalFileSize = manager.CalculatePhysicalSize(fileSize, clusterSize);
                    if (physicalFileSize <= 0)
                    {
                        continue;
                    }

                    string destinationPath = BuildRestoreToPath(savePath, sourceRootPath, isCustomSavePath, directory, fileRow, specialFolders);
                    long currentPhysicalSizeAtDestination = physicalFileSize;

                    // When no file exists at the destination, the full on-disk size is counted.
                    if (File.Exists(destinationPath))
                    {
                        long destinationSize = new FileInfo(destinationPath).Length;
                        long destinationPhysicalSize = manager.CalculatePhysicalSize(destinationSize, clusterSize);
                        string sourceFilePath = BuildRestoreFromPath(backupVolumn, directory, fileRow);
                        bool isEffectivelySame = IsEffectivelySameFile(sourceFilePath, fileSize, destinationPath);

                        // Example with a new copy of physical size 12 KB over a differing existing
                        // file of 8 KB: Overwrite and OverwriteOld count 12 KB, Skip counts 0, and
                        // any other mode counts 12 − 8 = 4 KB. A file judged the same counts 0 in
                        // every mode.
                        currentPhysicalSizeAtDestination = req.Mode switch
                        {
                            RestoreMode.Overwrite or RestoreMode.OverwriteOld => isEffectivelySame ? 0 : physicalFileSize,
                            RestoreMode.Skip => 0,
                            _ => isEffectivelySame ? 0 : Math.Max(0, physicalFileSize - destinationPhysicalSize),
                        };
                    }

                    requiredPhysicalSize += currentPhysicalSizeAtDestination;
                    // Returning once past the limit means later files are neither sized nor
                    // checked at the destination.
                    if (requiredPhysicalSize > availableBytesForRestore)
                    {
                        logger.Warn($"[FUNC] MemorySufficient.CalculateRequiredPhysicalSizeByMode() END by size over: requiredPhysicalSize={requiredPhysicalSize} > availableBytesForRestore={availableBytesForRestore}");
                        return requiredPhysicalSize;
                    }
                }

                logger.Debug("[FUNC] MemorySufficient.CalculateRequiredPhysicalSizeByMode() END");
                return requiredPhysicalSize;
            }
            catch (Exception ex)
            {
                logBuffer.Add(new RestoreHistoryItem(1, "復元容量計算中にエラーが発生しました。 " + ex.Message, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                logger.Error("[FUNC] MemorySufficient.CalculateRequiredPhysicalSizeByMode() END by Exception " + ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// Builds the file's location inside the backup from the backup volume plus the backup
        /// database's relative path, the type folder name, the directory's RealPath and the file's
        /// RealPath. Leading separators are trimmed because Path.Combine drops every earlier part
        /// when a later part is rooted.
        /// </summary>
        private static string BuildRestoreFromPath(string backupVolumn, CyraTra.Common.DB.Backup.Directory directory, CyraTra.Common.DB.Backup.File file)
        {
            string dirTypeStr = GetPathFromType(directory.DirectoryType);
            string dirPath = (directory.RealPath ?? string.Empty).TrimStart('\\', '/');
            string fileName = (file.RealPath ?? string.Empty).TrimStart('\\', '/');

            return Path.Combine(backupVolumn + BackupDatabase.RelativeBackupDatabasePath, dirTypeStr, dirPath, fileName);
        }

        /// <summary>
        /// Builds the path a file would be restored to from its original paths. With a custom save
        /// path the type folder sits under that path, except "Other", which is left out; e.g. type
        /// 11 gives savePath\Documents\dir\file. Otherwise, type 0 and types without a
        /// special-folder entry use sourceRootPath, and the rest use the user's shell folder.
        /// </summary>
        private static string BuildRestoreToPath(string savePath, string sourceRootPath, bool isCustomSavePath, CyraTra.Common.DB.Backup.Directory directory, CyraTra.Common.DB.Backup.File file, Dictionary<long, string>? specialFolders)
        {
            string dirTypeStr = GetPathFromType(directory.DirectoryType);
            string dirPath = (directory.OriginalPath ?? string.Empty).TrimStart('\\', '/');
            string fileName = (file.OriginalPath ?? string.Empty).TrimStart('\\', '/');

            string directoryPath;

            if (isCustomSavePath)
            {
                // 任意の復元先
                directoryPath = Path.Combine(savePath, dirTypeStr == "Other" ? string.Empty : dirTypeStr, dirPath);
            }
            else
            {
                // 同じ場所に復元
                if (directory.DirectoryType == 0)
                {
                    directoryPath = Path.Combine(sourceRootPath, dirPath);
                }
                else if (directory.DirectoryType.HasValue &&
                         specialFolders != null &&
                         specialFolders.TryGetValue(directory.DirectoryType.Value, out string? specialPath))
                {
                    directoryPath = Path.Combine(specialPath, dirPath);
                }
                else
                {
                    directoryPath = Path.Combine(sourceRootPath, dirPath);
                }
            }

            return Path.Combine(directoryPath, fileName);
        }

        /// <summary>
        /// Maps directory type IDs to folder names by subtracting 10: 10 → Desktop, 11 → Documents,
        /// 12 → Pictures, 13 → Videos, 14 → Music, 20 → Downloads. Null and every other value,
        /// including 0, give "Other". These are the same IDs GetSpecialFolderPaths uses as keys.
        /// </summary>
        private static string GetPathFromType(long? typeId)
        {
            if (!typeId.HasValue)
            {
                return "Other";
            }

            long typeNo = typeId.Value;
            long typeNoComp = typeNo - 10;

            switch (typeNoComp)
            {
                case 0:
                    return "Desktop";
                case 1:
                    return "Documents";
                case 2:
                    return "Pictures";
                case 3:
                    return "Videos";
                case 4:
                    return "Music";
                case 10:
                    return "Downloads";
                default:
                    return "Other";
            }
        }

        /// <summary>
        /// Treats the files as the same when both exist, the destination's length equals sourceSize
        /// (the size recorded in the backup row), and their last-write times differ by under 3
        /// seconds in either direction. For example, 12:00:01 and 12:00:03.5 differ by 2.5 s and
        /// match. Contents are never compared.
        /// </summary>
        private static bool IsEffectivelySameFile(string sourcePath, long sourceSize, string destinationPath)
        {
            if (!File.Exists(sourcePath) || !File.Exists(destinationPath))
            {
                return false;
            }

            long destinationSize = new FileInfo(destinationPath).Length;
            if (sourceSize != destinationSize)
            {
                return false;
            }

            DateTime sourceTime = File.GetLastWriteTime(sourcePath);
            DateTime destinationTime = File.GetLastWriteTime(destinationPath);
            return (sourceTime - destinationTime).Duration().TotalSeconds < 3;
        }

        /// <summary>
        /// Reads the user's shell folder paths from HKEY_USERS under the given SID and keys them by
        /// the directory type IDs used in GetPathFromType. A missing key throws, and the caller's
        /// catch turns that into a −1 result and a history entry.
        /// </summary>
        private static Dictionary<long, string> GetSpecialFolderPaths(string sid)
        {
            var folders = new Dictionary<long, string>();
            string subKey = $@"{sid}\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";

            using var key = Registry.Users.OpenSubKey(subKey);
            if (key == null)
            {
                throw new Exception("Special Folder取得失敗");
            }

            folders.Add(10, (string)key.GetValue("Desktop")!);
            folders.Add(11, (string)key.GetValue("Personal")!);
            folders.Add(12, (string)key.GetValue("My Pictures")!);
            folders.Add(13, (string)key.GetValue("My Video")!);
            folders.Add(14, (string)key.GetValue("My Music")!);
            folders.Add(20, (string)key.GetValue("{374DE290-123F-4565-9164-39C4925E467B}")!);
            return folders;
        }

#pragma warning disable CA1416
        // 表示用改変メソッド
        private static string FormatBytes(long bytes)
        {
            // バイトを直接MBに変換（1MB = 1024 * 1024B）
            double mb = bytes / 1024.0 / 1024.0;
            // Example: 1,572,864 bytes becomes "1.5MB", always with one decimal.
            return $"{mb:F1}MB";
        }

        /// <summary>
        /// Returns true only when a physical drive whose letter equals the given root string
        /// reports a SMART error. No matching drive, or any exception while listing drives, gives
        /// false.
        /// </summary>
        private bool IsDriveDamaged(string? driveLetter)
        {
            try
            {
                var drives = DriveUtil.GetPhysicalDriveList(@"");
                foreach (var drive in drives)
                {
                    if (drive.DriveLetter == driveLetter)
                    {
                        if (drive.DiskErrorBySmart?.IsAnyError() ?? false)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
#pragma warning restore CA1416
    }
}
