/*
 * Gives each manager a common way to run SQL on a SQLite Database. Commands run either on the
 * connection of a transaction handed to the constructor or on a fresh connection opened for that
 * call. ExecuteSql opens, runs and disposes in one step. CreateCommand returns a ready command and
 * reports through isNewConnection whether the caller must dispose the connection. ExecuteSql, and
 * the read methods of subclasses, pass their commands to LogCommand, which writes the SQL with
 * parameter values inlined to Trace before it runs.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Diagnostics;
using CyraTra.Common.Sqlite;

namespace CyraTra.Restore.Managers
{
    /// <summary>
    /// 全Managerの基底クラス
    /// データベース接続とトランザクションの共通管理を行う
    /// </summary>
    public abstract class BaseManager
    {
        protected readonly Database _db;
        /// <summary>
        /// When set, every command built by ExecuteSql and CreateCommand joins this transaction and
        /// runs on its connection, which this class never opens or disposes.
        /// </summary>
        protected readonly SqliteTransaction? _transaction;

        protected BaseManager(Database db, SqliteTransaction? transaction = null)
        {
            _db = db;
            _transaction = transaction;
        }

        /// <summary>
        /// 指定されたSQLを実行する（INSERT/UPDATE/DELETE用）
        /// </summary>
        /// <param name="sql">SQL文</param>
        /// <param name="parameters">パラメータ配列</param>
        /// <returns>影響を受けた行数</returns>
        protected int ExecuteSql(string sql, params SqliteParameter[] parameters)
        {
            SqliteConnection connection;
            // Recorded before the try so the finally knows whether this call owns the connection;
            // a connection borrowed from the transaction must stay open for the caller's later
            // commands.
            bool isNewConnection = _transaction == null;

            if (_transaction != null)
            {
                connection = _transaction.Connection!;
            }
            else
            {
                connection = _db.CreateConnection();
                connection.Open();
            }

            try
            {
                using var command = connection.CreateCommand();
                if (_transaction != null)
                {
                    // Microsoft.Data.Sqlite requires a command on a connection with a pending
                    // transaction to name that transaction, or execution fails.
                    command.Transaction = _transaction;
                }
                command.CommandText = sql;
                // A call with no parameters passes an empty array, so the length check skips
                // AddRange.
                if (parameters != null && parameters.Length > 0)
                {
                    command.Parameters.AddRange(parameters);
                }

                LogCommand(command);
                return command.ExecuteNonQuery();
            }
            finally
            {
                if (isNewConnection)
                {
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// SQLiteコマンドを作成する（トランザクション対応）
        /// </summary>
        /// <param name="sql">SQL文</param>
        /// <param name="isNewConnection">新しい接続が作成されたかどうかを示すフラグ</param>
        /// <returns>SQLiteコマンド</returns>
        protected SqliteCommand CreateCommand(string sql, out bool isNewConnection)
        {
            // When this comes back true, the connection was opened here and the caller must
            // dispose both the command and command.Connection; when false, the connection belongs
            // to the transaction and must be left open.
            isNewConnection = false;
            SqliteConnection connection;

            if (_transaction != null)
            {
                connection = _transaction.Connection!;
            }
            else
            {
                connection = _db.CreateConnection();
                connection.Open();
                isNewConnection = true;
            }

            var command = connection.CreateCommand();
            command.CommandText = sql;
            
            if (_transaction != null)
            {
                command.Transaction = _transaction;
            }
            
            return command;
        }

        public static void LogCommand(SqliteCommand cmd)
        {
            string commandText = cmd.CommandText;

            // パラメータを1つずつチェックして置換
            foreach (SqliteParameter p in cmd.Parameters)
            {
                // 値が null なら NULL（大文字）に置換
                string valueStr = p.Value?.ToString() ?? "NULL";

                // 文字列や日時、Guid型の場合はシングルクォートで囲む
                if (p.Value is string || p.Value is DateTime || p.Value is Guid)
                {
                    valueStr = $"'{valueStr}'";
                }

                // パラメータ名が存在すれば置換
                if (!string.IsNullOrEmpty(p.ParameterName))
                {
                    commandText = commandText.Replace(p.ParameterName, valueStr);
                }
            }
            // 実行SQLを出力
            Trace.WriteLine("[SQL] : " + commandText);
        }

    }
}
