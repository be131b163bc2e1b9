/*
 * Classifies a folder as one of several well-known user folders, with Unknown for anything else.
 */
namespace CyraTra.AppUI.Services.ShellIcon
{
    /// <summary>
    /// 既知フォルダ種別
    /// </summary>
    internal enum KnownFolderKind
    {
        Unknown,
        Desktop,
        Documents,
        Downloads,
        Pictures,
        Music,
        Videos,
        Favorites,
        OneDrive,
    }
}
