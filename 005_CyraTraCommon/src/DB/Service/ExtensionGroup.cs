/*
 * Maps one row of t_extension_group, a named group of extensions with a raw id, a priority, a date
 * ordering code, a backup flag, a type, a category and the original_volumn text. All nine columns
 * are declared not null, though the properties are nullable and start as null in a new instance.
 * The nested constant classes give the codes used in the integer columns and the column names as
 * strings, following the same RowDefine mapping and GetTableName override as the other row
 * classes.
 */
using System;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  public class ExtensionGroup : TableRowData
  {
    public const string TableName = "t_extension_group";
    // id
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; }
    // 拡張子グループID
    [RowDefine(Name = "raw_id", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? RawId { get; set; }
    // グループ名
    [RowDefine(Name = "name", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Name { get; set; }
    // 優先度
    [RowDefine(Name = "priority", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Priority { get; set; }
    // 日付優先度
    [RowDefine(Name = "date_priority", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DatePriority { get; set; }
    // バックアップ有無
    [RowDefine(Name = "backup_flag", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupFlag { get; set; }
    // 項目種類
    [RowDefine(Name = "type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Type { get; set; }
    // 項目カテゴリ
    [RowDefine(Name = "category", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Category { get; set; }
    // ドライブ情報（レコードに格納対象物なくても更新するようにする）
    [RowDefine(Name = "original_volumn", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalVolumn { get; set; }
    #region コンストラクタ
    public ExtensionGroup() : base() { }
    public ExtensionGroup(SqliteDataReader reader) : base(reader) { }
    #endregion
    public override string GetTableName() { return TableName; }
    #region Enum項目
    /// <summary>
    /// Same values as Extension.BackupFlagEnum, but declared separately, so a change to one does
    /// not reach the other.
    /// </summary>
    public static class BackupFlagEnum
    {
      // バックアップ対象外
      public const long NotBackup = 0;
      // バックアップ対象
      public const long Backup = 1;
    }
    /// <summary>
    /// Category codes run from 0 to 5 with no gaps, unlike the directory type codes in Directory.
    /// </summary>
    public static class CategoryEnum
    {
      // その他
      public const long Other = 0;
      // 動画
      public const long Video = 1;
      // 音楽
      public const long Music = 2;
      // 文書
      public const long Document = 3;
      // オフィス文書（Document以外）
      public const long Business = 4;
      // 画像
      public const long Picture = 5;
    }
    /// <summary>
    /// Only 0 and 1 are defined for date_priority, with Desc as 0 and Asc as 1, so compare against
    /// these names rather than assuming which ordering is zero.
    /// </summary>
    public static class DatePriorityEnum
    {
      // 時系列降順
      public const long Asc = 1;
      // 時系列昇順
      public const long Desc = 0;
    }
    /// <summary>
    /// These names must track the RowDefine attributes above; original_volumn keeps its spelling as
    /// the real column name.
    /// </summary>
    public static class Field
    {
      public const string Id = "id";
      public const string RawId = "raw_id";
      public const string Name = "name";
      public const string Priority = "priority";
      public const string DatePriority = "date_priority";
      public const string BackupFlag = "backup_flag";
      public const string Type = "type";
      public const string Category = "category";
      public const string OriginalVolumn = "original_volumn";
    }
    /// <summary>
    /// Codes for the type column: 0 for built-in entries and 1 for user-added ones.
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
