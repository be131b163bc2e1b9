/*
 * Maps the t_app_info table. Each property carries a RowDefine attribute, from which TableRowData
 * builds the create statement and the insert and update parameters. The reader constructor fills
 * the properties from a query row by column name. Field holds the column names shared by the
 * attributes and any hand-written SQL.
 */
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.App
{
    public class AppInfo : TableRowData
    {
        public const string TableName = "t_app_info";
        public static class Field
        {
            public const string Id = "id";
            public const string UserSid = "user_sid";
            public const string AcceptedEulaVersion = "accepted_eula_version";
            public const string AcceptedPrivacyVersion = "accepted_privacy_version";
            public const string UserGuid = "user_guid";
            public const string Ga4Flag = "ga4_flag";
        }

        public static class Ga4FlagEnum
        {
            /// <summary>
            /// These values are stored as plain integers in ga4_flag.
            /// </summary>
            public const long Disabled = 0; // default
            public const long Enabled = 1;
        }

        /// <summary>
        /// This is the integer primary key: when Id is null, ConfigureInsertCommand leaves the
        /// column out so SQLite assigns the row id.
        /// </summary>
        [RowDefine(Name = Field.Id, Type = RowDefine.DataType.Integer, IsNotNull = true, IsPrimaryKey = true)]
        public long? Id { get; set; } = null;

        /// <summary>
        /// IsNotNull is not set here, so RowDefine's default of true makes user_sid a not null
        /// column.
        /// </summary>
        [RowDefine(Name = Field.UserSid, Type = RowDefine.DataType.Text)]
        public string? UserSid { get; set; } = null;

        [RowDefine(Name = Field.AcceptedEulaVersion, Type = RowDefine.DataType.Text, IsNotNull = false)]
        public string? AcceptedEulaVersion { get; set; } = null;

        [RowDefine(Name = Field.AcceptedPrivacyVersion, Type = RowDefine.DataType.Text, IsNotNull = false)]
        public string? AcceptedPrivacyVersion { get; set; } = null;

        [RowDefine(Name = Field.UserGuid, Type = RowDefine.DataType.Text, IsNotNull = false)]
        public string? UserGuid { get; set; } = null;

        /// <summary>
        /// The column is not null and has no SQL default, so Ga4Flag must be set before an insert.
        /// A null property is sent as DBNull, and the insert fails.
        /// </summary>
        [RowDefine(Name = Field.Ga4Flag, Type = RowDefine.DataType.Integer, IsNotNull = true, IsPrimaryKey = false)]
        public long? Ga4Flag { get; set; } = null;

        public AppInfo() : base() { }
        public AppInfo(SqliteDataReader reader) : base(reader) { }

        public override string GetTableName()
        {
            return TableName;
        }
    }
}
