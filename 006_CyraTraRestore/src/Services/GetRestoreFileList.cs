/*
 * Builds the response that lists which backed-up folders and files can be restored, plus the
 * drives holding a readable backup. Execute takes the backup drive from the request or, when the
 * request names none, from the service configuration, and checks the password or security answer
 * only for a drive named by the request. It then reads directories and files from that drive's
 * backup database and keeps folders that have files and are not nested under another kept folder.
 * The success path and each handled failure both end by scanning drives for backups, and the
 * finally block saves the history gathered in the static logBuffer to the service database.
 */
using log4net;

using Microsoft.Data.Sqlite;

using SBRestoreCore.Models.Internal;

using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using CyraTra.Common.Util.VelneVan.Util;
using CyraTra.Restore.Managers;
using CyraTra.Restore.Models.Internal;
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Utils;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Directory = CyraTra.Common.DB.Backup.Directory;
using File = CyraTra.Common.DB.Backup.File;

namespace CyraTra.Restore.Services
{
    public class GetRestoreFileList
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public GetRestoreFileList()
        {
        }

        /// <summary>
        /// Shared by every instance and by the static FindDrivesWithFolder. Execute's finally block
        /// saves and empties it, so entries added by a FindDrivesWithFolder call made outside
        /// Execute go out with the next Execute.
        /// </summary>
        static List<RestoreHistoryItem> logBuffer = new List<RestoreHistoryItem>();

        /// <summary>
        /// should be asynchronous to avoid heavy load function warning
        /// </summary>
        public async Task<GetRestoreFileListResp> Execute(RestoreTaskState state, GetRestoreFileListReq req)
        {
            logger.Debug("[FUNC] GetRestoreFileList.Execute() START");
            // The service database lives in the application's base directory; its transaction
            // spans the whole method and is committed only after the backup data has been read in
            // full.
            var serviceDB = new ServiceDatabase(AppContext.BaseDirectory);
            using (var serviceConn = serviceDB.CreateConnection())
            {
                serviceConn.Open();
                using (SqliteTransaction serviceTransaction = serviceConn.BeginTransaction())
                {
                    var serviceManager = new ServiceManager(serviceDB, serviceTransaction);

                    Database backupDB = null!;

                    // True only when the request named the drive; only then are the password and
                    // security answer checked.
                    bool isModal = false;
                    // Stays null when neither the request nor the configuration names a drive;
                    // DISK_CHECK then passes null, so no scanned drive is marked as the current
                    // one.
                    string initTargetDisk = null!;
                    string backupSourceVolumn = null!;

                    // Starts as Critical, so an exit that sets no result, such as a null
                    // backupInfo at the password check, reports Critical.
                    var resultData = new GetRestoreFileListResp
                    {
                        Result = GetRestoreFileListResp.ResultInfo.Critical,
                        Folder = new List<RestoreFolderEntity>()
                    };

                    try
                    {

                        if (string.IsNullOrEmpty(req.TargetVolumn))
                        {
                            Config serviceConfig = serviceManager.GetBackupConfig();
                            if (string.IsNullOrEmpty(serviceConfig.TargetVolumn))
                            {
                                resultData.Result = GetRestoreFileListResp.ResultInfo.NoData;
                                logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Error, "復元元ドライブ名が取得できませんでした。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                // Skips opening any backup database; the result stays NoData and
                                // only the drive scan runs.
                                goto DISK_CHECK;
                            }
                            initTargetDisk = serviceConfig.TargetVolumn;
                        }
                        else
                        {
                            initTargetDisk = req.TargetVolumn;
                            isModal = true;
                        }
                        // The path is plain concatenation, so initTargetDisk must already be in
                        // the form the relative path expects; GetDrivesAndBackupUserSid marks the
                        // current drive by comparing against the root with backslashes removed,
                        // for example "D:".
                        backupDB = new BackupDatabase(initTargetDisk + BackupDatabase.RelativeBackupDatabasePath);


                        using (var restoreConn = backupDB.CreateConnection())
                        {
                            restoreConn.Open();

                            using (SqliteTransaction restoreTransaction = restoreConn.BeginTransaction())
                            {
                                var manager = new GetRestoreFileListManager(backupDB, restoreTransaction);

                                List<long?> directoryIdList = new List<long?>();
                                Dictionary<long?, DirectoryNameTypeItem> directoryMap = new Dictionary<long?, DirectoryNameTypeItem>();
                                try
                                {
                                    var backupInfo = manager.GetBackupInfo();

                                    // A drive that came from the configuration, or a request with
                                    // IsDontUsePassword set, skips the credential check entirely.
                                    if (isModal == true && req.IsDontUsePassword == false)
                                    {
                                        if (backupInfo == null)
                                        {
                                            logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Error, "復元情報が取得できませんでした。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                            // Leaving the using blocks by goto disposes the
                                            // uncommitted transaction and the connection first,
                                            // which rolls the transaction back; Result stays
                                            // Critical.
                                            goto DISK_CHECK;
                                        }

                                        // Null on either side counts as empty, so a backup with no
                                        // stored password matches a request whose Password is null
                                        // or "".
                                        bool isPasswordMatch = (backupInfo.Password ?? "") == (req.Password ?? "");
                                        // Needs a stored question and answer that are both
                                        // non-empty, and both must equal the request's exactly
                                        // (ordinal, case-sensitive); a backup without a security
                                        // question can only be opened by password.
                                        bool isSecurityQuestionMatch = !string.IsNullOrEmpty(backupInfo.SecurityQuestion) && !string.IsNullOrEmpty(backupInfo.SecurityAnswer) && (backupInfo.SecurityQuestion == req.Question) && (backupInfo.SecurityAnswer == req.Answer);
                                        if (!isPasswordMatch && !isSecurityQuestionMatch)
                                        {
                                            resultData.Result = GetRestoreFileListResp.ResultInfo.Wrong_Password;
                                            logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Notification, "誤ったパスワードまたはセキュリティ質問の回答が入力されました。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                                            goto DISK_CHECK;
                                        }
                                    }

                                    backupSourceVolumn = backupInfo.OriginalVolumn;

                                    // Has an empty body in ServiceManager, because the
                                    // restore-target list is held in memory.
                                    serviceManager.DeleteRestoreTargetData();

                                    List<Directory> dirList = manager.GetAllDirectorys();

                                    // These ids decide IsComplete for each returned folder.
                                    List<long> incompleteDirectoryList = manager.GetIncompleteDirectory();

                                    foreach (Directory dir in dirList)
                                    {
                                        var directoryNameTypeItem = new DirectoryNameTypeItem();
                                        var folderName = "";
                                        var directoryId = dir.Id;
                                        // Every directory id is queried for files, including those
                                        // dropped later by the filters.
                                        directoryIdList.Add(directoryId);
                                        //ファイル・フォルダ情報を取得後、指定されている復元対象先には復元させず、FolderTypeのみにする。
                                        if (dir.OriginalPath != null && dir.DirectoryType == (long)DiskUtil.BackupDirTypeEnum.FolderUnitSelection)
                                        {
                                            // Takes the last path segment, for example
                                            // "C:\Users\a\Work" gives "Work"; a path ending in a
                                            // separator gives an empty name.
                                            folderName = Path.GetFileName((string)dir.OriginalPath);
                                            directoryNameTypeItem.DirectoryPath = dir.OriginalPath;
                                        }
                                        else
                                        {
                                            // Other types use the display label as both name and
                                            // path; such labels hold no separator, so IsChildPath
                                            // never nests them under a real path or a real path
                                            // under them.
                                            folderName = GetNameFromType(dir.DirectoryType);
                                            directoryNameTypeItem.DirectoryPath = GetNameFromType(dir.DirectoryType);
                                        }
                                        directoryNameTypeItem.DirectoryName = folderName;
                                        directoryNameTypeItem.DirectoryType = dir.DirectoryType;
                                        // Add throws ArgumentException on a duplicate directory
                                        // id, and the catch below then reports Critical.
                                        directoryMap.Add(directoryId, directoryNameTypeItem);
                                    }

                                    Dictionary<long?, List<File>> fileList = manager.GetFileFromDirectory(directoryIdList);


                                    // Keeps only directories with at least one file. Because
                                    // entries missing from fileList are dropped, the
                                    // fileList[dir.Key] lookup below cannot fail on a missing key.
                                    var filteredDirectories = directoryMap
                                        .Where(dir => fileList.TryGetValue(dir.Key, out var files) && files.Count > 0)
                                        .ToList();

                                    var allPaths = filteredDirectories
                                        .Select(d => d.Value.DirectoryPath)
                                        .ToList();

                                    // Drops a folder that sits under another kept folder. With
                                    // "C:\Users\a\Docs" and "C:\Users\a\Docs\Work" both holding
                                    // files, only Docs is returned, carrying the files fileList
                                    // holds for its own id. Two folders with equal paths are not
                                    // children of each other, so both stay.
                                    var finalDirectories = filteredDirectories
                                        .Where(dir =>
                                            !allPaths.Any(p =>
                                                IsChildPath(p, dir.Value.DirectoryPath)))
                                        .ToList();

                                    // IsComplete is true when the id is non-null and absent from
                                    // the incomplete list; a file with a null Size is reported as
                                    // 0 bytes.
                                    resultData.Folder = finalDirectories.Select(dir => new RestoreFolderEntity
                                    {
                                        FolderName = dir.Value.DirectoryName,
                                        FolderType = dir.Value.DirectoryType,
                                        DirectoryPath = dir.Value.DirectoryPath,

                                        // 完了ファルダファイル判断フラグ
                                        IsComplete = dir.Key is not null && !incompleteDirectoryList.Contains(dir.Key.Value),
                                        File = fileList[dir.Key].Select(f => new RestoreFileEntity
                                        {
                                            FileId = (long)f.Id!,
                                            FileRealPath = (string)f.OriginalPath!,
                                            FileSize = f.Size ?? 0
                                        }).ToList()
                                    }).ToList();

                                    // An exact, case-sensitive string comparison with the volume
                                    // the backup was taken from.
                                    resultData.IsSystemDrive = DriveUtil.GetSystemDrive() == backupSourceVolumn;
                                    resultData.BackupSourceVolume = string.IsNullOrEmpty(backupSourceVolumn) ? "" : backupSourceVolumn;
                                    resultData.TargetDisk = initTargetDisk;
                                    resultData.IsSuccess = true;
                                    resultData.Result = GetRestoreFileListResp.ResultInfo.Success;
                                    // OSのSKUを記録
                                    resultData.SystemSku = backupInfo.SystemSku;
                                }
                                catch (Exception)
                                {
                                    // Any failure while reading the backup data ends here without
                                    // a history entry; the goto disposes and rolls back the backup
                                    // transaction and skips both commits.
                                    resultData.Result = GetRestoreFileListResp.ResultInfo.Critical;
                                    goto DISK_CHECK;
                                }

                                // Reached only on success; the backup transaction commits first,
                                // then the service transaction.
                                restoreTransaction.Commit();
                                serviceTransaction.Commit();
                            }
                        }

                    // Reached both by falling through after the commits and by every goto, so the
                    // drive list is always rebuilt.
                    DISK_CHECK:

                        var backupDisks = GetDrivesAndBackupUserSid(initTargetDisk);
                        // An empty list adds a notification but leaves Result as it was.
                        if (backupDisks.Count <= 0)
                        {
                            logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Notification, "復元するフォルダーが見つかりませんでした。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                        }
                        resultData.BackupDisk = backupDisks;
                    }
                    catch (SqliteException)
                    {
                        // Catches SQLite errors outside the inner try, such as reading t_config,
                        // opening the backup database or committing. With initTargetDisk still
                        // null, the message shows only the relative path.
                        var backupDisks = GetDrivesAndBackupUserSid(initTargetDisk);
                        if (backupDisks.Count <= 0)
                        {
                            logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Notification, "復元するフォルダーが見つかりませんでした。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                        }
                        resultData.BackupDisk = backupDisks;
                        resultData.Result = GetRestoreFileListResp.ResultInfo.NoData;
                        logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Error, $"データが読み込めませんでした。: {initTargetDisk}{BackupDatabase.RelativeBackupDatabasePath}", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                    }
                    catch (Exception ex)
                    {
                        // Catches any other failure outside the inner try; if the drive scan at
                        // DISK_CHECK itself threw, it runs again here.
                        var backupDisks = GetDrivesAndBackupUserSid(initTargetDisk);
                        if (backupDisks.Count <= 0)
                        {
                            logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Notification, "復元するフォルダーが見つかりませんでした。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                        }
                        resultData.BackupDisk = backupDisks;
                        resultData.Result = GetRestoreFileListResp.ResultInfo.Critical;
                        logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Error, $"予期しないエラーが発生しました。: {ex}", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                    }
                    finally
                    {
                        // Ends a transaction still open on the failure paths, whose write lock
                        // would keep the history below from being saved.
                        serviceTransaction.Dispose();
                        // A fresh RestoreHistory copies the static entries into its own buffer, so
                        // the static list can be cleared straight after.
                        var history = new RestoreHistory();
                        await history.SaveLogsAsync(serviceDB, logBuffer);
                        // Emptied whatever the save reported.
                        logBuffer.Clear();
                    }

                    logger.Debug("[FUNC] GetRestoreFileList.Execute() END");
                    return resultData;
                }
            }
        }

        /// <summary>
        /// A null typeId matches none of the constant cases and, like any unlisted type, gets the
        /// unknown-folder label.
        /// </summary>
        public string GetNameFromType(long? typeId)
        {
            return (typeId) switch
            {
                (long)DiskUtil.BackupDirTypeEnum.DesktopUnit => "デスクトップ",
                (long)DiskUtil.BackupDirTypeEnum.DocumentUnit => "ドキュメント",
                (long)DiskUtil.BackupDirTypeEnum.PictureUnit => "ピクチャ",
                (long)DiskUtil.BackupDirTypeEnum.VideoUnit => "ビデオ",
                (long)DiskUtil.BackupDirTypeEnum.MusicUnit => "ミュージック",
                (long)DiskUtil.BackupDirTypeEnum.CustomRestore => "ダウンロード",
                _ => "未知のフォルダー"
            };
        }

        /// <summary>
        /// Backup用 ドライブ一覧、OS情報を取得する
        /// </summary>
        /// <param name="nowUsedVolumn">初期選択対象ドライブ</param>
        /// <returns>Backup用ドライブ一覧、OS情報</returns>
        public List<DiskInfo> GetDrivesAndBackupUserSid(string nowUsedVolumn)
        {
            var resultList = new List<DiskInfo>();
            // Every backslash is stripped from the relative database path, and the remainder is
            // the folder name looked for at each drive root.
            var backupDirName = BackupDatabase.RelativeBackupDatabasePath.Replace("\\", "");

            // Backupフォルダがあるドライブを取得する
            foreach (var drive in FindDrivesWithFolder(backupDirName))
            {
                // Drives whose backup database cannot be opened or read, or whose t_backup_info is
                // empty, are left out.
                if(!TryGetReadableBackupInfo(drive.DiskVolumn, out var backupInfo))
                {
                    continue;
                }

                if (backupInfo is not null)
                {
                    var newDriveInfo = new DiskInfo();
                    newDriveInfo.DiskVolumn = drive.DiskVolumn;
                    newDriveInfo.DiskType = drive.DiskType;
                    newDriveInfo.BackupUserSid = string.IsNullOrEmpty(backupInfo.OwnerSid) ? "" : backupInfo.OwnerSid;
                    newDriveInfo.Question = string.IsNullOrEmpty(backupInfo.SecurityQuestion) ? "" : backupInfo.SecurityQuestion;
                    // Roots look like "D:\", so with backslashes removed "D:" matches a
                    // nowUsedVolumn of "D:"; a null nowUsedVolumn matches no drive.
                    newDriveInfo.isNowUseVolumn = nowUsedVolumn == drive.DiskVolumn.Replace("\\", "");
                    // Only records whether a password exists; the password itself is not copied
                    // into the result.
                    newDriveInfo.HasPassword = !string.IsNullOrEmpty(backupInfo.Password);
                    resultList.Add(newDriveInfo);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns false with a null backupInfo on any exception, for example a missing file, a
        /// non-database file or a missing table.
        /// </summary>
        private bool TryGetReadableBackupInfo(string diskVolumn, out BackupInfo? backupInfo)
        {
            backupInfo = null;

            try
            {
                var backupDB = new BackupDatabase(
                    diskVolumn + BackupDatabase.RelativeBackupDatabasePath);

                // The connection is disposed when this method returns, after GetBackupInfo has
                // already closed its reader.
                using var backupConn = backupDB.CreateConnection();
                backupInfo = GetBackupInfo(backupConn);
                return backupInfo is not null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public BackupInfo? GetBackupInfo(SqliteConnection conn)
        {
            BackupInfo? info = null;
            using var cmd = conn.CreateCommand();
            // On a new command CommandText is empty, so += acts as a plain assignment.
            cmd.CommandText += "select * from t_backup_info";
            using (var reader = ExecuteReader(cmd))
            {
                // t_backup_info holds a single row, so reading the first one is enough
                if (reader.Read())
                {
                    info = new BackupInfo(reader);
                }
                return info;
            }
        }
        /// <summary>
        /// The caller owns the returned reader and must dispose it.
        /// </summary>
        private SqliteDataReader ExecuteReader(SqliteCommand cmd)
        {
            Trace.WriteLine("[SQL] : " + cmd.CommandText);
            return cmd.ExecuteReader();
        }
        // Disk and volumn does the same thing in Windows (they are just differnet name which is implmented to ensure backward compatibility)
        // same as GetLogicalDrive
        public static List<DiskInfo> FindDrivesWithFolder(string targetFolderName)
        {
            var drivesWithTargetFolder = new List<DiskInfo>();
            // Get all drives on the system
            var allDrives = DriveInfo.GetDrives();

            foreach (var drive in allDrives)
            {
                // Ensure the drive is ready (some drives like CD-ROM may not be ready)
                if (drive.IsReady)
                {
                    // Drives that are not ready are skipped silently; an exception while probing a
                    // ready drive is logged to logBuffer and that drive is skipped.
                    try
                    {
                        // Check if the Backup directory exists at the root of the drive
                        if (System.IO.Directory.Exists(Path.Combine(drive.RootDirectory.FullName, targetFolderName)))
                        {
                            // 列挙型が意味を持つので null 出力を止めた
                            var backupDisk = new DiskInfo();
                            // The root keeps its trailing separator, for example "D:\"; callers
                            // strip backslashes before comparing or build paths by concatenation.
                            backupDisk.DiskVolumn = drive.RootDirectory.FullName;
                            if (drive.DriveType == DriveType.Fixed)
                            {
                                backupDisk.DiskType = DriveInfoModel.DriveTypeEnum.FIXED;
                            }
                            else if (drive.DriveType == DriveType.Removable)
                            {
                                backupDisk.DiskType = DriveInfoModel.DriveTypeEnum.REMOVABLE;
                            }
                            else
                            {
                                // Every other drive type, such as network, optical or RAM drives,
                                // is reported as UNKNOWN.
                                backupDisk.DiskType = DriveInfoModel.DriveTypeEnum.UNKNOWN;
                            }
                            drivesWithTargetFolder.Add(backupDisk);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Handle any access exceptions if needed (e.g., UnauthorizedAccessException)
                        logBuffer.Add(new RestoreHistoryItem(RestoreHistoryItem.HistoryTypeEnum.Notification, $"復元情報の取得に失敗しました。 {drive.Name}: {ex.Message}。", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                    }
                }
            }

            return drivesWithTargetFolder;
        }

        /// <summary>
        /// Turns '/' into the platform separator and trims trailing separators, keeping a lone root
        /// separator. On Windows "C:/Data/" becomes "C:\Data", "C:\" becomes "C:", and "\" stays
        /// "\".
        /// </summary>
        internal static string Normalize(string path)
        {
            var p = path.Replace('/', Path.DirectorySeparatorChar);

            if (p == Path.DirectorySeparatorChar.ToString())
                return p;

            return p.TrimEnd(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// On Windows, a parent of "C:\" normalizes to "C:", so "C:\Data" counts as its child. The
        /// added separator keeps "C:\Database" from counting as a child of "C:\Data", and the
        /// comparison ignores case.
        /// </summary>
        internal static bool IsChildPath(string parentPath, string childPath)
        {
            var parent = Normalize(parentPath);
            var child = Normalize(childPath);

            // 同一経路は次元違い
            if (string.Equals(parent, child, StringComparison.OrdinalIgnoreCase))
                return false;

            // Unix root: "/"
            if (parent == Path.DirectorySeparatorChar.ToString())
                return child.StartsWith(
                    Path.DirectorySeparatorChar.ToString(),
                    StringComparison.OrdinalIgnoreCase);

            // parent + separator でチェックして誤判定を防ぐ
            return child.StartsWith(
                parent + Path.DirectorySeparatorChar,
                StringComparison.OrdinalIgnoreCase);
        }
    }
}
