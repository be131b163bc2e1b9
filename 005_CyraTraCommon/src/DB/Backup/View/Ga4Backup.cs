/*
 * Holds one row of totals over the backup targets, read with the query from GetSql. It derives
 * from RowData rather than TableRowData, so it has no create, insert or update SQL. Each column
 * alias in the query matches a Field name, which lets the reader constructor fill the properties.
 */
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Backup.View
{
    public class Ga4Backup : RowData
    {
        public const string TableName = "t_ga4_backup";
        public static class Field
        {
            public const string MustFileSize = "must_file_size";
            public const string OptionalFileSize = "optional_file_size";
            public const string MustFileCount = "must_file_count";
            public const string OptionalFileCount = "optional_file_count";
            public const string CompleteFileCount = "complete_file_count";
        }

        [RowDefine(Name = Field.MustFileSize, Type = RowDefine.DataType.Integer)]
        public long? MustFileSize { get; set; } = null;

        [RowDefine(Name = Field.OptionalFileSize, Type = RowDefine.DataType.Integer)]
        public long? OptionalFileSize { get; set; } = null;

        [RowDefine(Name = Field.MustFileCount, Type = RowDefine.DataType.Integer)]
        public long? MustFileCount { get; set; } = null;

        [RowDefine(Name = Field.OptionalFileCount, Type = RowDefine.DataType.Integer)]
        public long? OptionalFileCount { get; set; } = null;

        [RowDefine(Name = Field.CompleteFileCount, Type = RowDefine.DataType.Integer)]
        public long? CompleteFileCount { get; set; } = null;

        public Ga4Backup() : base() { }
        public Ga4Backup(Microsoft.Data.Sqlite.SqliteDataReader reader) : base(reader) { }

        public static string GetSql()
        {
            // An aggregate without group by returns exactly one row even when no targets exist;
            // the counts are then 0 and ifnull turns the null sums into 0. Example: joined rows
            // (type 1, size 10, status 1), (type 1, size 20, status 0) and (type 2, size 5, status
            // 1) give complete 2, must 2, optional 1, must size 30 and optional size 5.
            return "select count(case when b.status = 1 then 1 end) complete_file_count"
            + ", count(case when d.backup_type = 1 then 1 end) must_file_count"
            + ", count(case when d.backup_type = 2 then 1 end) optional_file_count"
            + ", ifnull(sum(case when d.backup_type = 1 then b.size end), 0) must_file_size"
            + ", ifnull(sum(case when d.backup_type = 2 then b.size end), 0) optional_file_size"
            + " from t_backup_target b, t_directory d"
            + " where b.directory_id = d.id";
        }
    }
}
