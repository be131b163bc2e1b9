/*
 * Wraps one SQLite connection to the backup database and gives each statement on its tables its
 * own method: backup info, extension groups, extensions, directories, root directories, VSS
 * snapshots, backup targets and file records. Most methods make up to three attempts. SQLite error
 * code 13 becomes SqlDiskFullException. Any other SqliteException calls ReconnectDB and tries
 * again, and the third failure is rethrown. ReconnectDB disposes the shared conn and takes a new
 * one from the Database given to the constructor, so later calls and new transactions use
 * whichever connection is current. UpdateBackupTarget, InsertFile, DeleteFile and GetGa4Backup run
 * without that loop.
 */
using CyraTra.Common.DB.Backup;
using CyraTra.Common.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Data.Sqlite;
using log4net;
using Dir = CyraTra.Common.DB.Backup.Directory;
using File = CyraTra.Common.DB.Backup.File;
using View = CyraTra.Common.DB.Backup.View;
using BindParm = Microsoft.Data.Sqlite.SqliteParameter;
using BindParams = System.ReadOnlySpan<Microsoft.Data.Sqlite.SqliteParameter>;
using CyraTra.Common;

namespace CyraTra.Backup
{
    /// <summary>
    /// バックアップ用のDB
    /// </summary>
    public class BackupDBManager : IDisposable
    {
        /// <summary>
        /// Shared by every instance. Each failed attempt is logged at Warn together with the
        /// exception. Every statement text is logged at Debug through the ExecuteNonQuery and
        /// ExecuteReader wrappers before it runs.
        /// </summary>
        private static readonly log4net.ILog logger
            = log4net.LogManager.GetLogger(typeof(BackupDBManager));

        /// <summary>
        /// The single connection every command and transaction is created from. ReconnectDB
        /// disposes it and assigns a new one, so a method that retries may finish on a different
        /// connection object than the one it started with.
        /// </summary>
        private Microsoft.Data.Sqlite.SqliteConnection conn;
        /// <summary>
        /// Kept only so ReconnectDB can build a new connection from the same source, in the same
        /// ReadWriteCreate mode the constructor used.
        /// </summary>
        private CyraTra.Common.Sqlite.Database _db;

        /// <summary>
        /// Highest value the retry counter may reach. The counter starts at -1 and is raised before
        /// each attempt, so attempts run with retries 0, 1 and 2: three in all, with at most two
        /// reconnects between them. ReconnectDB uses the same limit for its own connection
        /// attempts.
        /// </summary>
        public const int RETRY_MAX = 2;

        /// <summary>
        /// Returned by the insert, update and delete methods in place of a row count when their
        /// retry loop ends without a result, so callers can tell it apart from a count of zero.
        /// </summary>
        private const int ERROR_SQL_FAILED = -1;

        /// <summary>
        /// DeleteExtensionGroup appends the long id directly, e.g. id 7 gives "delete from
        /// t_extension_group where id = 7".
        /// </summary>
        private const string _DeleteExtensionGroupCommandPrefix = "delete from t_extension_group where id = ";

        /// <summary>
        /// DeleteExtension appends the id the same way, so the statement removes at most the rows
        /// whose id equals that number.
        /// </summary>
        private const string _DeleteExtensionCommandPrefix = "delete from t_extension where id = ";

        /// <summary>
        /// DeleteDirectory appends the id after this text; for id 12 only t_directory rows with id
        /// 12 are deleted.
        /// </summary>
        private const string _DeleteDirectoryCommandPrefix = "delete from t_directory where id = ";

        /// <summary>
        /// Name of the composite index on t_file(original_path, directory_id).
        /// CreateDBIndexForBackupFile and DeleteDBIndexForBackupFile must use the same name so that
        /// the drop finds what the create made.
        /// </summary>
        private const string _idx_f_orgpath_dirid = "_idx_f_orgpath_dirid";

        /// <summary>
        /// GetBackupTargetByDirectoryId places the directory id between this prefix and the suffix:
        /// for id 5 the text is "select * from t_backup_target where directory_id = 5 order by id".
        /// </summary>
        private const string _GetBackupTargetByDirectoryIdCommandPrefix = "select * from t_backup_target where directory_id = ";

        /// <summary>
        /// Sorting by id makes repeated calls return the targets in the same sequence.
        /// </summary>
        private const string _GetBackupTargetByDirectoryIdCommandSuffix = " order by id";

        /// <summary>
        /// Joins each backup target to its extension, that extension's group and its directory, so
        /// only targets whose extension and directory rows both exist can match. The group id
        /// follows "g.id = ". Then come the middle part, the backup type, the status suffix and,
        /// optionally, a directory-type suffix.
        /// </summary>
        private const string _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandPrefix = "select b.* from t_backup_target b, t_extension e, t_extension_group g, t_directory d where b.extension_id  = e.id and e.extension_group_id = g.id and b.directory_id = d.id and g.id = ";

        /// <summary>
        /// Followed directly by the backup type number, so the prefix, group id, middle part and
        /// type must be concatenated in exactly this order to form valid SQL.
        /// </summary>
        private const string _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandMiddle = " and d.backup_type = ";

        /// <summary>
        /// Limits the result to targets whose status column is 0. It comes after the backup type
        /// and before either directory-type suffix.
        /// </summary>
        private const string _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandSuffix = " and b.status = 0";

        /// <summary>
        /// Appended after a where clause that is already complete, so it has to start with " and".
        /// It is used in a pair with _CommandSuffixIsNotDownload: this one keeps directories with
        /// directory_type 20, the other keeps all other values.
        /// </summary>
        private const string _CommandSuffixIsDownload = " and d.directory_type = 20";

        /// <summary>
        /// In SQL, "&lt;&gt;" is not true for NULL, so directories whose directory_type is NULL
        /// match neither suffix. They are returned only when no directory-type filter is appended
        /// at all.
        /// </summary>
        private const string _CommandSuffixIsNotDownload = " and d.directory_type <> 20";

        private const string UpdateBackupTargetFieldId = BackupTarget.Field.id + " = @id";

        /// <summary>
        /// DeleteBackupTarget appends the id, e.g. "delete from t_backup_target where id = 12".
        /// </summary>
        private const string _DeleteBackupTargetCommandPrefix = "delete from t_backup_target where id = ";

        /// <summary>
        /// Finds file rows that have no backup target with the same directory id and a relative
        /// path equal to the file's original_path; after the left join such rows have b.id null.
        /// The directory conditions sit in the where clause, so a file whose directory row is
        /// missing also drops out, since NULL &lt;&gt; 0 is not true. Only directories with
        /// backup_type not 0 and delete_flag not 1 are considered.
        /// </summary>
        private const string _GetFileNotInBackupTargetCommand = "select f.* from t_file f left join t_backup_target b on f.directory_id = b.directory_id and f.original_path = b.original_relative_path left join t_directory d on d.id = f.directory_id where d.backup_type <> 0 and d.delete_flag <> 1 and b.id is null";

        /// <summary>
        /// DeleteFile appends the id as a number, e.g. "delete from t_file where id = 9".
        /// </summary>
        private const string _DeleteFileCommandPrefix = "delete from t_file where id = ";

        private const string _GetFileByOriginalPathCommandPrefix = "select * from t_file where directory_id = ";

        /// <summary>
        /// These two equality conditions, on directory_id and original_path, are the columns
        /// covered by the index _idx_f_orgpath_dirid.
        /// </summary>
        private const string _GetFileByOriginalPathCommandSuffix = " and original_path = @originalPath";

        /// <summary>
        /// For directory 4, GetFileByDirectoryId runs "select * from t_file where directory_id = 4
        /// order by id asc".
        /// </summary>
        private const string _GetFileByDirectoryIdCommandPrefix = "select * from t_file where directory_id = ";
        private const string _GetFileByDirectoryIdCommandSuffix = " order by id asc";

        /// <summary>
        /// Joins files to their directory, extension and extension group and keeps only directories
        /// with backup_type 2. The group id is appended after "g.id = ", and one of the two
        /// directory-type suffixes always follows it.
        /// </summary>
        private const string _GetOptionalFileByExtensionGroupIdCommandPrefix = "select f.* from t_file f, t_directory d, t_extension e, t_extension_group g where f.directory_id = d.id and f.extension_id = e.id and e.extension_group_id = g.id and d.backup_type = 2 and g.id = ";
        /// <summary>
        /// Insert statement text for backup targets. It stays empty until the first
        /// InsertBackupTarget call fills it from the generated command, and later inserts reuse it.
        /// It belongs to this manager instance and is kept across ReconnectDB.
        /// </summary>
        private string _InsertBackupTargetCommandText = "";

        /// <summary>
        /// Cached insert text for excluded files. InsertExclueFile fills it on its first call and
        /// reuses it afterwards; nothing here resets it.
        /// </summary>
        private string _InsertExclueFileCommandText = "";

        /// <summary>
        /// Cached insert text for file rows. InsertFile fills it on its first call and reuses it;
        /// the cache is not tied to a connection, so it stays valid after a reconnect.
        /// </summary>
        private string _InsertFileCommandText = "";

        /// <summary>
        /// Cached insert text for incomplete files, filled by the first InsertIncompleteFile call
        /// and reused by every later call on this manager.
        /// </summary>
        private string _InsertIncompleteFileCommandText = "";
        /// <summary>
        /// Result of GetGa4FileSummary. Each value stays 0 unless the query returns it. The counts
        /// are numbers of t_file rows and the sizes are sums of their size column, split by the
        /// backup type of the directory each file belongs to.
        /// </summary>
        public sealed class Ga4FileSummary
        {
            public long MustFileCount { get; set; }
            public long OptionalFileCount { get; set; }
            public long MustFileSize { get; set; }
            public long OptionalFileSize { get; set; }
        }

        public BackupDBManager(CyraTra.Common.Sqlite.Database database)
        {
            // Kept so that ReconnectDB can build a new connection from the same source.
            _db = database;
            // ReadWriteCreate lets SQLite create the database file when it does not exist, so a
            // first run starts with an empty file rather than an open error.
            conn = database.CreateConnection(SqliteOpenMode.ReadWriteCreate);
        }

        public void Dispose()
        {
            // Releases only the connection. The field keeps the disposed object, which ReconnectDB
            // overwrites right after calling this. The cached insert texts and the Database are
            // left as they are.
            conn?.Dispose();
        }

        public bool ReconnectDB()
        {
            // Disposing comes first so the old connection is released before a new one is made. A
            // failure there is logged and ignored, so a new connection can still be attempted.
            try
            {
                Dispose();
            }
            catch (Exception e)
            {
                logger.Warn($"DB再接続(Dispose())失敗: {e.Message}");
            }
            // Uses the same counting as the query methods: CreateConnection is tried with retries
            // 0, 1 and 2, three times in all. The method sleeps one second after each of the first
            // two failures, so a reconnect waits at most about two seconds before giving up.
            int retries = -1;
            while(retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    // The new connection replaces conn, so every method that runs afterwards, and
                    // every transaction begun afterwards, uses it.
                    conn = _db.CreateConnection(SqliteOpenMode.ReadWriteCreate);
                    // A successful attempt returns at once; there is no extra check on the new
                    // connection.
                    return true;
                }
                catch (Exception e)
                {
                    logger.Error($"DB再接続(CreateConnection())失敗: {e.Message}");
                    // After the first and second failures retries is 0 or 1, below RETRY_MAX, so
                    // the loop sleeps and tries again. After the third failure it falls through to
                    // the warning and the rethrow.
                    if(retries < RETRY_MAX)
                    {
                        const int sleepDurationMillisec = 1000;
                        System.Threading.Thread.Sleep(sleepDurationMillisec);
                        // Integer division: 1000 / 1000 logs 1.
                        logger.Debug($"DB reconnection interval: {sleepDurationMillisec/1000}[sec]");
                        continue;
                    }
                    logger.Warn($"Retry count for CreateConnection() reached max={RETRY_MAX}. Then, no retry");
                    // The CreateConnection exception leaves ReconnectDB. When the call comes from
                    // a query method's catch block, this exception replaces the SqliteException
                    // being handled. conn still holds the disposed connection at this point.
                    throw;
                }
            }
            return false;
        }

        /// <summary>
        /// Checked first in every catch block. A match turns the SqliteException into
        /// SqlDiskFullException without any retry, since a new connection does not change the free
        /// space on the disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsDiskFullSqliteExtendedErrorCode(int SqliteExtendedErrorCode)
        {
            // SQLITE_FULL
            return 13 == SqliteExtendedErrorCode;
        }

        /// <summary>
        /// The exact complement of IsDiskFullSqliteExtendedErrorCode: 13 returns false and every
        /// other code, e.g. 1, returns true. As a result, in the retry loops any SqliteException
        /// that is not disk-full leads to a reconnect and another attempt.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsReconnectSqliteExtendedErrorCode(int SqliteExtendedErrorCode)
        {
            // FULL以外は再接続してみるようにした
            return false == IsDiskFullSqliteExtendedErrorCode(SqliteExtendedErrorCode);
        }

        /// Normally use SqliteCommand.ExecuteNonQuery() for insert, update, and delete statements.
        /// For other statements, prefer the async equivalent.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int ExecuteNonQuery(SqliteCommand cmd)
        {
            // Only the command text is logged. Values bound as parameters, such as @id or
            // @originalPath, do not appear in the message.
            logger.Debug($"[SQL] " + cmd.CommandText);
            // Returns the number of rows the statement changed. The insert, update and delete
            // methods pass that count straight on to their callers.
            return cmd.ExecuteNonQuery();
        }

        /// Normally use SqliteCommand.Reader to execute statements that return results. For other statements, prefer the async equivalent.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private SqliteDataReader ExecuteReader(SqliteCommand cmd)
        {
            // The Debug line is written before execution, so a statement that fails still appears
            // in the log just before the Warn line from the catch block.
            logger.Debug($"[SQL] " + cmd.CommandText);
            // The reader is returned open. Each caller disposes it in a using block before the
            // command itself is disposed.
            return cmd.ExecuteReader();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SqliteTransaction BeginTransaction()
        {
            // The transaction is tied to the connection that is current at this moment. The
            // methods here create their commands from conn without assigning a transaction to
            // them. A ReconnectDB during a later call disposes that connection and continues on a
            // new one.
            return conn.BeginTransaction();
        }

        /// <summary>
        /// バックアップ情報取得
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public BackupInfo GetBackupInfo()
        {
            // Stays null when the table has no rows. Only the first row read becomes a BackupInfo;
            // any further rows are ignored.
            BackupInfo backupInfo = null;

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The table name comes from BackupInfo, so this method holds no table name
                        // of its own.
                        cmd.CommandText = "select * from " + BackupInfo.TableName;
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            // One Read is enough: at most a single BackupInfo is built, and a
                            // missing row leaves the result null instead of throwing.
                            if (reader.Read())
                            {
                                backupInfo = new BackupInfo(reader);
                            }
                            // Leaves the retry loop after one successful read, whether or not a
                            // row existed. The using blocks dispose the reader and the command on
                            // the way out.
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    // Logged before any decision, so every failed attempt, including the last,
                    // leaves a Warn line with its retry number and error code.
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    // Disk-full is decided first and never retried. The new exception carries only
                    // the message text, not the original SqliteException.
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // With retries 0 or 1 a reconnect is made and the loop starts over with a
                        // new command. With retries 2 the limit has been reached and the original
                        // exception is rethrown.
                        if (retries < RETRY_MAX)
                        {
                            // ReconnectDB either returns true or throws. An exception from it
                            // replaces this SqliteException and leaves the method.
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            else
                                continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return backupInfo;
        }

        /// <summary>
        /// バックアップ情報登録
        /// </summary>
        /// <param name="backupInfo">バックアップ情報</param>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public int InsertBackupInfo(BackupInfo backupInfo)
        {
            // Same three-attempt loop as GetBackupInfo. The statement text and its parameters come
            // from BackupInfo itself, so this method names no columns.
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // A fresh command is configured on each attempt, so a retry after a
                        // reconnect sends the full insert again on the new connection.
                        backupInfo.ConfigureInsertCommand(cmd);
                        // Returns the row count from ExecuteNonQuery, normally 1 for a single
                        // inserted row.
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    // A full disk ends the insert at once with SqlDiskFullException; no reconnect
                    // is tried.
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            else
                                continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                } 
            }

            // Reached only if the loop ends without returning or throwing; the caller then gets -1
            // instead of a row count.
            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// バックアップ情報更新
        /// </summary>
        /// <param name="info">バックアップ情報</param>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public int UpdateBackupInfo(BackupInfo info)
        {
            // Three attempts at most, like the other write methods. Each attempt rebuilds the
            // update from the current values of info.
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The where clause is fixed to id = 1, so only the row with that id is
                        // updated. If no such row exists, the statement changes nothing and 0 is
                        // returned.
                        info.ConfigureUpdateCommand(cmd, BackupInfo.Field.id + " = 1");
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            // A reconnect here is followed by a full re-run of the update. Setting
                            // the same values a second time leaves the row in the same state.
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            else
                                continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// 拡張子グループ全取得
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public List<ExtensionGroup> GetAllExtensionGroup()
        {
            // Filled row by row. It is emptied before a retry, so the caller never sees rows from
            // a failed attempt.
            List<ExtensionGroup> result = new List<ExtensionGroup>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Sorted by priority ascending, so the lowest priority value comes first.
                        // Rows with equal priority come back in no set order.
                        cmd.CommandText = "select * from t_extension_group order by priority asc";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                // Each row is turned into an ExtensionGroup as soon as it is read,
                                // so a read error can leave the list partly filled.
                                result.Add(new ExtensionGroup(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Drops the rows read before the failure so the retry does not add
                            // them twice. E.g. 3 groups read, then an error on the 4th: the list
                            // is emptied and all groups are read again.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 拡張子グループ更新
        /// </summary>
        /// <param name="group"></param>
        public int UpdateExtensionGroup(ExtensionGroup group)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Binds @id to group.Id for the where clause from
                        // UpdateBackupTargetFieldId; the SET part comes from ExtensionGroup.
                        // Returns the number of rows updated, 0 when no row has that id.
                        group.ConfigureUpdateCommand(cmd, UpdateBackupTargetFieldId, new BindParm("@id", group.Id));
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // After a successful reconnect the loop builds a new command, so the
                            // update runs again on the new connection.
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// 拡張子グループ削除
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public int DeleteExtensionGroup(long id)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The long is formatted into the SQL text, so only a number can end up
                        // there. When no row matches, the return value is 0.
                        cmd.CommandText = _DeleteExtensionGroupCommandPrefix + $"{id}"; // Don't need quote for numbers
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// 拡張子全取得
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public List<Extension> GetAllExtension()
        {
            // Emptied before each retry, like the other list readers, so each attempt starts from
            // an empty list.
            List<Extension> result = new List<Extension>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Inner join with t_extension_group. Extensions whose extension_group_id
                        // has no group row are left out. The list follows the groups' priority
                        // order, with no set order inside one group.
                        cmd.CommandText = "select e.* from t_extension e, t_extension_group g where e.extension_group_id = g.id order by g.priority asc";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                // One Extension per row, in the order the query sorted them.
                                result.Add(new Extension(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Without this, a retry after a partial read would return the
                            // extensions read before the failure twice.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 拡張子削除
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public int DeleteExtension(long id)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Formats the id as a number after the delete prefix. E.g. id 4 removes
                        // only the t_extension row with id 4, and the call returns 1, or 0 if none
                        // exists.
                        cmd.CommandText = _DeleteExtensionCommandPrefix + $"{id}"; // Don't need quote for numbers
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// ディレクトリ全取得
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public List<Dir> GetAllDirectory()
        {
            // Returned as is when the table has no rows.
            List<Dir> result = new List<Dir>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Ordered by directory_type, then backup_type, then id, so the list order
                        // is the same on every call as long as the rows do not change.
                        cmd.CommandText = "select * from t_directory order by directory_type asc, backup_type asc, id asc";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                result.Add(new Dir(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Clears the rows of the failed attempt before reading all directories
                            // again.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ディレクトリ登録
        /// </summary>
        /// <param name="dir">ディレクトリ情報</param>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public int InsertDirectory(Dir dir)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The directory record builds its own insert statement and parameters on
                        // this new command, so each attempt starts from a command with nothing
                        // else on it.
                        dir.ConfigureInsertCommand(cmd);
                        // Returns the inserted row count.
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// ディレクトリ削除
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public int DeleteDirectory(long id)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The id is formatted as a number after the delete prefix, so the
                        // statement removes at most the rows whose id equals it.
                        cmd.CommandText = _DeleteDirectoryCommandPrefix + $"{id}"; // Don't need quote for numbers
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// ルートディレクトリ全取得
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public Dictionary<string, RootDirectory> GetAllRootDirctory()
        {
            // Keyed by RootDirectory.Name with the default case-sensitive string comparer.
            Dictionary<string, RootDirectory> result = new Dictionary<string, RootDirectory>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "select * from t_root_directory";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                RootDirectory root = new RootDirectory(reader);
                                // Indexer assignment instead of Add: a second row with the same
                                // name replaces the first rather than throwing. With no order by,
                                // which one remains depends on the row order SQLite returns.
                                result[root.Name] = root;
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Clears the dictionary so the retry builds it from scratch rather
                            // than mixing entries from two reads.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ルートディレクトリ登録
        /// </summary>
        /// <param name="dir">ルートディレクトリ情報</param>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public int InsertRootDirectory(RootDirectory dir)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The RootDirectory builds its own insert text, so this method repeats
                        // none of the table's column names.
                        dir.ConfigureInsertCommand(cmd);
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// 全ルートディレクトリ削除
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public int DeleteAllRootDirectory()
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Removes every row and returns how many were deleted, 0 for an empty
                        // table.
                        cmd.CommandText = "delete from t_root_directory";
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // A retry after a reconnect runs the full delete again. If the rows
                            // were already gone, it simply deletes 0 rows.
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// VSS全取得
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public List<VssSnapshot> GetAllVssSnapShot()
        {
            List<VssSnapshot> result = new List<VssSnapshot>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // No order clause, so the list follows whatever row order SQLite returns.
                        cmd.CommandText = "select * from t_vss_snapshot";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                result.Add(new VssSnapshot(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Discards snapshots read before the error so the retry does not
                            // duplicate them.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// VSS登録
        /// </summary>
        /// <param name="snapshot">VSS情報</param>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public int InsertVssSnapshot(VssSnapshot snapshot)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The snapshot fills in its own insert statement and parameters on the
                        // fresh command.
                        snapshot.ConfigureInsertCommand(cmd);
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// VSS削除
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public int DeleteVssSnapshot(long id)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The table and column names come from VssSnapshot, and the id is
                        // formatted as a number. E.g. id 3 deletes only the row whose id is 3.
                        cmd.CommandText = $"delete from {VssSnapshot.TableName} where {VssSnapshot.Field.id} = {id}";
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }


        /// <summary>
        /// Create index for table t_file to speed up task "GetFileByOriginalPath"
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public int CreateDBIndexForBackupFile()
        {
            // Holds the statement result only for the debug log and the return value.
            int ret = 0;
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // IF NOT EXISTS makes repeated calls harmless: a second call finds the
                        // index and does nothing. The index covers original_path and directory_id,
                        // the two equality conditions used by GetFileByOriginalPath.
                        cmd.CommandText = "create INDEX IF NOT EXISTS " + _idx_f_orgpath_dirid
                                            + " ON t_file" + "(original_path" + ", directory_id" + ")";
                        ret = ExecuteNonQuery(cmd);
                        // Logs the value ExecuteNonQuery returned for the create statement.
                        logger.Debug($"cmdB.CommandText ret={ret}");
                        return ret;
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Runs the create statement again on the new connection; IF NOT EXISTS
                            // keeps this harmless if the index was already built.
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }
        /// <summary>
        /// Delete index t_file for backup
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public int DeleteDBIndexForBackupFile()
        {
            int ret = 0;
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // IF EXISTS lets this run when the index was never created. Dropping it
                        // leaves the t_file rows as they are; only lookups by path lose the index.
                        cmd.CommandText = "drop INDEX IF EXISTS " + _idx_f_orgpath_dirid;
                        ret = ExecuteNonQuery(cmd);
                        // Logs what ExecuteNonQuery returned for the drop.
                        logger.Debug($"cmdB.CommandText ret={ret}");
                        return ret;
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// バックアップ対象情報取得（ディレクトリID指定）
        /// </summary>
        /// <param name="directoryId">ディレクトリID</param>
        /// <returns></returns>
        public List<BackupTarget> GetBackupTargetByDirectoryId(long directoryId)
        {
            // Returned empty when the directory has no backup targets.
            List<BackupTarget> result = new List<BackupTarget>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The directory id is formatted as a number into the text; it is not bound
                        // as a parameter.
                        cmd.CommandText = _GetBackupTargetByDirectoryIdCommandPrefix + $"{directoryId}" + _GetBackupTargetByDirectoryIdCommandSuffix;
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                // Targets come in ascending id order because of the suffix's order
                                // by.
                                result.Add(new BackupTarget(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Empties the list so a retry starts the whole read over.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// バックアップ対象情報取得（拡張子グループID、ディレクトリバックアップ種別指定）
        /// </summary>
        /// <param name="extensionGroupId">拡張子グループID</param>
        /// <param name="backupType">ディレクトリバックアップ種別</param>
        /// <param name="isDownloadFolder"></param>
        /// <returns></returns>
        public List<BackupTarget> GetBackupTargetByExtensionGroupIdAndDirectoryBackupType(long extensionGroupId, long backupType, bool? isDownloadFolder = null)
        {
            // Stays empty when no target matches the group, backup type and status 0.
            List<BackupTarget> result = new List<BackupTarget>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Three variants of the same query: no filter on directory_type when
                        // isDownloadFolder is null, "= 20" when it is true, and "<> 20" when it is
                        // false. For group 3, type 1 and true, the text ends "... g.id = 3 and
                        // d.backup_type = 1 and b.status = 0 and d.directory_type = 20".
                        if (isDownloadFolder.HasValue)
                        {
                            if (isDownloadFolder.Value == true)
                                cmd.CommandText = _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandPrefix + $"{extensionGroupId}" + _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandMiddle + $"{backupType}" + _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandSuffix + _CommandSuffixIsDownload;
                            else
                                cmd.CommandText = _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandPrefix + $"{extensionGroupId}" + _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandMiddle + $"{backupType}" + _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandSuffix + _CommandSuffixIsNotDownload;
                        }
                        else
                        {
                            // Without a directory-type suffix this variant also returns targets in
                            // directories whose directory_type is NULL, which both other variants
                            // exclude.
                            cmd.CommandText = _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandPrefix + $"{extensionGroupId}" + _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandMiddle + $"{backupType}" + _GetBackupTargetByExtensionGroupIdAndDirectoryBackupTypeCommandSuffix;
                        }
                        // No order clause, so the targets come back in whatever order SQLite
                        // produces for the four-table join.
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                result.Add(new BackupTarget(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Clears the partial result before the reconnect retry.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// バックアップ対象情報取得（ディレクトリバックアップ種別指定）
        /// </summary>
        /// <param name="backupType">ディレクトリバックアップ種別</param>
        /// <returns></returns>
        public List<BackupTarget> GetBackupTargetByDirectoryBackupType(long backupType)
        {
            List<BackupTarget> result = new List<BackupTarget>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Inner join on the directory id. Only targets whose directory has the
                        // given backup_type and whose status equals StatusValue.needBackup are
                        // returned, in no set order. The enum is cast to long so its number, not
                        // its name, goes into the SQL.
                        cmd.CommandText = $"select b.* from {BackupTarget.TableName} b, {Dir.TableName} d where b.{BackupTarget.Field.directory_id} = d.{Dir.Field.id} and d.{Dir.Field.backup_type} = {backupType} and b.{BackupTarget.Field.status} = {(long)BackupTarget.Field.StatusValue.needBackup}";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                result.Add(new BackupTarget(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Rows from the failed read are dropped so the list holds each
                            // matching target once.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// バックアップ対象情報取得（ディレクトリバックアップ種別指定）
        /// </summary>
        /// <param name="backupType">ディレクトリバックアップ種別</param>
        /// <returns></returns>
        public long GetBackupTargetTotalSizeByDirectoryBackupType(long backupType)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Same filter as GetBackupTargetByDirectoryBackupType, but summed.
                        // coalesce turns the NULL that sum gives for no matching rows into 0. E.g.
                        // two targets of 100 and 250 bytes give 350, none gives 0.
                        cmd.CommandText = $"select coalesce(sum(b.{BackupTarget.Field.size}), 0) from {BackupTarget.TableName} b, {Dir.TableName} d where b.{BackupTarget.Field.directory_id} = d.{Dir.Field.id} and d.{Dir.Field.backup_type} = {backupType} and b.{BackupTarget.Field.status} = {(long)BackupTarget.Field.StatusValue.needBackup}";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            // An aggregate without group by yields exactly one row, and coalesce
                            // keeps it from being NULL, so the first branch is the one normally
                            // taken.
                            if (reader.Read() && !reader.IsDBNull(0))
                            {
                                // Convert.ToInt64 accepts both the integer SQLite returns when all
                                // sizes are integers and the floating value it returns otherwise.
                                return Convert.ToInt64(reader.GetValue(0));
                            }
                            return 0;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // No state to reset: the retry builds a new command and reads the sum
                            // again.
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// バックアップ対象情報ステータス取得
        /// </summary>
        /// <param name="status">ステータス</param>
        /// <returns></returns>
        public List<BackupTarget> GetBackupTargetByStatus(long status)
        {
            List<BackupTarget> result = new List<BackupTarget>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Any status number can be passed, since it is formatted straight into the
                        // text. Rows come back sorted by id ascending.
                        cmd.CommandText = $"select * from {BackupTarget.TableName} where {BackupTarget.Field.status} = {status} order by {BackupTarget.Field.id} asc";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                result.Add(new BackupTarget(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Discards the targets read before the error before the next attempt.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// バックアップ対象情報ステータスのレコード数を取得する
        /// </summary>
        /// <param name="status">ステータス</param>
        /// <returns></returns>
        public int GetBackupTargetCountByStatus(long status)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // count(*) always yields one row, with 0 when nothing matches.
                        cmd.CommandText = $"select count(*) from {BackupTarget.TableName} where {BackupTarget.Field.status} = {status}";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            if (reader.Read() && !reader.IsDBNull(0))
                            {
                                // The count is read as a 32-bit int.
                                return reader.GetInt32(0);
                            }
                            return 0;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// バックアップ対象登録
        /// </summary>
        /// <param name="backupTarget">バックアップ対象情報</param>
        /// <returns></returns>
        public int InsertBackupTarget(BackupTarget backupTarget)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The first insert lets the target generate its own statement and stores
                        // that text. Every later insert on this manager hands the stored text
                        // back, so the text generated for the first target is reused for all
                        // others.
                        if (string.IsNullOrEmpty(_InsertBackupTargetCommandText))
                        {
                            backupTarget.ConfigureInsertCommand(cmd);
                            // Stored only after ConfigureInsertCommand returns. If that call
                            // throws, the field stays empty and the next call generates the text
                            // again.
                            _InsertBackupTargetCommandText = cmd.CommandText;
                        }
                        else 
                        { 
                            // Reuses the cached statement text; the target still supplies its own
                            // values for this insert.
                            backupTarget.ConfigureInsertCommand(cmd, _InsertBackupTargetCommandText);
                        }
                        // A retry after a reconnect takes the cached branch, because the text was
                        // stored before the first execution.
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// バックアップ対象更新
        /// </summary>
        /// <param name="backupTarget">バックアップ対象</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int UpdateBackupTarget(BackupTarget backupTarget)
        {
            // No retry loop: any SqliteException, disk-full included, reaches the caller
            // unchanged. The where clause binds @id to backupTarget.Id; with no matching row, 0 is
            // returned.
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                // The SET part comes from the BackupTarget. Only the row whose id equals
                // backupTarget.Id is changed.
                backupTarget.ConfigureUpdateCommand(cmd, UpdateBackupTargetFieldId, new BindParm("@id", backupTarget.Id));
                return ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 全てのバックアップ対象情報を削除する
        /// </summary>
        /// <returns></returns>
        public int DeleteAllBackupTarget()
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Removes every backup target and returns the number deleted.
                        cmd.CommandText = $"delete from {BackupTarget.TableName}";
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// 更新待ちレコードの削除
        /// </summary>
        /// <returns></returns>
        public int DeleteNoUpdateBackupTarget()
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Deletes only rows whose status is StatusValue.waitUpdate.
                        // GetUpdatedFileCount counts the same set, so right after this succeeds
                        // that count reads 0.
                        cmd.CommandText = $"delete from {BackupTarget.TableName} where {BackupTarget.Field.status} = {(long)BackupTarget.Field.StatusValue.waitUpdate}";
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // The delete runs again on the new connection. Rows already removed by
                            // an earlier attempt are not counted a second time.
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// バックアップ対象情報削除
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public int DeleteBackupTarget(long id)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Formats the id as a number. E.g. 15 deletes only the target with id 15,
                        // returning 1, or 0 if it does not exist.
                        cmd.CommandText = _DeleteBackupTargetCommandPrefix + $"{id}"; // Don't need quote for numbers
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// 除外ファイル登録
        /// </summary>
        /// <param name="excludeFile">除外ファイル</param>
        /// <returns></returns>
        public int InsertExclueFile(ExcludeFile excludeFile)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Same one-time caching as InsertBackupTarget, using its own field, so
                        // each record type keeps its own statement text.
                        if (string.IsNullOrEmpty(_InsertExclueFileCommandText))
                        {
                            excludeFile.ConfigureInsertCommand(cmd);
                            // Cached after the first successful configuration; every later
                            // excluded file reuses this text.
                            _InsertExclueFileCommandText = cmd.CommandText;
                        }
                        else
                        {
                            excludeFile.ConfigureInsertCommand(cmd, _InsertExclueFileCommandText);
                        }
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// 全ての除外ファイル情報を削除する
        /// </summary>
        /// <returns></returns>
        public int DeleteAllExcludeFile()
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Empties the excluded-file table; the return value is the number of rows
                        // removed.
                        cmd.CommandText = $"delete from {ExcludeFile.TableName}";
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// バックアップ対象外になったファイルを取得する
        /// </summary>
        /// <returns></returns>
        public List<File> GetFileNotInBackupTarget()
        {
            List<File> result = new List<File>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The query text is a fixed constant with no values inserted, so each
                        // attempt sends exactly the same SQL.
                        cmd.CommandText = _GetFileNotInBackupTargetCommand;
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                // Each file without a matching backup target becomes one File; the
                                // query has no order clause.
                                result.Add(new File(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Clears the files collected by the failed attempt before reading
                            // again.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ファイル登録
        /// </summary>
        /// <param name="file">ファイル</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int InsertFile(File file)
        {
            // No retry and no disk-full conversion here. Errors, including a full disk, go
            // straight to the caller as SqliteException.
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                // Same one-time caching as the other insert methods: the first call stores the
                // generated text, and later calls pass it back to the file record.
                if (string.IsNullOrEmpty(_InsertFileCommandText))
                {
                    file.ConfigureInsertCommand(cmd);
                    _InsertFileCommandText = cmd.CommandText;
                }
                else
                {
                    file.ConfigureInsertCommand(cmd, _InsertFileCommandText);
                }
                // Returns the inserted row count.
                return ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// ファイル削除
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int DeleteFile(long id)
        {
            // Runs once with no retry; the id is formatted as a number after the delete prefix.
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = _DeleteFileCommandPrefix + $"{id}"; // Don't need quote for numbers
                // Returns the number of rows deleted, 0 when no file has that id.
                return ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// ファイルの合計サイズ取得
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SqlDiskFullException"></exception>
        public long GetTotalSizeFromFile()
        {
            // Stays 0 if no row is read.
            long count = 0;

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // When file table is empty, return value of 0
                        cmd.CommandText = "select ifnull(sum(size), 0) from t_file";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            if (reader.Read())
                            {
                                // The unboxing cast expects the sum as a 64-bit integer, which
                                // SQLite returns when every size value is an integer. E.g. sizes
                                // 10 and 32 give 42, and an empty table gives 0 through ifnull.
                                count = (long)(reader[0]);
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }


            return count;
        }

        /// <summary>
        /// オリジナルパスからファイル情報取得
        /// ディレクトリIDはオリジナルパスが重複しない様にするために指定する。
        /// </summary>
        /// <param name="directoryId">ディレクトリID</param>
        /// <param name="originalPath">オリジナルパス</param>
        /// <returns></returns>
        public File GetFileByOriginalPath(long directoryId, string originalPath)
        {
            // Null when no file matches. If several rows share the directory and the path, only
            // the first one read is returned.
            File target = null;

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // The directory id is a long formatted into the text; only the path goes
                        // through a parameter.
                        cmd.CommandText = _GetFileByOriginalPathCommandPrefix + $"{directoryId}"+ _GetFileByOriginalPathCommandSuffix;

                        // The path is bound as a parameter, so quotes or other characters in it
                        // cannot change the statement. The parameter is added to the new command
                        // on every attempt.
                        cmd.Parameters.AddWithValue("@originalPath", originalPath);

                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            if (reader.Read())
                            {
                                // Only one Read is made, so at most one File is built.
                                target = new File(reader);
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Nothing to reset, since target is only assigned after a successful
                            // read; the retry simply runs the lookup again.
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }


            return target;
        }

        /// <summary>
        ///ディレクトリID指定でファイル情報取得
        /// </summary>
        /// <param name="directoryId">ディレクトリID</param>
        /// <returns></returns>
        public List<File> GetFileByDirectoryId(long directoryId)
        {
            List<File> result = new List<File>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // For directory 8 the text is "select * from t_file where directory_id = 8
                        // order by id asc".
                        cmd.CommandText = _GetFileByDirectoryIdCommandPrefix + $"{directoryId}"+ _GetFileByDirectoryIdCommandSuffix;
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                // Files come back in ascending id order.
                                result.Add(new File(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Drops files from the failed read before starting over.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// バックアップ種別[任意]のファイル情報を取得する
        /// </summary>
        /// <param name="extensionGroupId"></param>
        /// <returns></returns>
        public List<File> GetOptionalFileByExtensionGroupId(long extensionGroupId, bool isDownloadFolder)
        {
            List<File> result = new List<File>();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Unlike GetBackupTargetByExtensionGroupIdAndDirectoryBackupType, there is
                        // no unfiltered case. True keeps directory_type 20, false keeps every
                        // other non-null type. For group 2 and false, the text ends "and g.id = 2
                        // and d.directory_type <> 20".
                        if(isDownloadFolder)
                        {
                            cmd.CommandText = _GetOptionalFileByExtensionGroupIdCommandPrefix + $"{extensionGroupId}" + _CommandSuffixIsDownload;
                        }
                        else
                        {
                            cmd.CommandText = _GetOptionalFileByExtensionGroupIdCommandPrefix + $"{extensionGroupId}" + _CommandSuffixIsNotDownload;
                        }
                        // No order clause, so the files come back in the join's row order.
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                result.Add(new File(reader));
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Clears the files collected before the error.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// 登録待機中ファイル登録
        /// </summary>
        /// <param name="file">登録待機中ファイル</param>
        /// <returns></returns>
        public int InsertIncompleteFile(IncompleteFile file)
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Same one-time caching as the other insert methods, kept in its own field
                        // for incomplete files.
                        if (string.IsNullOrEmpty(_InsertIncompleteFileCommandText))
                        {
                            file.ConfigureInsertCommand(cmd);
                            // The stored text is reused for every later incomplete file on this
                            // manager, including after a reconnect.
                            _InsertIncompleteFileCommandText = cmd.CommandText;
                        }
                        else
                        {
                            file.ConfigureInsertCommand(cmd, _InsertIncompleteFileCommandText);
                        }
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// 全ての登録待機中ファイル情報を削除する
        /// </summary>
        /// <returns></returns>
        public int DeleteAllIncompleteFile()
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Removes all incomplete-file rows and returns how many there were.
                        cmd.CommandText = $"delete from {IncompleteFile.TableName}";
                        return ExecuteNonQuery(cmd);
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        // When file copy, storage of destination was full (kernel32.dll identified)
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX; // Break outer while loop immediately
                        throw;
                    }
                }
            }

            return ERROR_SQL_FAILED;
        }

        /// <summary>
        /// ga4バックアップファイル件数/サイズ集計を一括で取得
        /// </summary>
        public Ga4FileSummary GetGa4FileSummary()
        {
            // Starts with all four values at 0, which is what the caller gets for an empty t_file
            // table.
            var result = new Ga4FileSummary();

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // One pass over t_file with a left join to its directory. Each file counts
                        // toward must or optional by its directory's backup_type. Files whose
                        // directory row is missing or has another type count only in total_count,
                        // which is not read. E.g. must files of 10 and 20 bytes plus an optional
                        // file of 5 bytes give counts 2 and 1, sizes 30 and 5.
                        cmd.CommandText =
                            $"select " +
                            $"count(f.{File.Field.id}) as total_count, " +
                            $"sum(case when d.{Dir.Field.backup_type} = {(long)Dir.Field.BackupTypeValue.must} then 1 else 0 end) as must_count, " +
                            $"sum(case when d.{Dir.Field.backup_type} = {(long)Dir.Field.BackupTypeValue.optional} then 1 else 0 end) as optional_count, " +
                            $"ifnull(sum(case when d.{Dir.Field.backup_type} = {(long)Dir.Field.BackupTypeValue.must} then f.{File.Field.size} end), 0) as must_size, " +
                            $"ifnull(sum(case when d.{Dir.Field.backup_type} = {(long)Dir.Field.BackupTypeValue.optional} then f.{File.Field.size} end), 0) as optional_size " +
                            $"from {File.TableName} f left join {Dir.TableName} d on f.{File.Field.directory_id} = d.{Dir.Field.id}";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            if (reader.Read())
                            {
                                // Column 0, total_count, is skipped. With no files, the count sums
                                // are NULL, hence the IsDBNull checks; the size columns already
                                // use ifnull.
                                result.MustFileCount = reader.IsDBNull(1) ? 0 : reader.GetInt64(1);
                                result.OptionalFileCount = reader.IsDBNull(2) ? 0 : reader.GetInt64(2);
                                result.MustFileSize = reader.IsDBNull(3) ? 0 : reader.GetInt64(3);
                                result.OptionalFileSize = reader.IsDBNull(4) ? 0 : reader.GetInt64(4);
                            }
                            // One row is enough, because the aggregate without group by returns
                            // exactly one.
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // No list to clear: the retry runs the query again and overwrites the
                            // same four properties.
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX;
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 更新待ち状態(waitUpdate)のファイル件数を取得する
        /// </summary>
        /// <returns>ファイル件数。取得失敗時は-1</returns>
        public long GetUpdatedFileCount()
        {
            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Counts backup targets whose status is StatusValue.waitUpdate, the same
                        // rows DeleteNoUpdateBackupTarget removes. It reads t_backup_target, not
                        // t_file.
                        cmd.CommandText = $"select count(*) from {BackupTarget.TableName} where {BackupTarget.Field.status} = {(long)BackupTarget.Field.StatusValue.waitUpdate}";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            if (reader.Read() && !reader.IsDBNull(0))
                            {
                                // The count is read as a 64-bit value, matching the long return
                                // type.
                                return reader.GetInt64(0);
                            }
                            return 0;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX;
                        throw;
                    }
                }
            }

            // Returned only if the loop ends without a count, so callers can tell it apart from a
            // real 0.
            return -1;
        }

        /// <summary>
        /// ファイルの拡張子ごとの件数を取得する。
        /// </summary>
        /// <returns>拡張子をキー=件数をバリューに持つ辞書（拡張子無しは「なし」、拡張子は小文字）</returns>
        public Dictionary<string, long> GetFileExtensionCounts()
        {
            // The comparer ignores case, although the keys are already lowercased before lookup.
            var result = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

            int retries = -1;
            while (retries < RETRY_MAX)
            {
                retries++;
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        // Only original_path is read. The grouping is done in C#, so every file
                        // row is loaded on each attempt.
                        cmd.CommandText = $"select {File.Field.original_path} from {File.TableName}";
                        using (SqliteDataReader reader = ExecuteReader(cmd))
                        {
                            while (reader.Read())
                            {
                                string originalPath = reader.IsDBNull(0) ? null : reader.GetString(0);
                                // Null or empty paths are skipped and counted under no key.
                                if (string.IsNullOrEmpty(originalPath))
                                {
                                    continue;
                                }
                                // Path.GetExtension keeps only the last extension, with its dot.
                                // "a\\Report.PDF" gives ".PDF", stored as "pdf"; "backup.tar.gz"
                                // gives ".gz", stored as "gz"; "README" gives an empty string.
                                string ext = Path.GetExtension(originalPath);
                                if (string.IsNullOrEmpty(ext))
                                {
                                    // Files with no extension are grouped under this fixed key.
                                    ext = "なし";
                                }
                                else
                                {
                                    // Removes the leading dot and lowercases, so ".JPG" and ".jpg"
                                    // share the key "jpg".
                                    ext = ext.TrimStart('.').ToLowerInvariant();
                                }
                                // Adds one to an existing key or starts it at 1. E.g. paths x.jpg,
                                // y.JPG and z give "jpg" = 2 and "なし" = 1.
                                if (result.TryGetValue(ext, out long currentCount))
                                {
                                    result[ext] = currentCount + 1;
                                }
                                else
                                {
                                    result[ext] = 1;
                                }
                            }
                            break;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    logger.Warn($"(RETRY {retries}) SqliteException SqliteExtendedErrorCode={e.SqliteExtendedErrorCode}", e);
                    if (IsDiskFullSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        throw new SqlDiskFullException(e.Message);
                    }
                    else if (IsReconnectSqliteExtendedErrorCode(e.SqliteExtendedErrorCode))
                    {
                        if (retries < RETRY_MAX)
                        {
                            if (false == ReconnectDB())
                            {
                                logger.Error("DB reconnection failed.");
                                throw;
                            }
                            // Discards the counts from the failed attempt. Without this, a retry
                            // would add every file a second time.
                            result.Clear();
                            continue;
                        }
                        logger.Warn($"Retry count reached max={RETRY_MAX}. Then, no retry");
                        throw;
                    }
                    else
                    {
                        retries = RETRY_MAX;
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Googleドライブバックアップ状況ビューを読み込んで返す
        /// </summary>
        public View.Ga4Backup GetGa4Backup()
        {
            // No retry loop and no disk-full conversion; any exception from the view query reaches
            // the caller.
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                // The SQL text comes from View.Ga4Backup. This method does not know the columns
                // and only passes the reader on.
                cmd.CommandText = View.Ga4Backup.GetSql();
                using (SqliteDataReader reader = ExecuteReader(cmd))
                {
                    // 常に1行だけ
                    reader.Read();
                    // The view object reads its values from the row the single Read above moved
                    // to; the reader and command are disposed once it is built.
                    return new View.Ga4Backup(reader);
                }
            }
        }
    }
}
