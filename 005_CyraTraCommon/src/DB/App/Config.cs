/*
 * Maps the t_config key/value table through RowDefine attributes, with key as the primary key.
 * Both columns are created not null because RowDefine defaults IsNotNull to true, so an insert
 * needs both Key and Value set.
 */
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.App
{
    /// <summary>
    /// 設定
    /// </summary>
    public class Config : TableRowData
    {
        public const string TableName = "t_config";
        public static class Field
        {
            public const string Key = "key";
            public const string Value = "value";
        }

        /// <summary>
        /// A text primary key is always written on insert, since the null integer key skip in
        /// ConfigureInsertCommand does not apply. An upsert replaces any existing row with the same
        /// key.
        /// </summary>
        [RowDefine(Name = Field.Key, Type = RowDefine.DataType.Text, IsPrimaryKey = true)]
        public string? Key { get; set; } = null;

        [RowDefine(Name = Field.Value, Type = RowDefine.DataType.Text)]
        public string? Value { get; set; } = null;

        public Config() : base() { }
        public Config(SqliteDataReader reader) : base(reader) { }

        public override string GetTableName()
        {
            return TableName;
        }
    }
}
