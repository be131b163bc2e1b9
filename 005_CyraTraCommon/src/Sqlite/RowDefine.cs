namespace CyraTra.Common.Sqlite
{
    /// <summary>
    /// データベースの列定義を表すカスタム属性クラス
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)] // プロパティに適用可能、複数属性付与は不可
    public class RowDefine : Attribute
    {
        /// <summary>
        /// データベースの列名を取得または設定します
        /// </summary>
        public required string Name { get; set; }

        /// <summary>
        /// データ型を取得または設定します
        /// </summary>
        public required DataType Type { get; set; }

        /// <summary>
        /// NOT NULL制約を持つかどうかを取得または設定します（初期値: true）
        /// </summary>
        public bool IsNotNull { get; set; } = true;

        /// <summary>
        /// プライマリーキーかどうかを取得または設定します（初期値: false）
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// SQLiteのサポートする列のデータ型を表します
        /// </summary>
        public enum DataType
        {
            /// <summary>
            /// 整数型（C#のLong型に対応）
            /// </summary>
            Integer,
            /// <summary>
            /// 実数型（C#のDouble型に対応）
            /// </summary>
            Real,
            /// <summary>
            /// 文字列型
            /// </summary>
            Text
        }
    }
}
