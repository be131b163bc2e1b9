/*
 * Reads the catalogue rows a restore needs from the backup database: how many of the requested
 * files sit in each directory, the rows for those directories, the file rows themselves, and the
 * backup information row. The ids are written straight into each SQL IN list as numbers rather
 * than bound as parameters. GetDirectoryIdListFromFileList runs through the base class's
 * CreateCommand, while the other queries each open and close their own connection.
 */
using System.Text;
using Microsoft.Data.Sqlite;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.Sqlite;
using CyraTra.Common.Util;
using CyraTra.Restore.Models.Internal;

namespace CyraTra.Restore.Managers
{
    /// <summary>
    /// 復元時のデータ取得
    /// </summary>
    public class RestoreAndGetSameFileManager : BaseManager
    {
        public RestoreAndGetSameFileManager(Database db, SqliteTransaction? transaction = null) : base(db, transaction)
        {
        }

        /// <summary>
        /// ディレクトリ IDとファイル数のリストを取得する
        /// </summary>
        /// <param name="fileidList"></param>
        /// <returns></returns>
        public Dictionary<long, RestoreDirectoryItem> GetDirectoryIdListFromFileList(List<long> fileidList)
        {
            // Returning early keeps the comma-removal step below from cutting the opening
            // parenthesis and leaving an empty, malformed IN list.
            if (fileidList.Count == 0)
            {
                return new Dictionary<long, RestoreDirectoryItem>();
            }

            Dictionary<long, RestoreDirectoryItem> directoryMap = new Dictionary<long, RestoreDirectoryItem>(10);
            // The initial capacity derives from the number of ids and only sizes the buffer; the
            // builder still grows if the text runs longer.
            StringBuilder sb = new StringBuilder((MathHelper.GetDigitCount(fileidList.Count) + 1) * fileidList.Count + 50);
            // Example: ids [5, 6, 9], where 5 and 6 are in directory 2 and 9 in directory 7, give
            // rows (2, 2) and (7, 1).
            sb.Append(@"SELECT directory_id , COUNT(id) as file_count From t_file WHERE id IN (");
            foreach (long fileid in fileidList)
            {
                sb.Append($"{fileid},");
            }
            sb.Remove(sb.Length - 1, 1);  // 最後のコンマを除去
            sb.Append(@") GROUP BY directory_id");
            string sql = sb.ToString();

            using (SqliteCommand cmd = CreateCommand(sql, out bool isOwned))
            {
                try
                {
                    using (SqliteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Rows whose directory_id is NULL are skipped; the stored items carry
                            // only FileCount, and their keys are what
                            // GetDirectoryFromDirectoryIdList later queries.
                            if (!dr.IsDBNull(0))
                            {
                                RestoreDirectoryItem restoreDirectoryItem = new RestoreDirectoryItem();
                                long directory_id = dr.GetInt64(0);
                                long file_count = dr.GetInt64(1);

                                restoreDirectoryItem.FileCount = file_count;
                                directoryMap.TryAdd(directory_id, restoreDirectoryItem);
                            }
                        }
                        return directoryMap;
                    }
                }
                finally
                {
                    // The connection is disposed only when isOwned is set, so a connection the
                    // command uses from outside this call stays open for its owner.
                    if (isOwned && cmd.Connection != null)
                    {
                        cmd.Connection.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// ディレクトリ情報を取得する
        /// </summary>
        /// <param name="directoryMap"></param>
        /// <returns></returns>
        public Dictionary<long, Common.DB.Backup.Directory> GetDirectoryFromDirectoryIdList(Dictionary<long, RestoreDirectoryItem> directoryMap)
        {
            if (directoryMap == null || directoryMap.Count == 0)
            {
                return new Dictionary<long, Common.DB.Backup.Directory>();
            }

            Dictionary<long, Common.DB.Backup.Directory> directoryList = new Dictionary<long, Common.DB.Backup.Directory>(directoryMap.Count);
            using (SqliteConnection conn = _db.CreateConnection(SqliteOpenMode.ReadWriteCreate))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    StringBuilder sb = new StringBuilder((MathHelper.GetDigitCount(directoryMap.Count) + 1) * directoryMap.Count + 50);
                    sb.Append(@"SELECT * FROM t_directory WHERE id IN (");
                    // Only the keys are used and the FileCount values play no part in the query;
                    // the map is non-empty here, so the comma removal always drops a comma.
                    foreach (long id in directoryMap.Keys)
                    {
                        long? value = id;
                        if (value.HasValue)
                        {
                            sb.Append($"{value.Value},");
                        }
                    }
                    sb.Remove(sb.Length - 1, 1);  // 最後のコンマを除去
                    sb.Append(@")");

                    cmd.CommandText = sb.ToString();
                    using (SqliteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            Common.DB.Backup.Directory directory = new Common.DB.Backup.Directory(dr);
                            // Ids with no row in t_directory are simply absent from the result,
                            // and a repeated id keeps its first row.
                            if (!directoryList.ContainsKey(directory.Id.Value))
                            {
                                directoryList.Add(directory.Id.Value, directory);
                            }
                        }
                        return directoryList;
                    }
                }
            }
        }

        /// <summary>
        /// ファイル情報を取得する
        /// </summary>
        /// <param name="fileidList"></param>
        /// <returns></returns>
        public Dictionary<long, Common.DB.Backup.File> GetFileFromFileIdList(List<long> fileidList)
        {
            if (fileidList.Count == 0)
            {
                return new Dictionary<long, Common.DB.Backup.File>();
            }

            Dictionary<long, Common.DB.Backup.File> fileList = new Dictionary<long, Common.DB.Backup.File>(fileidList.Count);
            using (SqliteConnection conn = _db.CreateConnection(SqliteOpenMode.ReadWriteCreate))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    StringBuilder sb = new StringBuilder((MathHelper.GetDigitCount(fileidList.Count) + 1) * fileidList.Count + 50);
                    // Requested ids with no matching row are absent from the returned dictionary.
                    sb.Append(@"SELECT * FROM t_file WHERE id IN (");
                    foreach (long fileid in fileidList)
                    {
                        sb.Append($"{fileid},");
                    }
                    sb.Remove(sb.Length - 1, 1);  // 最後のコンマを除去
                    sb.Append(@")");

                    cmd.CommandText = sb.ToString();
                    using (SqliteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            Common.DB.Backup.File file = new Common.DB.Backup.File(dr);
                            // A row with no Id is stored under key -1, and Add throws
                            // ArgumentException if a key repeats.
                            fileList.Add(file.Id ?? -1, file);
                        }
                        return fileList;
                    }
                }
            }
        }

        /// <summary>
        /// バックアップ情報を取得する
        /// </summary>
        /// <returns></returns>
        public BackupInfo? GetBackupInfo()
        {
            BackupInfo? backupInfo = null;

            using (SqliteConnection conn = _db.CreateConnection(SqliteOpenMode.ReadWriteCreate))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    // 取得するテーブルはt_backup_infoのみ。where文は不要
                    cmd.CommandText = @"select * from t_backup_info";
                    using (SqliteDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            backupInfo = new BackupInfo(dr);
                        }
                        return backupInfo;
                    }
                }
            }
        }

    }
}
