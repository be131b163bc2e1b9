/*
 * Opens the application's encrypted SQLite file, database.db in the given folder, and builds or
 * drops its schema as the stored version changes. The base Database constructor runs Init. Init
 * calls OnCreate for a new file, or OnUpgrade or OnDowngrade when the stored version differs from
 * Version. Each hook opens its own connection and joins the SQL for the Config and AppInfo tables
 * into one multi-statement command. It runs that command through ExecuteNonQuery, which logs the
 * text first.
 */
using log4net;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;
using System.IO;

//	SQLiteの暗号化が可能
//		パスワードを指定してConnectionを取得することにより暗号化可能となる

namespace CyraTra.Common.DB.App
{
    public class AppDatabase : Database
    {
        public const string DataSourceFileName = "database.db";
        private static readonly ILog logger = LogManager.GetLogger(typeof(AppDatabase));
        private const long CurrentVersion = 1;
        /// <summary>
        /// Password returns this value, so every connection from the base class takes the cipher
        /// path of GetConnectionString. A file created with one value can't be opened after this
        /// value changes.
        /// </summary>
        private const string DefaultPassword = "<SQLCIPHER_PASSWORD>";

        public override string Password => DefaultPassword;

        /// <summary>
        /// The path is combined before base runs because the base constructor opens and migrates
        /// the file at once. Version and Password are read at that point, so they must not depend
        /// on anything this class's constructor sets.
        /// </summary>
        public AppDatabase(string dataSourceFolder) : base(Path.Combine(dataSourceFolder, DataSourceFileName)) { }

        public override long Version => CurrentVersion;

        protected override void OnCreate()
        {
            using SqliteConnection conn = CreateConnection();
            using SqliteCommand cmd = conn.CreateCommand();
            foreach (TableRowData tableInfo in new TableRowData[]
            {
                new Config()
                , new AppInfo()
            })
            {
                // Statements are joined with ";\n" into one command text, which
                // Microsoft.Data.Sqlite runs in sequence in a single ExecuteNonQuery.
                cmd.CommandText += tableInfo.GetCreateTableSql() + ";\n";
                foreach (string indexSql in tableInfo.GetCreateIndexSql())
                {
                    cmd.CommandText += indexSql + ";\n";
                }
            }
            if (cmd.CommandText.Length > 0)
            {
                ExecuteNonQuery(cmd);
            }
        }

        //	newVersion => 移行していくバージョン
        protected override void OnDowngrade(long oldVersion, long newVersion)
        {
            using SqliteConnection conn = CreateConnection();
            using SqliteCommand cmd = conn.CreateCommand();
            // The tables are dropped only on a move from version 1 or above to below 1. For
            // example, old 1 and new 0 drops t_config and t_app_info. A move that stays on one
            // side leaves the command empty, and nothing runs.
            if (oldVersion >= 1 && newVersion < 1)
            {
                foreach (TableRowData tableInfo in new TableRowData[]
                {
                    new Config()
                    , new AppInfo()
                })
                {
                    cmd.CommandText += tableInfo.GetDropTableSql() + ";\n";
                }
            }
            if (cmd.CommandText.Length > 0)
            {
                ExecuteNonQuery(cmd);
            }
        }

        //	newVersion => 移行していくバージョン
        protected override void OnUpgrade(long oldVersion, long newVersion)
        {
            using SqliteConnection conn = CreateConnection();
            using SqliteCommand cmd = conn.CreateCommand();
            // This mirrors OnDowngrade: crossing from below 1 to 1 or above creates both tables
            // and their indexes. The generated "if not exists" makes this harmless when they
            // already exist.
            if (oldVersion < 1 && newVersion >= 1)
            {
                foreach (TableRowData tableInfo in new TableRowData[]
                {
                    new Config()
                    , new AppInfo()
                })
                {
                    cmd.CommandText += tableInfo.GetCreateTableSql() + ";\n";
                    foreach (string indexSql in tableInfo.GetCreateIndexSql())
                    {
                        cmd.CommandText += indexSql + ";\n";
                    }
                }
            }
            if (cmd.CommandText.Length > 0)
            {
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Logs the whole statement text at debug level, runs it, and returns the count that
        /// SqliteCommand.ExecuteNonQuery reports.
        /// </summary>
        private int ExecuteNonQuery(SqliteCommand cmd)
        {
            logger.Debug("[SQL] " + cmd.CommandText);
            return cmd.ExecuteNonQuery();
        }
    }
}
