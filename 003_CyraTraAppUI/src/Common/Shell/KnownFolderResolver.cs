/*
 * Maps each KnownFolderKind to a path from the environment's special folders. Downloads is built
 * under the user profile, OneDrive comes from the environment variable, and any other kind has no
 * path. TryGetRealPath also requires the folder to exist. TryResolve compares a path with every
 * kind, ignoring case and trailing separators, and reports the first match.
 */
using CyraTra.AppUI.Services.ShellIcon;

namespace CyraTra.AppUI.Common.Shell;

/// <summary>
/// 既知フォルダー (デスクトップ、ドキュメントなど) とその実際のパスの対応。
/// </summary>
internal static class KnownFolderResolver
{
    private static string? RealPath(KnownFolderKind kind) => kind switch
    {
        KnownFolderKind.Desktop => Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
        KnownFolderKind.Documents => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
        KnownFolderKind.Downloads => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"),
        KnownFolderKind.Pictures => Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
        KnownFolderKind.Music => Environment.GetFolderPath(Environment.SpecialFolder.MyMusic),
        KnownFolderKind.Videos => Environment.GetFolderPath(Environment.SpecialFolder.MyVideos),
        KnownFolderKind.Favorites => Environment.GetFolderPath(Environment.SpecialFolder.Favorites),
        KnownFolderKind.OneDrive => Environment.GetEnvironmentVariable("OneDrive"),
        _ => null,
    };

    /// <summary>このマシンに実在する時だけ true</summary>
    public static bool TryGetRealPath(KnownFolderKind kind, out string realPath)
    {
        // A null path becomes empty, so the out value is never null. The result is false when the
        // path is empty or missing on disk.
        realPath = RealPath(kind) ?? string.Empty;
        return realPath.Length > 0 && Directory.Exists(realPath);
    }

    /// <summary>path がどれかの既知フォルダーそのものなら true</summary>
    public static bool TryResolve(string path, out KnownFolderKind kind)
    {
        string trimmed = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        // Kinds are tried in enum order, and the first kind whose path matches wins. Existence on
        // disk is not checked here.
        foreach (var candidate in Enum.GetValues<KnownFolderKind>())
        {
            var real = RealPath(candidate);
            if (!string.IsNullOrEmpty(real) && string.Equals(real.TrimEnd(Path.DirectorySeparatorChar), trimmed, StringComparison.OrdinalIgnoreCase))
            {
                kind = candidate;
                return true;
            }
        }
        // With no match, kind is Unknown and the result is false.
        kind = KnownFolderKind.Unknown;
        return false;
    }
}
