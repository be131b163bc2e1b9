/*
 * Reads the backup catalog database that a restore works from. It fetches the whole directory
 * table, the files of chosen directories grouped by directory id, the ids of directories listed in
 * t_incomplete_file, and the backup info row. Each query opens and disposes its own connection
 * from the Database, logs its SQL through LogCommand, and maps rows through the common DB types'
 * constructors that take a reader. None of these reads uses the transaction given to the
 * constructor, so they run outside it.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.PortableExecutable;
using System.Text;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using CyraTra.Common.Util;
using CyraTra.Restore.Constants;
using CyraTra.Restore.Models.Internal;
using dbDirectory = CyraTra.Common.DB.Backup.Directory;
using dbFile = CyraTra.Common.DB.Backup.File;
using dbBackupInfo = CyraTra.Common.DB.Backup.BackupInfo;

namespace CyraTra.Restore.Managers
{
    /// <summary>
    /// リストア対象情報取得用のデータ管理クラス
    /// </summary>
    public class GetRestoreFileListManager : BaseManager
    {
        public GetRestoreFileListManager(Database db, SqliteTransaction? transaction = null)
            : base(db, transaction)
        {
        }

        #region Directory

        /// <summary>
        /// t_directoryテーブルの全データを返す
        /// </summary>
        /// <returns>t_directoryテーブルの全データのList</returns>
        public List<dbDirectory> GetAllDirectorys()
        {
            // An empty table yields an empty list; rows come back in ascending id order.
            List<dbDirectory> allDirectoryItems = new List<dbDirectory>();

            using var connection = _db.CreateConnection();
            connection.Open();

            using var command = connection.CreateCommand();
            command.CommandText =
                @"SELECT * FROM t_directory ORDER BY id ASC ";

            LogCommand(command);

            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new dbDirectory(reader);
                    allDirectoryItems.Add(row);
                }
                return allDirectoryItems;
            }
        }
        #endregion

        #region File

        /// <summary>
        /// ディレクトリに紐づくファイルを取得する
        /// </summary>
        /// <param name="directoryIdList">ディレクトリIDのList</param>
        /// <returns>Key = ディレクトリID、Value = ファイルのList</returns>
        public Dictionary<long?, List<dbFile>> GetFileFromDirectory(List<long?> directoryIdList)
        {
            Dictionary<long?, List<dbFile>> fileListDic = new Dictionary<long?, List<dbFile>>();

            using var connection = _db.CreateConnection();
            connection.Open();
            using var command = connection.CreateCommand();

            // This only sizes the builder's starting capacity from the number of ids; the builder
            // grows if the text needs more room.
            int digit = MathHelper.GetDigitCount(directoryIdList.Count);
            StringBuilder sb = new StringBuilder(
                ((digit + 1) * directoryIdList.Count) + 50);

            sb.Append("SELECT * FROM t_file WHERE directory_id IN ( ");
            foreach (var dirId in directoryIdList)
            {
                // Ids are written into the SQL as literal text, not parameters; for example, [3,
                // 5] gives "IN ( 3,5," before the trailing comma is removed.
                sb.Append(dirId + ",");
            }
            // 最後のカンマを削除してから閉じ括弧を追加
            sb.Remove(sb.Length - 1, 1);
            // With an empty list, the Remove above drops the space after the opening parenthesis
            // instead, so the query ends in "IN ()".
            sb.Append(")");

            command.CommandText = sb.ToString().TrimEnd(',') ?? "";

            LogCommand(command);
            using (var reader = command.ExecuteReader())
            {
                // Grouping example: rows for directories 3, 5, 3 give {3: [first, third], 5:
                // [second]}; a requested directory with no files gets no key at all.
                while (reader.Read())
                {
                    var row = new dbFile(reader);
                    var dirId = row.DirectoryId;
                    // A file with no directory id cannot be keyed, so it is left out of the
                    // result.
                    if (dirId == null)
                    {
                        continue;
                    }
                    // ディレクトリIDがすでに登録されていた場合
                    if (fileListDic.ContainsKey(dirId))
                    {
                        List<dbFile> fileList = fileListDic[dirId];
                        fileList.Add(new dbFile(reader));
                        fileListDic[dirId] = fileList;
                    } // ディレクトリIDが未登録
                    else
                    {
                        List<dbFile> fileList = new List<dbFile> { new dbFile(reader) };
                        fileListDic[dirId] = fileList;
                    }
                }
                return fileListDic;
            }
        }
        #endregion

        #region Incomplete

        /// <summary>
        /// Returns each distinct non-null directory_id from t_incomplete_file once; the query sets
        /// no order, and an empty table gives an empty list.
        /// </summary>
        public List<long> GetIncompleteDirectory()
        {
            List<long> directoryIdList = new List<long>();

            using var connection = _db.CreateConnection();
            connection.Open();

            using var command = connection.CreateCommand();
            command.CommandText =
                @"SELECT DISTINCT directory_id FROM t_incomplete_file;";

            LogCommand(command);

            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // NULL entries never reach GetInt64 and are left out of the list.
                    if (!reader.IsDBNull(0))
                    {
                        long dirId = reader.GetInt64(0);
                        directoryIdList.Add(dirId);
                    }
                }

                return directoryIdList;
            }
        }
        #endregion

        /// <summary>
        /// Maps only the first row that t_backup_info returns and ignores any others; it returns
        /// null when the table is empty.
        /// </summary>
        public dbBackupInfo? GetBackupInfo()
        {
            dbBackupInfo? info = null;
            using var connection = _db.CreateConnection();
            connection.Open();

            using var command = connection.CreateCommand();
            command.CommandText = @"select * from t_backup_info";

            LogCommand(command);

            using (var reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    info = new dbBackupInfo(reader);
                }
                return info;
            }

        }
    }
}
