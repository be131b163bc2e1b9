/*
 * Maps one row of t_history, a message entry with a type code, message text, registration time and
 * first view time. first_view_date is the only column declared nullable; the other four are not
 * null.
 */
using System;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  public class History : TableRowData
  {
    public const string TableName = "t_history";
    // id
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; }
    // 種別
    [RowDefine(Name = "type", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Type { get; set; }
    // メッセージ
    [RowDefine(Name = "message", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? Message { get; set; }
    // 登録日時
    [RowDefine(Name = "regist_date", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? RegistDate { get; set; }
    // 初回表示日時
    [RowDefine(Name = "first_view_date", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? FirstViewDate { get; set; }
    #region コンストラクタ
    /// <summary>
    /// A new instance starts with every property null, first_view_date included, so its caller sets
    /// the four not-null columns.
    /// </summary>
    public History() : base() { }
    public History(SqliteDataReader reader) : base(reader) { }
    #endregion
    public override string GetTableName() { return TableName; }
    #region Enum項目
    /// <summary>
    /// These names must match the RowDefine attributes above.
    /// </summary>
    public static class Field
    {
      public const string Id = "id";
      public const string Type = "type";
      public const string Message = "message";
      public const string RegistDate = "regist_date";
      public const string FirstViewDate = "first_view_date";
    }
    /// <summary>
    /// Codes for the type column are 0, 1 and 2, in the order info, error, warning, so severity
    /// does not grow with the value.
    /// </summary>
    public static class TypeEnum
    {
      // 情報
      public const long Info = 0;
      // エラー
      public const long Error = 1;
      // 警告
      public const long Warning = 2;
    }
    #endregion
  }
}
