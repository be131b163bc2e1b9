/*
 * Base class for a versioned SQLite file. The constructor stores the path and runs Init at once,
 * which first makes sure the one-row t_database_info table exists. For a new file it calls
 * OnCreate and records Version. Otherwise it compares the stored version with Version, calls
 * OnUpgrade or OnDowngrade, and writes the new number back. Subclasses supply the version, the
 * hooks and optionally a Password, which switches the connection string to the encrypted form;
 * each caller disposes the unpooled connection it gets.
 */
using Microsoft.Data.Sqlite;
using System.IO;

namespace CyraTra.Common.Sqlite
{
    public abstract class Database
    {
        public abstract long Version { get; }
        protected abstract void OnCreate();
        protected abstract void OnUpgrade(long oldVersion, long newVersion);
        protected abstract void OnDowngrade(long oldVersion, long newVersion);

        public string DataSource { get; }
        /// <summary>
        /// Null means no encryption. A non-null override makes GetConnectionString add cipher
        /// options to the data source and set the password.
        /// </summary>
        public virtual string? Password { get { return null; } }

        //	データベース本体のサイズ
        public long Size
        {
            get
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(DataSource);
                    return fileInfo.Length;
                }
                catch
                {
                    // A missing or unreadable file is reported as size 0 instead of throwing.
                    return 0L;
                }
            }
        }

        public Database(string dataSource)
        {
            DataSource = dataSource;
            // Init runs during construction, so the subclass overrides it calls see the subclass's
            // constants and field initializers but not its constructor body.
            Init();
        }

        protected void Init()
        {
            using SqliteConnection conn = CreateConnection();

            //	最初にt_database_infoが存在しているかどうかを確認する
            //	---
            InitDatebaseInfo(conn);
            //	---

            DatabaseInfo? dbInfo = GetDatebaseInfo(conn);
            // No row means a fresh file, so the schema is built and a row with id 1 and the
            // current version is inserted. If OnCreate throws, no row is written, and the next
            // start tries the creation again.
            if (dbInfo == null)
            {
                OnCreate();

                dbInfo = new DatabaseInfo();
                dbInfo.Id = 1;
                dbInfo.Version = Version;
                InsertDatebaseInfo(conn, dbInfo);
                return;
            }

            var oldVersion = dbInfo.Version;
            var newVersion = Version;
            // Equal versions do nothing. The stored number is written only after the hook returns,
            // so a hook that throws leaves the old version in place and the migration runs again
            // next time.
            if (oldVersion < newVersion)
            {
                OnUpgrade((int)dbInfo.Version, Version);
                dbInfo.Version = Version;
                UpdateDatabaseInfo(conn, dbInfo);
            }
            else if (oldVersion > newVersion)
            {
                OnDowngrade((int)dbInfo.Version, Version);
                dbInfo.Version = Version;
                UpdateDatabaseInfo(conn, dbInfo);
            }
        }

        protected void InitDatebaseInfo(SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = @"SELECT 1 FROM sqlite_master WHERE TYPE='table' AND name='t_database_info'";
                using SqliteDataReader reader = cmd.ExecuteReader();
                // A returned row means the table exists, so nothing is created. Otherwise the
                // create statement comes from DatabaseInfo's attributes; this must happen before
                // GetDatebaseInfo selects from the table.
                if (reader.Read())
                {
                    return;
                }
            }
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                DatabaseInfo info = new DatabaseInfo();
                cmd.CommandText = info.GetCreateTableSql();
                cmd.ExecuteNonQuery();
            }
        }

        //	あくまで新規作成用
        protected void InsertDatebaseInfo(SqliteConnection conn, DatabaseInfo info)
        {
            using SqliteCommand cmd = conn.CreateCommand();
            // With upsert off, a second row with id 1 would fail on the primary key, which limits
            // this method to the first record.
            info.ConfigureInsertCommand(cmd, false);
            cmd.ExecuteNonQuery();
        }

        //	あくまでバージョン上げ下げで作成した場合のレコード更新用
        protected void UpdateDatabaseInfo(SqliteConnection conn, DatabaseInfo info)
        {
            using SqliteCommand cmd = conn.CreateCommand();
            // No where clause is passed, so every row gets the new version; the table holds only
            // the single row Init inserted.
            info.ConfigureUpdateCommand(cmd);
            cmd.ExecuteNonQuery();
        }

        protected DatabaseInfo? GetDatebaseInfo(SqliteConnection conn)
        {
            DatabaseInfo? info = null;
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = @"select * from t_database_info";
                using SqliteDataReader reader = cmd.ExecuteReader();
                // Only the first row is read; null means the table is empty.
                if (reader.Read())
                {
                    info = new DatabaseInfo(reader);
                }
                return info;
            }
        }

        protected string GetConnectionString(SqliteOpenMode mode)
        {
            var builder = new SqliteConnectionStringBuilder();
            // With a password, the data source becomes a URI such as
            // file:C:\data\database.db?cipher=sqlcipher&legacy=4, so the cipher options travel
            // with the file name.
            builder.DataSource = "file:" + DataSource
                + ((Password != null) ? @"?cipher=sqlcipher&legacy=4" : "");
            if (Password != null)
            {
                builder.Password = Password;
            }
            //	コネクションプールを使わず、プログラム的に処理中コネクション数を制御したほうが安全ではないかという結論になった
            //		プロセスを跨いでアクセスするとプールされない可能性もある など
            //		WindowsServiceから作成したコネクションは、ソケット（ファイル）がオープンになった状態でコネクションプールに保持され、
            //		GUIの方からアクセスしても、コネクションプールに既存のコネクションが存在する場合はそこからコネクションを得ることになるが
            //		そのコネクションは既にオープン済みのためエラーになる可能性がある(2014/6/27)
            builder.Pooling = false;
            builder.Mode = mode;
            return builder.ToString();
        }

        /// <summary>
        /// Returns a connection that is already open, and the caller must dispose it. The default
        /// mode creates the file when it is missing.
        /// </summary>
        public SqliteConnection CreateConnection(SqliteOpenMode mode = SqliteOpenMode.ReadWriteCreate)
        {
            SqliteConnection conn = new SqliteConnection(GetConnectionString(mode));
            conn.Open();
            return conn;
        }
    }
}
