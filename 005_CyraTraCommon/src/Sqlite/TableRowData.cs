/*
 * Generates SQL for a table from the RowDefine attributes on a subclass's properties. It produces
 * create table and create index statements, a drop statement, and insert or update commands whose
 * values are bound as @p0, @p1 and so on. Each generator walks the properties in the order
 * reflection returns them and skips those without RowDefine, so column lists and parameter numbers
 * line up across methods. Subclasses give the table name and may override GetIndexes.
 * NormalizeParameterValue turns null, enums and bools into values SQLite can bind.
 */
using Microsoft.Data.Sqlite;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace CyraTra.Common.Sqlite
{
    public abstract class TableRowData : RowData
    {
        const int INIT_CAPACITY_LARGE = 224;
        const int INIT_CAPACITY_MIDDLE = 128;
        const int INIT_CAPACITY_SMALL = 64;

        public abstract string GetTableName();

        public TableRowData() : base() { }
        public TableRowData(SqliteDataReader reader) : base(reader) { }

        /// <summary>
        /// Each array is one index, listing its columns in order; by default there are no indexes.
        /// </summary>
        public virtual List<string[]> GetIndexes()
        {
            return new List<string[]>();
        }

        public List<string> GetCreateIndexSql()
        {
            List<string> sqls = new List<string>();
            List<string[]> indexes = GetIndexes();
            // Index names come from the position in the list, starting at 1, so reordering
            // GetIndexes changes which name belongs to which columns. Because of "if not exists",
            // an index that already has that name is kept as it is.
            for (int i = 0; i < indexes.Count; i++)
            {
                string[] columns = indexes[i];
                StringBuilder strBuilder = new StringBuilder(INIT_CAPACITY_LARGE);
                foreach (string column in columns)
                {
                    if (strBuilder.Length > 0)
                    {
                        strBuilder.Append(", ");
                    }
                    strBuilder.Append(column);
                }
                // Example: table t_x with GetIndexes returning [["a", "b"]] gives "create index if
                // not exists idx_t_x_1 on t_x (a, b)".
                string sql = $"create index if not exists idx_{GetTableName()}_{i + 1} on {GetTableName()} ({strBuilder.ToString()})";
                sqls.Add(sql);
            }
            return sqls;
        }

        public string GetCreateTableSql()
        {
            StringBuilder defineBuilder = new StringBuilder(INIT_CAPACITY_LARGE);
            StringBuilder primaryKeyBuilder = new StringBuilder(INIT_CAPACITY_SMALL);
            // Each attributed property becomes "name type", plus " not null" when IsNotNull is
            // set. Primary key columns are gathered separately into one table constraint.
            foreach (PropertyInfo prop in GetType().GetProperties())
            {
                RowDefine? rowDefine = prop.GetCustomAttribute<RowDefine>();
                if (rowDefine != null)
                {
                    if (defineBuilder.Length > 0)
                    {
                        defineBuilder.Append(", ");
                    }
                    defineBuilder.Append($"{rowDefine.Name}");
                    switch (rowDefine.Type)
                    {
                        case RowDefine.DataType.Integer:
                            defineBuilder.Append(" integer");
                            break;
                        case RowDefine.DataType.Real:
                            defineBuilder.Append(" real");
                            break;
                        case RowDefine.DataType.Text:
                            defineBuilder.Append(" text");
                            break;
                    }
                    if (rowDefine.IsNotNull)
                    {
                        defineBuilder.Append(" not null");
                    }
                    if (rowDefine.IsPrimaryKey)
                    {
                        if (primaryKeyBuilder.Length > 0)
                        {
                            primaryKeyBuilder.Append(", ");
                        }
                        primaryKeyBuilder.Append($"{rowDefine.Name}");
                    }
                }
            }

            // For DatabaseInfo this gives the columns id integer not null and version integer not
            // null, followed by primary key(id). SQLite treats a single integer column named in
            // that constraint as the row id alias.
            return $"create table if not exists {GetTableName()} ({defineBuilder.ToString()}, primary key({primaryKeyBuilder.ToString()}))";
        }

        public string GetDropTableSql()
        {
            return $"drop table if exists {GetTableName()}";
        }

        public void ConfigureInsertCommand(SqliteCommand cmd, bool upsert = false)
        {
            StringBuilder columnBuilder = new StringBuilder(INIT_CAPACITY_MIDDLE);
            StringBuilder valueKeyBuilder = new StringBuilder(INIT_CAPACITY_SMALL);
            // Clearing first lets one command object be reused for several rows without leftover
            // parameters.
            cmd.Parameters.Clear();

            int paramIdx = 0;
            foreach (PropertyInfo prop in GetType().GetProperties())
            {
                RowDefine? rowDefine = prop.GetCustomAttribute<RowDefine>();
                if (rowDefine != null)
                {
                    //	valueに入れる構文（@p0など）
                    //	null許容の時（今の所PK含めて全てnull許容）
                    object? value = prop.GetValue(this);
                    // An integer primary key that is null is left out of both the column and value
                    // lists and takes no parameter number, so SQLite assigns the id. The next
                    // column included then gets @p0.
                    if (!(rowDefine.IsPrimaryKey && rowDefine.Type == RowDefine.DataType.Integer && value == null))
                    {
                        if (columnBuilder.Length > 0)
                        {
                            columnBuilder.Append(", ");
                        }
                        columnBuilder.Append(rowDefine.Name);

                        if (valueKeyBuilder.Length > 0)
                        {
                            valueKeyBuilder.Append(", ");
                        }
                        string parameterName = $"@p{paramIdx++}";
                        valueKeyBuilder.Append(parameterName);
                        cmd.Parameters.AddWithValue(parameterName, NormalizeParameterValue(value));
                    }
                }
            }
            // Upsert selects "insert or replace", under which SQLite deletes a row that conflicts
            // on a unique or primary key and writes the new one.
            cmd.CommandText = $@"{(upsert ? "insert or replace" : "insert")} into {GetTableName()}({columnBuilder}) values({valueKeyBuilder})";
        }

        //	テンプレートで処理する場合と、なんちゃらで処理をする場合
        public void ConfigureInsertCommand(SqliteCommand cmd, string commandText)
        {
            // Binds the same parameters as the other overload, including the skip of a null
            // integer primary key, but uses the caller's SQL as given. That SQL must refer to @p0,
            // @p1 and so on in the same property order.
            cmd.Parameters.Clear();

            int paramIdx = 0;
            foreach (PropertyInfo prop in GetType().GetProperties())
            {
                RowDefine? rowDefine = prop.GetCustomAttribute<RowDefine>();
                if (rowDefine != null)
                {
                    //	valueに入れる構文（@p0など）
                    //	null許容の時（今の所PK含めて全てnull許容）
                    object? value = prop.GetValue(this);
                    if (rowDefine.IsPrimaryKey && rowDefine.Type == RowDefine.DataType.Integer && value == null)
                    {
                        continue;
                    }
                    string parameterName = $"@p{paramIdx++}";
                    cmd.Parameters.AddWithValue(parameterName, NormalizeParameterValue(value));
                }
            }
            cmd.CommandText = commandText;
        }

        public void ConfigureUpdateCommand(SqliteCommand cmd, string? whereClause = null, params SqliteParameter[] whereParameters)
        {
            StringBuilder keyBuilder = new StringBuilder(INIT_CAPACITY_LARGE);
            cmd.Parameters.Clear();

            int paramIdx = 0;
            foreach (PropertyInfo prop in GetType().GetProperties())
            {
                RowDefine? rowDefine = prop.GetCustomAttribute<RowDefine>();
                if (rowDefine != null)
                {
                    // Every non-key column is set, nulls included, so an update overwrites all of
                    // them; primary key columns are never changed.
                    if (!rowDefine.IsPrimaryKey)
                    {
                        if (keyBuilder.Length > 0)
                        {
                            keyBuilder.Append(", ");
                        }
                        string parameterName = $"@p{paramIdx++}";
                        keyBuilder.Append($"{rowDefine.Name} = {parameterName}");

                        object? value = prop.GetValue(this);
                        cmd.Parameters.AddWithValue(parameterName, NormalizeParameterValue(value));
                    }
                }
            }
            cmd.CommandText = $@"update {GetTableName()} set {keyBuilder}";
            // Without a where clause, every row in the table is updated.
            if (!string.IsNullOrWhiteSpace(whereClause))
            {
                cmd.CommandText += " where " + whereClause;
            }
            // Where parameters are added as given, so their names must differ from the @pN names
            // generated above.
            if (whereParameters != null && whereParameters.Length > 0)
            {
                cmd.Parameters.AddRange(whereParameters);
            }
        }

        /// <summary>
        /// Read this after an insert on the same connection to get the id SQLite assigned to a
        /// skipped integer primary key.
        /// </summary>
        public string GetLastInsertIdSql()
        {
            return @"select last_insert_rowid()";
        }

        /// <summary>
        /// Enums become Int64 and bools become 1 or 0, to fit Integer columns; null becomes
        /// DBNull.Value so the parameter binds as SQL NULL.
        /// </summary>
        private static object NormalizeParameterValue(object? value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            if (value.GetType().IsEnum)
            {
                return Convert.ToInt64(value);
            }

            if (value is bool boolValue)
            {
                return boolValue ? 1 : 0;
            }

            return value;
        }
    }
}
