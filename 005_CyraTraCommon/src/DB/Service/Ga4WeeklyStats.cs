/*
 * Maps one row of t_ga4_weekly_stats, which holds notification counters for shown and clicked
 * notices and error counters for device not found, write failed and restore failed. It also holds
 * the last times a notification and an error notice were sent. Those two last-sent columns are the
 * only ones declared nullable; every counter column is not null. As in the other row classes,
 * RowDefine attributes describe each column and GetTableName supplies the table name.
 */
using System;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  public class Ga4WeeklyStats : TableRowData
  {
    public const string TableName = "t_ga4_weekly_stats";
    // id
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; }
    // 通知が最後に発送された日付
    [RowDefine(Name = "notification_last_sent_at", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? NotificationLastSentAt { get; set; }
    // 通知が表示された数
    [RowDefine(Name = "notification_trigger_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? NotificationTriggerCount { get; set; }
    // 通知がクリックされた数
    [RowDefine(Name = "notification_clicked_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? NotificationClickedCount { get; set; }
    // エラー通知が最後に発送された日付
    [RowDefine(Name = "error_last_sent_at", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? ErrorLastSentAt { get; set; }
    // デバイス未発見数
    [RowDefine(Name = "error_device_not_found_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? ErrorDeviceNotFoundCount { get; set; }
    // データ書込み失敗数
    [RowDefine(Name = "error_write_failed_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? ErrorWriteFailedCount { get; set; }
    // データ復元失敗数
    [RowDefine(Name = "error_restore_failed_count", IsNotNull = true, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? ErrorRestoreFailedCount { get; set; }
    #region コンストラクタ
    /// <summary>
    /// A new instance leaves all properties null; the five counters are not-null columns, so they
    /// need a value such as 0 to meet their column definitions.
    /// </summary>
    public Ga4WeeklyStats() : base() { }
    public Ga4WeeklyStats(SqliteDataReader reader) : base(reader) { }
    #endregion
    /// <summary>
    /// The constant returned here is the only link between this class and its table name.
    /// </summary>
    public override string GetTableName() { return TableName; }
    #region Enum項目
    /// <summary>
    /// Column names as strings; each must match the Name in its RowDefine attribute, including the
    /// two nullable last-sent columns.
    /// </summary>
    public static class Field
    {
      public const string Id = "id";
      public const string NotificationLastSentAt = "notification_last_sent_at";
      public const string NotificationTriggerCount = "notification_trigger_count";
      public const string NotificationClickedCount = "notification_clicked_count";
      public const string ErrorLastSentAt = "error_last_sent_at";
      public const string ErrorDeviceNotFoundCount = "error_device_not_found_count";
      public const string ErrorWriteFailedCount = "error_write_failed_count";
      public const string ErrorRestoreFailedCount = "error_restore_failed_count";
    }
    #endregion
  }
}
