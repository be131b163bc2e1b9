/*
 * Maps one row of t_ga4_backup, which records the sizes and counts of must-save and optional
 * files, the time and the CCYYMMDD date of the backup, and how many files had been copied. Every
 * column is an integer declared not null. The class adds no logic beyond the shared RowDefine
 * mapping, the two constructors and the GetTableName override, and it defines no code constants,
 * only column names.
 */
using System;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  public class Ga4Backup : TableRowData
  {
    public const string TableName = "t_ga4_backup";
    // id
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; }
    // 必須保存対象ファイル容量
    [RowDefine(Name = "must_file_size", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? MustFileSize { get; set; }
    // 任意保存対象ファイル容量
    [RowDefine(Name = "optional_file_size", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? OptionalFileSize { get; set; }
    // 必須保存対象ファイル数
    [RowDefine(Name = "must_file_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? MustFileCount { get; set; }
    // 任意保存対象ファイル数
    [RowDefine(Name = "optional_file_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? OptionalFileCount { get; set; }
    // バックアップ日時timestamp値
    [RowDefine(Name = "backup_time", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupTime { get; set; }
    // 最終コピー済みファイル数
    [RowDefine(Name = "complete_file_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? CompleteFileCount { get; set; }
    // 登録日時CCYYMMDD
    [RowDefine(Name = "backup_date", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupDate { get; set; }
    #region コンストラクタ
    /// <summary>
    /// The empty constructor leaves all eight properties null, even though every column is declared
    /// not null, so a caller creating a row must set each one itself.
    /// </summary>
    public Ga4Backup() : base() { }
    public Ga4Backup(SqliteDataReader reader) : base(reader) { }
    #endregion
    /// <summary>
    /// The returned name is what ties this class to its table; t_ga4_backup_target rows refer to
    /// this table's id through ga4_backup_id.
    /// </summary>
    public override string GetTableName() { return TableName; }
    #region Enum項目
    /// <summary>
    /// Only column names are held here; each must equal the Name in its RowDefine attribute.
    /// </summary>
    public static class Field
    {
      public const string Id = "id";
      public const string MustFileSize = "must_file_size";
      public const string OptionalFileSize = "optional_file_size";
      public const string MustFileCount = "must_file_count";
      public const string OptionalFileCount = "optional_file_count";
      public const string BackupTime = "backup_time";
      public const string CompleteFileCount = "complete_file_count";
      public const string BackupDate = "backup_date";
    }
    #endregion
  }
}
