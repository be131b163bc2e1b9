/*
 * Gives the restore service its queries on the service database. GetBackupConfig opens its own
 * read-write connection and reads the t_config row with id 1, returning a default Config when that
 * row is missing. The restore-target methods never touch SQLite: update and read calls forward to
 * the GetRestoreResultManager singleton, so that list lives in memory and is shared by every
 * ServiceManager instance, while insert and delete have empty bodies.
 */
using System.Runtime.CompilerServices;
using Microsoft.Data.Sqlite;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using CyraTra.Common.Util;
using CyraTra.Restore.Models.Internal;

namespace CyraTra.Restore.Managers
{
    /// <summary>
    /// servicedb関連のクエリを集約する
    /// トランザクション付きで戻り値無しの場合はExecuteSqlを利用する
    /// </summary>
    public class ServiceManager : BaseManager
    {
        /// <summary>
        /// The transaction is handed to BaseManager, but GetBackupConfig below does not use it, so
        /// a manager built with one still reads outside that transaction.
        /// </summary>
        public ServiceManager(Database db, SqliteTransaction? transaction = null) : base(db, transaction)
        {
        }

        /// <summary>
        /// t_configの取得
        /// </summary>
        /// <returns></returns>
        public Config GetBackupConfig()
        {
            // Returned unchanged when no row matches, so callers test its fields, such as
            // TargetVolumn, rather than checking for null.
            Config config = new Config();
            // ReadWriteCreate lets SQLite create the file when it is absent; a new file has no
            // t_config table, so the query then throws SqliteException, which
            // GetRestoreFileList.Execute reports as NoData.
            using (SqliteConnection conn = _db.CreateConnection(SqliteOpenMode.ReadWriteCreate))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM t_config WHERE id = 1";
                    LogCommand(cmd);
                    using (SqliteDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            config = new Config(dr);
                        }
                        return config;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InsertRestoreFile(RestoreTarget restoreTarget)
        {
            // 今は使ってない
        }

        /// <summary>
        /// 復元最中の状態を表すファイルリストの更新
        /// </summary>
        /// <param name="restoreTarget"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void UpdateRestoreFile(RestoreTarget restoreTarget)
        {
            // SQlite側ではなく、メモリ上で管理する
            GetRestoreResultManager.Instance.UpdateRestoreFile(restoreTarget);
        }

        /// <summary>
        /// 復元最中の状態を表すファイルリストの削除
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DeleteRestoreTargetData()
        {
            // 今は使ってない
        }

        /// <summary>
        /// 復元最中の状態を表すファイルリストの取得
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<RestoreFileItem> GetAllRestoreTarget()
        {
            // SQlite側ではなく、メモリ上で管理する
            return GetRestoreResultManager.Instance.GetAllRestoreTarget();
        }

        /// <summary>
        /// 指定のfileidリスト内の復元済みのものを取得する
        /// アクション結果は listで返す
        /// </summary>
        /// <param name="fileIdList"></param>
        /// <param name="backUpFileOnlyList"></param>
        /// <param name="renameFileList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Dictionary<int, List<RestoreTarget>> GetRestoreTargetFile(List<long> fileIdList, List<long> backUpFileOnlyList, List<long> renameFileList)
        {
            // SQlite側ではなく、メモリ上で管理する
            return GetRestoreResultManager.Instance.GetRestoreTargetFile(fileIdList, backUpFileOnlyList, renameFileList);
        }
    }
}
