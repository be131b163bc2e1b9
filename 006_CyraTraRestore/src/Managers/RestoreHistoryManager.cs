/*
 * Records one history entry per call by inserting into t_history through the base class's
 * ExecuteSql, with type, message and registration date bound as named parameters rather than
 * written into the SQL text.
 */
using Microsoft.Data.Sqlite;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;

namespace CyraTra.Restore.Managers
{
    public class RestoreHistoryManager : BaseManager
    {
        public RestoreHistoryManager(Database db, SqliteTransaction? transaction = null) : base(db, transaction)
        {
        }

        /// <summary>
        /// 復元履歴を残す
        /// </summary>
        /// <param name="history"></param>
        public void InsertHistory(History history)
        {
            string sql = @"INSERT INTO t_history (type, message, regist_date) VALUES (@Type, @Message, @RegistDate)";
            SqliteParameter[] dbParameters = new SqliteParameter[]
            {
                new SqliteParameter("@Type", history.Type),
                new SqliteParameter("@Message", history.Message ?? (object)DBNull.Value),
                new SqliteParameter("@RegistDate", history.RegistDate)
            };

            ExecuteSql(sql, dbParameters);
        }
    }
}
