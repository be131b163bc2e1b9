using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  /// <summary>
  /// The service's settings: one row with id 1.
  /// </summary>
  public class Config : TableRowData
  {
    public const string TableName = "t_config";
    // id
    [RowDefine(Name = "id", IsNotNull = true, IsPrimaryKey = true, Type = RowDefine.DataType.Integer)]
    public long? Id { get; set; }
    // バックアップ先ドライブ
    [RowDefine(Name = "target_volumn", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? TargetVolumn { get; set; }
    // GA4送信同意 (1: 同意)
    [RowDefine(Name = "ga4_flag", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Integer)]
    public long? Ga4Flag { get; set; }
    // HTTPプロキシ
    [RowDefine(Name = "http_proxy", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? HttpProxy { get; set; }
    // GA4のクライアントID
    [RowDefine(Name = "user_guid", IsNotNull = false, IsPrimaryKey = false, Type = RowDefine.DataType.Text)]
    public string? UserGuid { get; set; }
    public Config() : base() { }
    public Config(SqliteDataReader reader) : base(reader) { }
    public override string GetTableName() { return TableName; }
  }
}
