using System;

namespace CyraTra.AppUI.Common.Shell
{
    /// <summary>
    /// Shellアイコン取得オプション
    /// </summary>
    [Flags]
    public enum ShellIconLoadOptions
    {
        /// <summary>
        /// 何も指定しない
        /// </summary>
        None = 0,

        /// <summary>
        /// 実パスからシェルアイコンを取得する
        /// </summary>
        UseRealPath = 0x0001,

        /// <summary>
        /// サムネイル取得を優先する
        /// </summary>
        UseThumbnail = 0x0002,
    }

}
