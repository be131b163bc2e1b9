using Microsoft.Data.Sqlite;

using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;

namespace CyraTra.Restore.Managers
{
    public class ServiceManager
    {
        SqliteTransaction trans;
        Database database;

        public ServiceManager(Database database, SqliteTransaction trans)
        {
            this.trans = trans;
            this.database = database;
        }

        public Config GetBackupConfig()
        {
            using (var cmd = trans.Connection.CreateCommand())
            {
                cmd.Transaction = trans;
                cmd.CommandText += "select * from t_config";
                using (var reader = ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        return new Config(reader);
                    }
                    else
                    {
                        throw new SqliteException("not found data", 10100010);
                    }
                }

            }
        }

        public void DeleteRestoreTargetData()
        {
            using (var cmd = trans.Connection.CreateCommand())
            {
                cmd.Transaction = trans;
                cmd.CommandText += @"
delete from t_restore_info;
";
                cmd.ExecuteNonQuery();
            }
        }


        private SqliteDataReader ExecuteReader(SqliteCommand cmd)
        {
            return cmd.ExecuteReader();
        }
    }
}
