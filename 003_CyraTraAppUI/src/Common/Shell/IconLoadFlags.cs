namespace CyraTra.AppUI.Common.Shell
{
    /// <summary>
    /// アイコン取得フラグ
    /// </summary>
    internal enum IconLoadFlags
    {
        /// <summary>
        /// Each value is a distinct bit, so the values can be combined with OR.
        /// </summary>
        None = 0,

        /// <summary>
        /// フォルダです
        /// </summary>
        IsFolder = 0x1,

        /// <summary>
        /// 小さいアイコンが欲しい
        /// </summary>
        SmallIcon = 0x2,

        /// <summary>
        /// 拡張子などの保存条件を使ってアイコンを取得する
        /// </summary>
        UseFileAttributes = 0x4,

    }
}
