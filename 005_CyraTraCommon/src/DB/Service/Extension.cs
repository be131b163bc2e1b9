/*
 * Maps one row of t_extension, an extension entry tied by extension_group_id to a group and marked
 * with a backup flag and a type code. It uses the same RowDefine attribute pattern, constructors
 * and GetTableName override as the other row classes, and all six columns are declared not null.
 */
using System;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  public class Extension : TableRowData
  {
    public const string TableName = "t_extension";
    // id
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; }
    // 拡張子ID
    [RowDefine(Name = "raw_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? RawId { get; set; }
    // 拡張子グループID
    [RowDefine(Name = "extension_group_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? ExtensionGroupId { get; set; }
    // 拡張子名
    [RowDefine(Name = "name", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Name { get; set; }
    // バックアップ有無
    [RowDefine(Name = "backup_flag", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupFlag { get; set; }
    // 項目種類
    [RowDefine(Name = "type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Type { get; set; }
    #region コンストラクタ
    /// <summary>
    /// A new instance leaves every property null, so its caller sets all six not-null columns
    /// itself.
    /// </summary>
    public Extension() : base() { }
    public Extension(SqliteDataReader reader) : base(reader) { }
    #endregion
    public override string GetTableName() { return TableName; }
    #region Enum項目
    /// <summary>
    /// Only 0 and 1 are defined for backup_flag, though the column is a general integer.
    /// </summary>
    public static class BackupFlagEnum
    {
      // バックアップ対象外
      public const long NotBackup = 0;
      // バックアップ対象
      public const long Backup = 1;
    }
    /// <summary>
    /// These strings must match the RowDefine names above, or the constant and the mapped column
    /// diverge.
    /// </summary>
    public static class Field
    {
      public const string Id = "id";
      public const string RawId = "raw_id";
      public const string ExtensionGroupId = "extension_group_id";
      public const string Name = "name";
      public const string BackupFlag = "backup_flag";
      public const string Type = "type";
    }
    /// <summary>
    /// ExtensionGroup defines the same two codes for its own type column, kept separately in each
    /// class.
    /// </summary>
    public static class TypeEnum
    {
      // 組込み項目
      public const long Embed = 0;
      // 自由項目
      public const long User = 1;
    }
    #endregion
  }
}
