/*
 * Fills a row object from a SqliteDataReader by reflection, and declares DatabaseInfo, the one-row
 * record of the schema version that Database reads and writes. The reader constructor handles each
 * public property with RowDefine: it reads the column named in the attribute, assigns the value,
 * and maps DBNull to null.
 */
using Microsoft.Data.Sqlite;
using System.Reflection;

namespace CyraTra.Common.Sqlite
{
    public abstract class RowData
    {
        public RowData() { }

        public RowData(SqliteDataReader reader)
        {
            foreach (PropertyInfo prop in GetType().GetProperties())
            {
                RowDefine? rowDefine = prop.GetCustomAttribute<RowDefine>();
                if (rowDefine != null)
                {
                    // Indexing by name needs the column in the current result, so the query must
                    // include every attributed column.
                    object? value = reader[rowDefine.Name];
#pragma warning disable CS8625  // Nullリテラルから null を含まない許容参照型には変換できません
                    if (value != DBNull.Value)
                    {
                        // The reader's value type must fit the property. SQLite integers come back
                        // as long, so Integer columns need long? properties.
                        prop.SetValue(this, value);
                    }
                    else
                    {
                        prop.SetValue(this, null);
                    }
#pragma warning restore CS8625  // Nullリテラルから null を含まない許容参照型には変換できません
                }
            }
        }
    }

    /// <summary>
    /// Database inserts a single row with id 1 and later updates it without a where clause.
    /// </summary>
    public class DatabaseInfo : TableRowData
    {
        public const string TableName = @"t_database_info";
        public const string FieldId = @"id";
        public const string FieldVersion = @"version";

        //  このプロパティ名が固定値 => id
        [RowDefine(Name = FieldId, Type = RowDefine.DataType.Integer, IsNotNull = true, IsPrimaryKey = true)]
        public long? Id { get; set; } = null;

        [RowDefine(Name = FieldVersion, Type = RowDefine.DataType.Integer, IsNotNull = true, IsPrimaryKey = false)]
        public long? Version { get; set; } = null;

        public DatabaseInfo() : base() { }
        public DatabaseInfo(SqliteDataReader reader) : base(reader) { }

        public override string GetTableName()
        {
            return TableName;
        }
    }
}
