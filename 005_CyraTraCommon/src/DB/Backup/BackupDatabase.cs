/*
 * Defines the encrypted SQLite backup database and the row classes that describe its ten tables.
 * BackupDatabase places the file "database.db" in a given folder and reports schema version 1 and
 * a fixed password to its base class. When the base class asks it to create, upgrade or downgrade
 * the schema, it builds a batch of SQL from the ten row classes. It runs that batch as one command
 * through a logging helper. Each row class pairs a table name with properties whose RowDefine
 * attributes give the column name, type, NOT NULL and primary-key settings. Each also has a Field
 * class of matching column-name constants and, for some tables, constant classes for the integer
 * codes stored in columns.
 */
using log4net;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;
using System.Data.Common;

namespace CyraTra.Common.DB.Backup;
public class BackupDatabase : CyraTra.Common.Sqlite.Database
{
    /// <summary>
    /// File name joined to the folder passed to the constructor; callers that locate the database
    /// file by hand must use the same name.
    /// </summary>
    public const string DataSourceFileName = "database.db";

    /// <summary> The backup folder under a volume: volume + this is the folder of the backup database. </summary>
    public const string RelativeBackupDatabasePath = CommonValue.DataFilePath.BackupRootPath;
    /// <summary>
    /// One logger for the class; ExecuteNonQuery writes every SQL batch to it at Debug level.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(BackupDatabase));

    /// <summary>
    /// Combines the folder with DataSourceFileName using the platform separator, e.g. folder "bk"
    /// gives "bk" + separator + "database.db", and passes that full path to the base constructor.
    /// </summary>
    public BackupDatabase(string dataSourceFolder) 
        : base(Path.Combine(dataSourceFolder, DataSourceFileName))
    {
    }

    /// <summary>
    /// Schema version of this code; OnUpgrade and OnDowngrade compare the old and new versions
    /// against 1, so raising this needs a matching new branch in both.
    /// </summary>
    private const long CurrentVersion = 1;

    /// <summary>
    /// Reports CurrentVersion to the base class, which hands old and new version numbers to
    /// OnUpgrade and OnDowngrade.
    /// </summary>
    public override long Version => CurrentVersion;

    // 直接記述のパスワードだとバイナリファイルから文字列検索で簡単に見つかるので、base64で乱雑にエンコーディング
    private const string DefaultPassword = "<DATABASE_PASSWORD>";
    /// <summary>
    /// Hands the constant password to the base class; the constant is the only value returned.
    /// </summary>
    public override string Password => DefaultPassword;


    /// <summary>
    /// Builds CREATE TABLE and CREATE INDEX statements for all ten tables into one command and runs
    /// them together on a connection opened with ReadWriteCreate, so the file may be created;
    /// `using` disposes the command and connection when the method returns.
    /// </summary>
    protected override void OnCreate()
    {
        using SqliteConnection conn = CreateConnection(SqliteOpenMode.ReadWriteCreate);
        using SqliteCommand cmd = conn.CreateCommand();

        // Within this namespace, Directory and File name the row classes below, not System.IO,
        // because types in the enclosing namespace are found before imported ones. This ten-table
        // list is repeated in OnDowngrade and OnUpgrade, so a table added here must be added there
        // too.
        foreach (var table in new TableRowData[] { new BackupInfo(), new RootDirectory(), new Directory(), new File(), new IncompleteFile(), new ExcludeFile(), new BackupTarget(), new ExtensionGroup(), new Extension(), new VssSnapshot() })
        {
            // Each statement gets ";\n" so the batch is one multi-statement text; concatenation
            // treats a null starting CommandText as empty. A table's CREATE TABLE comes before its
            // indexes, so every index refers to a table that already exists.
            cmd.CommandText += table.GetCreateTableSql() + ";\n";
            // A table may return several index statements or none; each is appended after its own
            // table.
            foreach (var index in table.GetCreateIndexSql())
            {
                cmd.CommandText += index + ";\n";
            }
        }
        
        // Because every table adds at least ";\n", this guard is always true here with ten tables;
        // it matters in the upgrade and downgrade methods, whose branches may add nothing.
        if (cmd.CommandText.Length > 0)
        {
            // Microsoft.Data.Sqlite runs each statement of the batch in turn; if one fails, the
            // exception leaves this method and the remaining statements are not run.
            ExecuteNonQuery(cmd);
        }
    }

    /// <summary>
    /// Drops all ten tables only when moving from version 1 or later to below 1; any other pair of
    /// versions builds no SQL and runs nothing.
    /// </summary>
    protected override void OnDowngrade(long oldVersion, long newVersion)
    {
        using SqliteConnection conn = CreateConnection(SqliteOpenMode.ReadWriteCreate);
        using SqliteCommand cmd = conn.CreateCommand();

        // Example: OnDowngrade(1, 0) takes this branch and drops all ten tables; OnDowngrade(2, 1)
        // does not, since 1 is not below 1.
        if (oldVersion >= 1 && newVersion < 1)
        {
            // Same ten tables as OnCreate; only the drop statement of each is used, and indexes
            // are not dropped separately.
            foreach (var table in new TableRowData[] { new BackupInfo(), new RootDirectory(), new Directory(), new File(), new IncompleteFile(), new ExcludeFile(), new BackupTarget(), new ExtensionGroup(), new Extension(), new VssSnapshot() })
            {
                // Each table's DROP statement is joined with ";\n" into a single batch, as in
                // OnCreate.
                cmd.CommandText += table.GetDropTableSql() + ";\n";
            }
        }

        // Skips execution when the branch above added no statements, so a downgrade between
        // versions at or above 1 touches nothing.
        if (cmd.CommandText.Length > 0)
        {
            ExecuteNonQuery(cmd);
        }
    }

    /// <summary>
    /// Creates the full version 1 schema when crossing from below 1 to 1 or above, using the same
    /// statements as OnCreate; other version pairs leave CommandText empty and run nothing.
    /// </summary>
    protected override void OnUpgrade(long oldVersion, long newVersion)
    {
        using SqliteConnection conn = CreateConnection(SqliteOpenMode.ReadWriteCreate);
        using SqliteCommand cmd = conn.CreateCommand();

        // Example: OnUpgrade(0, 1) takes this branch and creates all ten tables with their
        // indexes; OnUpgrade(1, 2) builds no SQL.
        if (oldVersion < 1 && newVersion >= 1)
        {
            // This list must stay the same as the one in OnCreate so that an upgraded database
            // ends with the same tables as a new one.
            foreach (var table in new TableRowData[] { new BackupInfo(), new RootDirectory(), new Directory(), new File(), new IncompleteFile(), new ExcludeFile(), new BackupTarget(), new ExtensionGroup(), new Extension(), new VssSnapshot() })
            {
                cmd.CommandText += table.GetCreateTableSql() + ";\n";
                foreach (var index in table.GetCreateIndexSql())
                {
                    cmd.CommandText += index + ";\n";
                }
            }
        }

        // With no statements gathered there is nothing to run, so the method returns without
        // touching the database.
        if (cmd.CommandText.Length > 0)
        {
            // The exception filter catches only a SqliteException whose message contains
            // "duplicate column name"; that case returns as success, and every other error leaves
            // the method unchanged.
            try
            {
                ExecuteNonQuery(cmd);
            }
            catch (SqliteException ex) when (ex.Message.Contains("duplicate column name"))
            {
                // カラムが既に存在している場合は実行成功とみなす.
                // 前回の実行途中でコンピュータの電源がオフになった場合に再実行するとカラム重複エラーになるので、これを無視する.
                return;
            }
        }
    }

    /// <summary>
    /// Single point through which all three schema methods run SQL, so each batch is logged before
    /// it executes.
    /// </summary>
    private int ExecuteNonQuery(SqliteCommand cmd)
    {
        // Logs the whole batch text before running it, so a failing batch can still be found in
        // the Debug log.
        logger.Debug("[SQL] " + cmd.CommandText);
        // Returns the count from SqliteCommand.ExecuteNonQuery; the schema methods here ignore it.
        return cmd.ExecuteNonQuery();
    }
}

/// <summary>
/// Row class for t_backup_info; the parameterless constructor gives an empty row, and the reader
/// constructor hands the current row to the base class.
/// </summary>
public class BackupInfo : TableRowData
{
    public const string TableName = "t_backup_info";

    /// <summary>
    /// The attribute, not the property name, gives the column name, type and key settings; this
    /// integer column is the primary key.
    /// </summary>
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    [RowDefine(Name = "owner_sid", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OwnerSid { get; set; } = null!;

    [RowDefine(Name = "password", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Password { get; set; } = null!;

    [RowDefine(Name = "security_question", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? SecurityQuestion { get; set; } = null!;

    [RowDefine(Name = "security_answer", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? SecurityAnswer { get; set; } = null!;

    /// <summary>
    /// Column name is spelled "original_volumn" here and in Field.OriginalVolumn; queries must use
    /// that exact spelling.
    /// </summary>
    [RowDefine(Name = "original_volumn", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalVolumn { get; set; } = null!;

    [RowDefine(Name = "backup_date", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupDate { get; set; } = null!;

    /// <summary>
    /// NOT NULL in the schema, although the property is nullable and starts as null, so a value
    /// must be set before an insert.
    /// </summary>
    [RowDefine(Name = "backup_max_size", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupMaxSize { get; set; } = null!;

    [RowDefine(Name = "system_sku", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? SystemSku { get; set; } = null!;

    /// <summary>
    /// Nullable integer column; no range for the ratio is checked here.
    /// </summary>
    [RowDefine(Name = "backup_max_size_ratio", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupMaxSizeRatio { get; set; } = null!;

    public BackupInfo() : base()
    {
    }

    /// <summary>
    /// Builds the row from a SqliteDataReader positioned on a row; the reading itself is done in
    /// the base class.
    /// </summary>
    public BackupInfo(SqliteDataReader reader) : base(reader)
    {
    }

    /// <summary>
    /// Table name reported to the base class, the same text as TableName.
    /// </summary>
    public override string GetTableName() => TableName;

    /// <summary>
    /// Column-name constants for building SQL by hand; each value equals the Name in the matching
    /// RowDefine attribute.
    /// </summary>
    public static class Field
    {
        /// <summary>
        /// Lower-case alias of Id; it equals "id" since const fields may refer to ones declared
        /// after them.
        /// </summary>
        public const string id = Id;
        public const string Id = "id";
        public const string OwnerSid = "owner_sid";
        public const string Password = "password";
        public const string SecurityQuestion = "security_question";
        public const string SecurityAnswer = "security_answer";
        public const string OriginalVolumn = "original_volumn";
        public const string BackupDate = "backup_date";
        public const string BackupMaxSize = "backup_max_size";
        public const string SystemSku = "system_sku";
        public const string BackupMaxSizeRatio = "backup_max_size_ratio";
    }
}

/// <summary>
/// Row class for t_root_directory: an integer primary key and a required name.
/// </summary>
public class RootDirectory : TableRowData
{
    public const string TableName = "t_root_directory";

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    [RowDefine(Name = "name", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Name { get; set; } = null!;

    public RootDirectory() : base()
    {
    }

    public RootDirectory(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;

    public static class Field
    {
        public const string Id = "id";
        public const string Name = "name";
    }
}

/// <summary>
/// Row class for t_directory; the nested constant classes give the integer codes stored in
/// directory_type, backup_type and delete_flag.
/// </summary>
public class Directory : TableRowData
{
    public const string TableName = "t_directory";
    /// <summary>
    /// Codes for directory_type: 0 for other, 10 to 14 for the named folders, and 20 for downloads.
    /// </summary>
    public static class DirectoryTypeEnum
    {
        public const long Other = 0;
        public const long Desktop = 10;
        public const long Document = 11;
        public const long Picture = 12;
        public const long Video = 13;
        public const long Music = 14;
        public const long Download = 20;

        /// <summary>
        /// Text form of Download for places that need a string rather than a long; it must stay
        /// equal to Download.
        /// </summary>
        public const string Download_Str = "20";
    }

    /// <summary>
    /// Codes for backup_type; the _Str constants give the same values as text and must change with
    /// them.
    /// </summary>
    public static class BackupTypeEnum
    {
        public const long Not = 0;
        public const long Must = 1;
        public const long Optional = 2;

        public const string Not_Str = "0";
        public const string Must_Str = "1";
        public const string Optional_Str = "2";
    }

    /// <summary>
    /// Codes for delete_flag; only Deleted has a text form.
    /// </summary>
    public static class DeleteFlagEnum
    {
        public const long Normal = 0;
        public const long Deleted = 1;

        public const string Deleted_Str = "1";
    }

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    [RowDefine(Name = "directory_type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DirectoryType { get; set; } = null!;

    [RowDefine(Name = "real_path", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? RealPath { get; set; } = null!;

    [RowDefine(Name = "original_path", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalPath { get; set; } = null!;

    [RowDefine(Name = "backup_type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupType { get; set; } = null!;

    /// <summary>
    /// NOT NULL integer column, so a Directory row needs an explicit Normal or Deleted code before
    /// insert.
    /// </summary>
    [RowDefine(Name = "delete_flag", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DeleteFlag { get; set; } = null!;

    public Directory() : base()
    {
    }

    public Directory(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;

    /// <summary>
    /// Column-name constants plus lower-case aliases and an enum that mirrors some stored codes.
    /// </summary>
    public static class Field
    {
        /// <summary>
        /// Lower-case aliases equal to the constants they name: id is "id" and backup_type is
        /// "backup_type".
        /// </summary>
        public const string id = Id, backup_type = BackupType;
        /// <summary>
        /// Enum over the same long values as BackupTypeEnum: must is 1 and optional is 2; Not (0)
        /// has no member.
        /// </summary>
        public enum BackupTypeValue : long { must = BackupTypeEnum.Must, optional = BackupTypeEnum.Optional }
        public const string Id = "id";
        public const string DirectoryType = "directory_type";
        public const string RealPath = "real_path";
        public const string OriginalPath = "original_path";
        public const string BackupType = "backup_type";
        public const string DeleteFlag = "delete_flag";
    }

}

/// <summary>
/// Row class for t_file: one file record per row, linked to a directory id, with paths, hash, size
/// and file-time integers.
/// </summary>
public class File : TableRowData
{
    public const string TableName = "t_file";

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    /// <summary>
    /// Holds the id of a t_directory row; the attributes shown declare no foreign key.
    /// </summary>
    [RowDefine(Name = "directory_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DirectoryId { get; set; } = null!;

    [RowDefine(Name = "real_path", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? RealPath { get; set; } = null!;

    [RowDefine(Name = "original_path", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalPath { get; set; } = null!;

    /// <summary>
    /// Only nullable integer link column on this table; a file may have no extension id.
    /// </summary>
    [RowDefine(Name = "extension_id", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? ExtensionId { get; set; } = null!;

    /// <summary>
    /// Required text column; the format of the hash is not set here.
    /// </summary>
    [RowDefine(Name = "hash", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Hash { get; set; } = null!;

    [RowDefine(Name = "size", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Size { get; set; } = null!;

    /// <summary>
    /// DateTime.ToFileTimeUtc()を整数(long)に保存した値.
    /// </summary>
    [RowDefine(Name = "last_write_time_ft", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? LastWriteTimeFT { get; set; } = null!;

    /// <summary>
    /// DateTime.ToFileTimeUtc()を整数(long)に保存した値.
    /// メタデータに日時が取得できない場合はnull.
    /// </summary>
    [RowDefine(Name = "taken_date_ft", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? TakenDateFT { get; set; } = null!;

    public File() : base()
    {
    }

    public File(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;
    
    /// <summary>
    /// Log用
    /// </summary>
    /// <returns></returns>
    public string ToShortString()
    {
        // Shorter log text: leaves out OriginalPath and Hash, which ToString includes.
        return $"File.ToShortString(): [Id ={this.Id}, DirId={this.DirectoryId}, RealPath={this.RealPath}, ExtId={this.ExtensionId}, Size={this.Size}, LWTimeFT={this.LastWriteTimeFT}, TakenDateFT={this.TakenDateFT}]";
    }

    public override string ToString()
    {
        // Full log text with every column, including OriginalPath and Hash.
        return $"File.ToString(): [Id ={this.Id}, DirId={this.DirectoryId}, RealPath={this.RealPath}, OriginalPath={this.OriginalPath}, ExtId={this.ExtensionId}, Hash={this.Hash}, Size={this.Size}, LWTimeFT={this.LastWriteTimeFT}, TakenDateFT={this.TakenDateFT}]";
    }

    /// <summary>
    /// Column-name constants; the lower-case names on the first line are aliases of the constants
    /// below.
    /// </summary>
    public static class Field
    {
        /// <summary>
        /// Aliases: id is "id", directory_id is "directory_id", original_path is "original_path"
        /// and size is "size".
        /// </summary>
        public const string id = Id, directory_id = DirectoryId, original_path = OriginalPath, size = Size;
        public const string Id = "id";
        public const string DirectoryId = "directory_id";
        public const string RealPath = "real_path";
        public const string OriginalPath = "original_path";
        public const string ExtensionId = "extension_id";
        public const string Hash = "hash";
        public const string Size = "size";
        public const string LastWriteTimeFT = "last_write_time_ft";
        public const string TakenDateFT = "taken_date_ft";
    }
}

/// <summary>
/// Row class for t_incomplete_file: a directory id and original path, with the same three columns
/// as t_exclude_file.
/// </summary>
public class IncompleteFile : TableRowData
{
    public const string TableName = "t_incomplete_file";

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    [RowDefine(Name = "directory_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DirectoryId { get; set; } = null!;

    [RowDefine(Name = "original_path", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalPath { get; set; } = null!;

    public IncompleteFile() : base()
    {
    }

    public IncompleteFile(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;

    public static class Field
    {
        public const string Id = "id";
        public const string DirectoryId = "directory_id";
        public const string OriginalPath = "original_path";
    }
}

/// <summary>
/// Row class for t_exclude_file, with the same columns as t_incomplete_file but its own table.
/// </summary>
public class ExcludeFile : TableRowData
{
    public const string TableName = "t_exclude_file";

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    [RowDefine(Name = "directory_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DirectoryId { get; set; } = null!;

    [RowDefine(Name = "original_path", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalPath { get; set; } = null!;

    public ExcludeFile() : base()
    {
    }

    public ExcludeFile(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;


    public static class Field
    {
        public const string Id = "id";
        public const string DirectoryId = "directory_id";
        public const string OriginalPath = "original_path";
    }
}

/// <summary>
/// Row class for t_backup_target: one candidate file per row, with absolute and relative paths,
/// hash, size, write time and a status code.
/// </summary>
public class BackupTarget : TableRowData
{
    public const string TableName = "t_backup_target";

    /// <summary>
    /// Codes for the status column: 0 for Incomplete, 1 for Complete.
    /// </summary>
    public static class StatusEnum
    {
        public const long Incomplete = 0;
        public const long Complete = 1;

        /// <summary>
        /// Text form of Incomplete only; it must stay equal to Incomplete.
        /// </summary>
        public const string Incomplete_Str = "0";
    }

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    [RowDefine(Name = "directory_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DirectoryId { get; set; } = null!;

    /// <summary>
    /// 物理バックアップ先の絶対パス
    /// </summary>
    [RowDefine(Name = "original_absolute_path", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalAbsolutePath { get; set; } = null!;

    /// <summary>
    /// 復元時のパス (フルパスから親ディレクトリConfig.BackupDirectoryPath部分を取り除いたパス)
    /// </summary>
    [RowDefine(Name = "original_relative_path", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalRelativePath { get; set; } = null!;

    [RowDefine(Name = "extension_id", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? ExtensionId { get; set; } = null!;

    [RowDefine(Name = "hash", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Hash { get; set; } = null!;

    [RowDefine(Name = "size", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Size { get; set; } = null!;

    /// <summary>
    /// DateTime.ToFileTimeUtc()を整数(long)に保存した値.
    /// </summary>
    [RowDefine(Name = "last_write_time_ft", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? LastWriteTimeFT { get; set; } = null!;

    /// <summary>
    /// NOT NULL integer holding a StatusEnum code; it must be set before an insert.
    /// </summary>
    [RowDefine(Name = "status", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Status { get; set; } = null!;

    public BackupTarget() : base()
    {
    }

    public BackupTarget(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;

    /// <summary>
    /// Log用
    /// </summary>
    /// <returns></returns>
    public string ToShortString()
    {
        // Shorter log text: leaves out OriginalRelativePath and Hash.
        return $"BackupTarget.ToShortString(): [Id ={this.Id}, DirId={this.DirectoryId}, OrgAbsPath={this.OriginalAbsolutePath}, ExtId={this.ExtensionId}, Size={this.Size}, LWTimeFT={this.LastWriteTimeFT}, Status={this.Status}]";
    }

    public override string ToString()
    {
        return $"BackupTarget.ToString(): [Id ={this.Id}, DirId={this.DirectoryId}, OrgAbsPath={this.OriginalAbsolutePath}, OrgRelPath={this.OriginalRelativePath}, ExtId={this.ExtensionId}, Hash={this.Hash}, Size={this.Size}, LWTimeFT={this.LastWriteTimeFT}, Status={this.Status}]";
    }

    public static class Field
    {
        public const string id = Id, directory_id = DirectoryId, status = Status, size = Size;
        /// <summary>
        /// Enum view of the status codes: needBackup equals Incomplete (0) and waitUpdate equals
        /// Complete (1), so it changes with StatusEnum.
        /// </summary>
        public enum StatusValue : long { needBackup = StatusEnum.Incomplete, waitUpdate = StatusEnum.Complete }
        public const string Id = "id";
        public const string DirectoryId = "directory_id";
        public const string OriginalAbsolutePath = "original_absolute_path";
        public const string OriginalRelativePath = "original_relative_path";
        public const string ExtensionId = "extension_id";
        public const string Hash = "hash";
        public const string Size = "size";
        public const string LastWriteTimeFT = "last_write_time_ft";
        public const string Status = "status";
    }
}

/// <summary>
/// Row class for t_extension_group; its nested constants give the stored codes for date_priority,
/// backup_flag, type, category and delete_flag, plus two fixed group ids.
/// </summary>
public class ExtensionGroup : TableRowData
{
    public const string TableName = "t_extension_group";

    /// <summary>
    /// Fixed ids 1 and 6 that pair with the two names in ExtensionGroupKnownName; they must match
    /// the ids of those rows.
    /// </summary>
    public static class ExtensionGroupPrivateKnownId
    {
        public const long ImageWithTakenDate = 1;
        public const long ImageWithoutTakenDate = 6;
    }

    /// <summary>
    /// Display names of the two groups whose ids are given above; matching by name needs this exact
    /// text.
    /// </summary>
    public static class ExtensionGroupKnownName
    {
        public const string ImageWithTakenDate = "写真・画像(撮影)";
        public const string ImageWithoutTakenDate = "写真・画像(その他)";
    }
    /// <summary>
    /// Codes for date_priority: 0 is Desc, 1 is Asc.
    /// </summary>
    public static class DatePriorityEnum
    {
        public const long Desc = 0;
        public const long Asc = 1;
    }
    public static class BackupFlagEnum
    {
        public const long NotBackup = 0;
        public const long Backup = 1;
    }

    public static class TypeEnum
    {
        public const long Embed = 0;
        public const long User = 1;
    }

    public static class CategoryEnum
    {
        public const long Other = 0;
        public const long Video = 1;
        public const long Music = 2;
        public const long Document = 3;
        public const long Business = 4;
        public const long Picture = 5;
    }

    public static class DeleteFlagEnum
    {
        public const long Normal = 0;
        public const long Deleted = 1;
    }

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    [RowDefine(Name = "name", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Name { get; set; } = null!;

    /// <summary>
    /// Required integer column; how priorities are ordered is not decided here.
    /// </summary>
    [RowDefine(Name = "priority", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Priority { get; set; } = null!;

    [RowDefine(Name = "date_priority", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DatePriority { get; set; } = null!;

    /// <summary>
    /// Nullable integer column, unlike date_priority, which is NOT NULL.
    /// </summary>
    [RowDefine(Name = "date_priority_changed", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DatePriorityChanged { get; set; } = null!;

    [RowDefine(Name = "backup_flag", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupFlag { get; set; } = null!;

    /// <summary>
    /// Holds a TypeEnum code: 0 Embed, 1 User.
    /// </summary>
    [RowDefine(Name = "type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Type { get; set; } = null!;

    [RowDefine(Name = "category", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Category { get; set; } = null!;

    [RowDefine(Name = "delete_flag", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DeleteFlag { get; set; } = null!;

    public ExtensionGroup() : base()
    {
    }

    public ExtensionGroup(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;

    public static class Field
    {
        public const string Id = "id";
        public const string Name = "name";
        public const string Priority = "priority";
        public const string DatePriority = "date_priority";
        public const string DatePriorityChanged = "date_priority_changed";
        public const string BackupFlag = "backup_flag";
        public const string Type = "type";
        public const string Category = "category";
        public const string DeleteFlag = "delete_flag";
    }
}

/// <summary>
/// Row class for t_extension: one name per row, tied to an extension group, with its own backup,
/// type and delete codes using the same values as ExtensionGroup's.
/// </summary>
public class Extension : TableRowData
{
    public const string TableName = "t_extension";

    public static class BackupFlagEnum
    {
        public const long NotBackup = 0;
        public const long Backup = 1;
    }

    public static class TypeEnum
    {
        public const long Embed = 0;
        public const long User = 1;
    }

    public static class DeleteFlagEnum
    {
        public const long Normal = 0;
        public const long Deleted = 1;
    }

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    /// <summary>
    /// Holds the id of a t_extension_group row; the attributes shown declare no foreign key.
    /// </summary>
    [RowDefine(Name = "extension_group_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? ExtensionGroupId { get; set; } = null!;

    [RowDefine(Name = "name", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Name { get; set; } = null!;

    [RowDefine(Name = "backup_flag", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupFlag { get; set; } = null!;

    [RowDefine(Name = "type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Type { get; set; } = null!;

    [RowDefine(Name = "delete_flag", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DeleteFlag { get; set; } = null!;

    public Extension() : base()
    {
    }

    public Extension(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;

    public static class Field
    {
        public const string Id = "id";
        public const string ExtensionGroupId = "extension_group_id";
        public const string Name = "name";
        public const string BackupFlag = "backup_flag";
        public const string Type = "type";
        public const string DeleteFlag = "delete_flag";
    }
}

/// <summary>
/// Row class for t_vss_snapshot: an integer key and a required text snapshot id.
/// </summary>
public class VssSnapshot : TableRowData
{
    public const string TableName = "t_vss_snapshot";

    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; } = null!;

    /// <summary>
    /// Stored as text, so any identifier string is kept as given.
    /// </summary>
    [RowDefine(Name = "snapshot_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? SnapshotId { get; set; } = null!;

    public VssSnapshot() : base()
    {
    }

    public VssSnapshot(SqliteDataReader reader) : base(reader)
    {
    }

    public override string GetTableName() => TableName;

    public static class Field
    {
        public const string id = Id;
        public const string Id = "id";
        public const string SnapshotId = "snapshot_id";
    }
}
