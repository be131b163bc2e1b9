/*
 * Maps one row of t_ga4_backup_target, which pairs a backup row, named by ga4_backup_id, with an
 * extension name and a file count. All four columns are declared not null.
 */
using System;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  public class Ga4BackupTarget : TableRowData
  {
    public const string TableName = "t_ga4_backup_target";
    // id
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; }
    // Ga4BackupのID
    [RowDefine(Name = "ga4_backup_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Ga4BackupId { get; set; }
    // バックアップ対象拡張子
    [RowDefine(Name = "extension_name", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? ExtensionName { get; set; }
    // バックアップ対象ファイル数
    [RowDefine(Name = "file_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? FileCount { get; set; }
    #region コンストラクタ
    /// <summary>
    /// ga4_backup_id is a plain integer column, and nothing in this class ties it to an existing
    /// t_ga4_backup row.
    /// </summary>
    public Ga4BackupTarget() : base() { }
    public Ga4BackupTarget(SqliteDataReader reader) : base(reader) { }
    #endregion
    public override string GetTableName() { return TableName; }
    #region Enum項目
    /// <summary>
    /// These names must match the RowDefine attributes above.
    /// </summary>
    public static class Field
    {
      public const string Id = "id";
      public const string Ga4BackupId = "ga4_backup_id";
      public const string ExtensionName = "extension_name";
      public const string FileCount = "file_count";
    }
    #endregion
  }
}
