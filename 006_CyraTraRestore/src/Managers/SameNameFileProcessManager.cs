/*
 * Declares a manager that only passes the database and optional transaction to its base class and
 * adds no members.
 */
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Restore.Managers
{
    /// <summary>
    /// 復元における、リネーム処理
    /// </summary>
    public class SameNameFileProcessManager : BaseManager
    {
        public SameNameFileProcessManager(Database db, SqliteTransaction? transaction = null) : base(db, transaction)
        {
        }
    }
}
