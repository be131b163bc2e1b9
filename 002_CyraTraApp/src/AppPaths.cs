/*
 * Fixed paths under the user's local application data folder; the database directory is the app
 * data directory itself.
 */
using System.IO;

namespace CyraTra.App;

/// <summary>
/// アプリのデータの場所: ユーザーのローカルアプリデータの下。アプリのDB (AppDatabase) もここ。
/// </summary>
public static class AppPaths
{
    public static readonly string AppDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyraTra");

    public static readonly string AppDbDirectory = AppDataDirectory;
}
