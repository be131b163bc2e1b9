/*
 * Maps one row of the t_directory table to an object. Each property carries a RowDefine attribute
 * giving its column name, storage type and not-null and primary-key flags, and GetTableName hands
 * the table name to the shared base class. A row is built either empty or from an SqliteDataReader
 * passed to the base constructor. The nested constant classes hold the integer codes for
 * directory_type and backup_type, and the column names as strings.
 */
using System;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  public class Directory : TableRowData
  {
    public const string TableName = "t_directory";
    // id
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; }
    // 保存ディレクトリタイプ
    [RowDefine(Name = "directory_type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? DirectoryType { get; set; }
    // 置き換え済みディレクトリパス
    [RowDefine(Name = "real_path", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? RealPath { get; set; }
    // 元ディレクトリパス
    [RowDefine(Name = "original_path", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalPath { get; set; }
    // 保存方法
    [RowDefine(Name = "backup_type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? BackupType { get; set; }
    // ドライブ情報
    [RowDefine(Name = "original_volumn", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? OriginalVolumn { get; set; }
    #region コンストラクタ
    /// <summary>
    /// The empty constructor leaves every property null, including the four columns declared not
    /// null, so a new row needs those set by its caller.
    /// </summary>
    public Directory() : base() { }
    public Directory(SqliteDataReader reader) : base(reader) { }
    #endregion
    public override string GetTableName() { return TableName; }
    #region Enum項目
    /// <summary>
    /// Only the codes 0, 1 and 2 are defined for backup_type.
    /// </summary>
    public static class BackupTypeEnum
    {
      // 保存しない
      public const long Not = 0;
      // 必ず保存
      public const long Must = 1;
      // 抽出保存
      public const long Optional = 2;
    }
    /// <summary>
    /// The directory_type codes are not contiguous (0, then 10 to 14, then 20), so a range test or
    /// a loop stepping by one meets undefined values.
    /// </summary>
    public static class DirectoryTypeEnum
    {
      // 保存ディレクトリタイプ：その他
      public const long Other = 0;
      // デスクトップ
      public const long Desktop = 10;
      // ドキュメント
      public const long Document = 11;
      // ピクチャー
      public const long Picture = 12;
      // ビデオ
      public const long Video = 13;
      // ミュージック
      public const long Music = 14;
      // ダウンロード
      public const long Download = 20;
    }
    /// <summary>
    /// Each constant must stay equal to the Name in the matching RowDefine attribute above, or the
    /// two will name different columns.
    /// </summary>
    public static class Field
    {
      public const string Id = "id";
      public const string DirectoryType = "directory_type";
      public const string RealPath = "real_path";
      public const string OriginalPath = "original_path";
      public const string BackupType = "backup_type";
      public const string OriginalVolumn = "original_volumn";
    }
    #endregion
  }
}
