/*
 * Turns file and folder paths into WinUI images built from Windows shell icons or thumbnails,
 * using two static caches keyed by the same strings: BGRA pixel data filled on pool threads, and
 * bitmaps created only by work queued to the caller's DispatcherQueue. GetAsync returns a cached
 * image when one exists, otherwise a shared extension or folder placeholder, while a background
 * task tries a thumbnail or the file's own icon and reports it through onIconUpdated.
 * InitializeAsync, run by the first GetAsync, prefills default pixels under a semaphore that
 * ClearCacheAsync also takes. Concurrent requests for one placeholder key share a single pending
 * task.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using CyraTra.AppUI.Services.ShellIcon;
using static CyraTra.AppUI.Common.Shell.ShellNativeMethods;

namespace CyraTra.AppUI.Common.Shell;

/// <summary>
/// シェルアイコンを読み込みキャッシュする static クラス。
/// 
/// 設計原則:
///   1. static クラスによるシングルトン固定。DI コンテナに依存しない。
///   2. プロセス終了時に自動でキャッシュを解放する。
///   3. スレッドセーフなキャッシュアクセス。
///   4. 初期化可否チェック(_isInitialized)で二重初期化を防止。
///   5. .exe/.lnk は必要に応じて実ファイル固有のアイコンを表示する。
///   6. サムネイル対応の拡張子は IShellItemImageFactory によるサムネイルを表示する。
/// </summary>
public static class ShellIconLoader
{
    /// <summary>
    /// ピクセルデータキャッシュ。
    /// キー: "拡張子||サイズ" や "||FOLDER||||サイズ" などのキャッシュキー
    /// 値: IconData (BGRA ピクセル配列 + 寸法)
    /// 
    /// 拡張子は小文字化してキーにするため、".jpg" と ".JPG" は同じ拡張子として扱われる。
    /// </summary>
    static readonly ConcurrentDictionary<string, IconData> _pixelCache = [];

    /// <summary>
    /// 最終的な ImageSource キャッシュ。
    /// キー: ピクセルデータキャッシュと同じキャッシュキー
    /// 値: WriteableBitmap (UIスレッドで生成)
    /// </summary>
    static readonly ConcurrentDictionary<string, ImageSource> _uiImageCache = [];

    /// <summary>
    /// 進行中の非同期タスク。同じキーに対する重複タスクを防止。
    /// </summary>
    static readonly ConcurrentDictionary<string, Task<ImageSource?>> _pendingImageTasks = [];

    /// <summary>初期化済みかどうか。</summary>
    static bool _isInitialized;

    /// <summary>背景スレッドでの初期化排他。二重初期化を防ぐ最小保護。</summary>
    static readonly SemaphoreSlim _initLock = new(1, 1);


    /// <summary>
    /// Key bodies for the generic folder and file icons. Every key gets "||" plus "S" or "L"
    /// appended, so the small folder key reads "||FOLDER||||S". The leading "||" keeps these keys
    /// apart from extension keys, which start with ".", and from lowercased full paths.
    /// </summary>
    private const string FolderKey = "||FOLDER||";
    private const string FileKey = "||FILE||";

    /// <summary>小アイコンサイズ (px)。</summary>
    private const int SmallIconSize = 16;

    /// <summary>大アイコンサイズ (px)。</summary>
    private const int LargeIconSize = 32;

    static ShellIconLoader()
    {
        // Registered once in the static constructor, so the caches are cleared and the semaphore
        // disposed at process exit without any caller having to call Dispose.
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Dispose();
    }

    /// <summary>
    /// キャッシュを初期化する。
    /// 
    /// 既定のフォルダー/ファイルおよび既知フォルダーのピクセルデータを
    /// バックグラウンドで事前キャッシュする。二重初期化はセマフォで防止する。
    /// </summary>
    public static async Task InitializeAsync(bool useSmallIcon = true)
    {
        // Fast path without the lock. The flag is checked again once the semaphore is held,
        // because another caller may have finished initialization while this one waited.
        if (_isInitialized)
            return;

        // ConfigureAwait(false) lets the rest run on a pool thread; nothing in this method touches
        // UI objects.
        await _initLock.WaitAsync().ConfigureAwait(false);
        try
        {
            if (_isInitialized)
                return;

            // Shell icon extraction is blocking native work, so the whole prefill runs on the
            // thread pool and the caller only awaits its completion.
            await Task.Run(() =>
            {
                // デフォルトフォルダーのピクセルデータのみ事前キャッシュ。
                // UI オブジェクト (WriteableBitmap) は生成しない。
                // ImageSource は下記の GetAsync 経由で必要な時に初めて生成される。
                // フォルダードライブパス用のアイコン: Windows/System32 は実際のファイルパスなので、
                // フォルダー系アイコンとして正しく取得できる。ドライブパス(C:\等)だとSHGetFileInfoがドライブ列挙に失敗する。
                var folderPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                    "System32");
                // Only the requested size is prefilled: InitializeAsync(true) fills
                // "||FOLDER||||S" and "||FILE||||S", and the large keys are fetched on demand by
                // CreateImageSourceAsync.
                var sizeSuffix = useSmallIcon ? "S" : "L";
                CacheDefaultPixelData(folderPath, true, FolderKey + "||" + sizeSuffix, useSmallIcon);
                // "file" has no extension and is looked up with file attributes, giving the
                // generic file icon stored under the FileKey entry.
                CacheDefaultPixelData("file", false, FileKey + "||" + sizeSuffix, useSmallIcon);

                // 既知フォルダーのアイコンを事前キャッシュ
                CacheKnownFolderIcons(useSmallIcon);
            }).ConfigureAwait(false);

            // Set only after the prefill finishes. CacheDefaultPixelData logs and swallows its own
            // failures, so a missing default icon does not stop the flag from being set.
            _isInitialized = true;
        }
        catch (ObjectDisposedException)
        {
            // Rethrown to the caller unchanged.
            throw;
        }
        finally
        {
            // Released on every exit from the try, including the early return when another caller
            // already initialized, so later waiters can proceed.
            _initLock.Release();
        }
    }

    /// <summary>
    /// すべてのキャッシュクリア。
    /// アプリ終了時に呼び出される。
    /// </summary>
    public static void Dispose()
    {
        // Clears both caches and disposes the semaphore that InitializeAsync and ClearCacheAsync
        // wait on.
        _initLock?.Dispose();
        _pixelCache?.Clear();
        _uiImageCache?.Clear();
    }

    /// <summary>
    /// 既知フォルダー (Desktop, Documents 等) のアイコンを事前キャッシュする。
    /// </summary>
    private static void CacheKnownFolderIcons(bool useSmallIcon)
    {
        // Each kind whose real path resolves gets its pixels stored under a key such as
        // "||KNOWN_FOLDER||Desktop||S", the same key GetCacheKey produces when a requested path
        // resolves to that folder.
        var knownFolders = new[]
        {
            KnownFolderKind.Desktop,
            KnownFolderKind.Documents,
            KnownFolderKind.Downloads,
            KnownFolderKind.Pictures,
            KnownFolderKind.Music,
            KnownFolderKind.Videos,
            KnownFolderKind.Favorites,
            KnownFolderKind.OneDrive
        };

        foreach (var kind in knownFolders)
        {
            // Kinds without a resolvable real path are skipped, so their key stays absent until a
            // request fills it.
            if (KnownFolderResolver.TryGetRealPath(kind, out var realPath))
            {
                var cacheKey = GetKnownFolderCacheKey(kind, useSmallIcon);
                // The folder flag is true here, and CacheDefaultPixelData still passes
                // useFileAttributes: true for these real paths.
                CacheDefaultPixelData(realPath, true, cacheKey, useSmallIcon);
            }
        }
    }

    /// <summary>
    /// キャッシュを完全にクリアする。任意で呼び出し可能。
    /// </summary>
    public static async Task ClearCacheAsync()
    {
        // Takes the same semaphore as InitializeAsync, so a clear cannot interleave with a prefill
        // in progress.
        await _initLock.WaitAsync().ConfigureAwait(false);
        try
        {
            _uiImageCache.Clear();
#pragma warning disable CA1859
            _pixelCache.Clear();
#pragma warning restore CA1859
            // Removes only the dictionary entries; a task already running keeps going and stores
            // its result in the caches when it completes.
            _pendingImageTasks.Clear();
            // Resetting the flag makes the next GetAsync call run InitializeAsync and prefill the
            // defaults again.
            _isInitialized = false;
        }
        finally
        {
            _initLock.Release();
        }
    }

    /// <summary>
    /// キャッシュ統計情報を取得する(デバッグ用)。
    /// </summary>
    public static (int PixelsCache, int UiImageCache, int PendingTasks) GetCacheStats() =>
        (
            PixelsCache: _pixelCache.Count,
            UiImageCache: _uiImageCache.Count,
            PendingTasks: _pendingImageTasks.Count
        );

    /// <summary>
    /// デフォルトフォルダー/ファイル用のピクセルデータのみバックグラウンドで事前キャッシュする。
    /// UI オブジェクト (WriteableBitmap) は生成せず、
    /// GetAsync から必要な時に生成される。
    /// </summary>
    static void CacheDefaultPixelData(string path, bool isFolder, string key, bool useSmallIcon)
    {
        try
        {
            // Every prefill passes useFileAttributes: true with the given folder flag; a zero
            // handle means no icon and leaves the key unset.
            var hIcon = ShellIconInterop.GetHIcon(path, isFolder, useSmallIcon, useFileAttributes: true);
            if (hIcon == IntPtr.Zero) return;

            try
            {
                // The pixel array is copied into an ImmutableArray for the cache; null or empty
                // results are not stored.
                var (pixels, w, h) = ShellIconInterop.ExtractBgra(hIcon);
                if (pixels is { Length: > 0 })
                    _pixelCache[key] = new IconData(pixels.ToImmutableArray(), w, h);
            }
            finally
            {
                // Destroyed in finally so the handle is released even when extraction throws; the
                // cached pixels no longer depend on it.
                ShellIconInterop.DestroyIcon(hIcon);
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged, so a missing prefill entry is later fetched on demand by
            // CreateImageSourceAsync.
            Debug.WriteLine($"[ShellIconCache] CacheDefaultPixelData failed for '{path}' (isFolder={isFolder}): {ex.GetType().Name}: {ex.Message}");
        }
    }

    /// <summary>
    /// 指定パスのアイコンを取得する。キャッシュにあれば即座に返す。
    /// 
    /// サムネイル対応の拡張子(.jpg, .png 等)は IShellItemImageFactory を試し、
    /// 取得できない .exe/.lnk は実ファイル固有のアイコン(SHGetFileInfo)にフォールバック。
    /// </summary>
    /// <param name="path">ファイルまたはフォルダの絶対パス。</param>
    /// <param name="isFolder">フォルダかどうか。</param>
    /// <param name="dispatcherQueue">UI スレッドにディスパッチするための DispatcherQueue。</param>
    /// <param name="options">追加オプション。</param>
    /// <param name="useSmallIcon">小アイコン (16px) か大アイコン (32px) か。</param>
    /// <param name="onIconUpdated">
    /// バックグラウンドでサムネイルが取得・更新された際に呼ばれるコールバック。
    /// プレースホルダーが先に返された場合、アイコンが後から変更されるケースがあるため
    /// UI 側で再バインドが必要な場合に使用する。
    /// </param>
    /// <returns>取得した <see cref="ImageSource"/>。取得に失敗した場合は null。</returns>
    public static async Task<ImageSource?> GetAsync(
        string path,
        bool isFolder,
        DispatcherQueue dispatcherQueue,
        ShellIconLoadOptions options = ShellIconLoadOptions.None,
        bool useSmallIcon = true,
        Action<ImageSource?>? onIconUpdated = null)
    {
        // Blank paths return null before initialization, so they never trigger the prefill.
        if (string.IsNullOrWhiteSpace(path))
            return null;

        // The first call initializes with its own size; a later call with the other size finds the
        // flag set and does not prefill that size.
        if (!_isInitialized)
            await InitializeAsync(useSmallIcon).ConfigureAwait(false);

        try
        {
            // Example: "C:\Data\Photo.JPG" with small icons gives "c:\data\photo.jpg||S" because
            // .jpg can have a thumbnail, while "C:\Data\notes.abc" gives ".abc||S", the same key
            // as its placeholder, so once the placeholder bitmap is cached the next call returns
            // it directly.
            var cacheKey = GetCacheKey(path, isFolder, options, useSmallIcon);

            // UI キャッシュに存在すれば即座に返す
            if (_uiImageCache.TryGetValue(cacheKey, out var cachedImage))
                return cachedImage;

            // プレースホルダー (拡張子アイコン) を即座に表示
            var placeholder = await GetOrCreateImageAsync(GetPlaceholderKey(path, isFolder, useSmallIcon), isFolder, dispatcherQueue, useSmallIcon)
                .ConfigureAwait(false);

            // バックグラウンドでサムネイルを試行し、完了時に onIconUpdated を呼ぶ
            _ = Task.Run(async () =>
            {
                // The task is not awaited by anyone; every exception inside it is caught here and
                // reported to onIconUpdated as null rather than reaching the caller.
                try
                {
                    ImageSource? finalImage = null;
                    // Requested square edge for the thumbnail: 16 or 32 pixels.
                    var size = useSmallIcon ? SmallIconSize : LargeIconSize;

                    // サムネイル対応拡張子 (.jpg, .png 等) は IShellItemImageFactory を試す。
                    if (!isFolder && CanHaveThumbnail(path))
                    {
                        // The result is stored under the request key, which for thumbnail files is
                        // a key built from the file's own path.
                        finalImage = await GetThumbnailAsync(path, size, dispatcherQueue, cacheKey);
                    }

                    // サムネイル取得に失敗した場合は SHGetFileInfo(実ファイルのアイコン) にフォールバック
                    if (finalImage is null && File.Exists(path) && ShouldLoadSpecificIcon(path, options))
                    {
                        // Runs only for an existing .exe or .lnk when UseRealPath is set, and
                        // passes the same request key so its pixels and bitmap land under the
                        // entry the next GetAsync looks up.
                        finalImage = await GetSpecificIconAsync(path, isFolder, dispatcherQueue, useSmallIcon, cacheKey);
                    }

                    // When both attempts give nothing, no cache entry is written and no callback
                    // is made, so the caller keeps the placeholder.
                    if (finalImage is not null)
                    {
                        // AddOrUpdate lets a repeated request for the same path replace the stored
                        // image instead of failing on an existing key.
                        _uiImageCache.AddOrUpdate(cacheKey, finalImage, (k, v) => finalImage);
                        
                        // UI スレッドでコールバック通知 (WinUI 3 プロパティ変更通知)
                        _ = dispatcherQueue.TryEnqueue(() => onIconUpdated?.Invoke(finalImage));
                    }
                }
                catch
                {
                    // Reports null on the UI thread so the caller can react to the failure; if the
                    // queue refuses the work, nothing is reported.
                    _ = dispatcherQueue.TryEnqueue(() => onIconUpdated?.Invoke(null!));
                    Debug.WriteLine("[GetAsync] Error: " + path);
                }
            });

            // Returned before the background task finishes; it is null when no placeholder pixels
            // could be obtained.
            return placeholder;
        }
        catch
        {
            // Any failure before the background task starts, such as in key building, is logged
            // and the call yields null instead of throwing.
            Debug.WriteLine("[GetAsync] Error: " + path);
            return null;
        }

    }

    // ==========================================
    // Helpers
    // ==========================================

    private static string GetPlaceholderKey(string path, bool isFolder, bool useSmallIcon)
    {
        // Placeholders never use the full path: folders share "||FOLDER||||S" or "||FOLDER||||L",
        // files share an extension key such as ".pdf||L", and files without an extension use the
        // FileKey form.
        var sizeLayout = useSmallIcon ? "S" : "L";
        if (isFolder)
            return FolderKey + "||" + sizeLayout;

        // Lowercasing makes "Photo.JPG" and "photo.jpg" share ".jpg||S".
        var extension = Path.GetExtension(path).ToLowerInvariant();
        if (!string.IsNullOrEmpty(extension))
            return extension + "||" + sizeLayout;

        return FileKey + "||" + sizeLayout;
    }


    /// <summary>
    /// IShellItemImageFactory を使用してサムネイルを取得する。
    /// 
    /// 取得したピクセルデータをキャッシュし、UI スレッドで ImageSource を作成する。
    /// </summary>
    private static async Task<ImageSource?> GetThumbnailAsync(
        string path,
        int size,
        DispatcherQueue dispatcherQueue,
        string cacheKey)
    {
        var hBitmap = IntPtr.Zero;
        IShellItemImageFactory? factory = null;

        try
        {
            // A null factory means the shell item could not be created, and the method returns
            // before any handle exists.
            factory = CreateShellItemImageFactory(path);
            if (factory is null)
                return null;

            var sizeStruct = new SIZE(size, size);
            // BIGGERSIZEOK allows the shell to return an image larger than the requested square,
            // so width and height are taken from the extracted bitmap rather than from size.
            var flags = SIIGBF.SIIGBF_BIGGERSIZEOK;
            var hr = factory.GetImage(sizeStruct, flags, out hBitmap);

            // An HRESULT of 0 is S_OK; any other result or a zero handle falls through to the
            // final null.
            if (hr == 0 && hBitmap != IntPtr.Zero)
            {
                var (pixels, w, h) = ShellIconInterop.ExtractBgraFromHBitmap(hBitmap);
                if (pixels is not null)
                {
                    // Cached under the request's path key; the same pixels are passed to the
                    // bitmap converter below.
                    _pixelCache[cacheKey] = new IconData(pixels.ToArray().ToImmutableArray(), w, h);

                    var tcs = new TaskCompletionSource<ImageSource?>();
                    // WriteableBitmap has to be created on the UI thread, so the conversion is
                    // queued and this method awaits a TaskCompletionSource that the queued work
                    // completes with the bitmap or the exception.
                    var enqueued = dispatcherQueue.TryEnqueue(() =>
                    {
                        try
                        {
                            var uiBitmap = IconBitmapConverter.ToBitmap(pixels, w, h);
                            tcs.TrySetResult(uiBitmap);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    });

                    // If the queue refuses the work, the faulted task makes the await throw, and
                    // the catch below turns that into a null result.
                    if (!enqueued)
                        tcs.TrySetException(new InvalidOperationException("Failed to enqueue"));

                    return await tcs.Task;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"[ShellIconCache] GetThumbnailAsync failed for '{path}' ({size}x{size}): {ex.GetType().Name}: {ex.Message}");
        }
        finally
        {
            // The GDI bitmap is deleted here, after the awaited UI conversion; its pixels were
            // already extracted.
            if (hBitmap != IntPtr.Zero)
                DeleteGdiObject(hBitmap);
            if (factory is IDisposable disposableFactory)
                disposableFactory.Dispose();
        }
        return null;
    }

    /// <summary>
    /// 既知フォルダー (Desktop, Documents 等) 用のキャッシュキーを作成する。
    /// 拡張子キーと混同しないよう "||KNOWN_FOLDER||" プレフィックスを使用する。
    /// </summary>
    private static string GetKnownFolderCacheKey(KnownFolderKind kind, bool useSmallIcon)
    {
        // Example: Desktop with large icons gives "||KNOWN_FOLDER||Desktop||L"; the middle part is
        // the enum member name.
        return $"||KNOWN_FOLDER||{kind}||{(useSmallIcon ? "S" : "L")}";
    }

    /// <summary>
    /// パス、フォルダか、ロードオプションからキャッシュキーを作成する。
    /// </summary>
    private static string GetCacheKey(string path, bool isFolder, ShellIconLoadOptions options, bool useSmallIcon)
    {
        // Checks run in a fixed order: known folder, then folder, then path-keyed files, then
        // extension. A path that resolves to a known folder gets that key even when isFolder is
        // false.
        var sizeSuffix = useSmallIcon ? "S" : "L";

        // 既知フォルダーと判定されるものは既知フォルダー用のキーを使用する
        if (KnownFolderResolver.TryResolve(path, out var kind))
        {
            return GetKnownFolderCacheKey(kind, useSmallIcon);
        }

        // フォルダーは共通のフォルダーアイコンキーを使用する
        if (isFolder || path.EndsWith(Path.DirectorySeparatorChar) || path.EndsWith(Path.AltDirectorySeparatorChar))
        {
            // A trailing separator, as in "C:\Temp\", also counts as a folder when isFolder is
            // false.
            return FolderKey + "||" + sizeSuffix;
        }

        // Path.GetExtension returns an empty string for names without a dot, which leads to the
        // FileKey form at the end.
        var extension = Path.GetExtension(path).ToLowerInvariant();

        // 特定のファイル (.exe, .lnk等) の個別アイコンを取得する場合は拡張子のみで区別できないためフルパスを指定する
        // Thumbnail files are keyed by their own path in the same way.
        if (((options & ShellIconLoadOptions.UseRealPath) != 0 &&
            (extension == ".exe" || extension == ".lnk")) || CanHaveThumbnail(path))
        {
            // Example: "C:\Tools\App.EXE" with UseRealPath and large icons becomes
            // "c:\tools\app.exe||L"; without that option it falls through to ".exe||L" and every
            // .exe shares one icon.
            return path.ToLowerInvariant() + "||" + sizeSuffix;
        }

        // Extension keys begin with ".", which CreateImageSourceAsync uses to pick its extension
        // branch.
        return !string.IsNullOrEmpty(extension) ? extension + "||" + sizeSuffix : FileKey + "||" + sizeSuffix;
    }

    /// <summary>
    /// 個別のファイルアイコンを取得する必要があるかどうかを判定する。
    /// </summary>
    private static bool ShouldLoadSpecificIcon(string path, ShellIconLoadOptions options)
    {
        // Both conditions are required: a .lnk without UseRealPath keeps the generic extension
        // icon.
        return (path.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ||
                path.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase)) &&
                (options & ShellIconLoadOptions.UseRealPath) != 0;
    }

    /// <summary>
    /// 指定キーの WriteableBitmap を取得または作成する。
    /// 同じキーへの同時要求は 1 つの Task に集約される。
    /// </summary>
    private static Task<ImageSource?> GetOrCreateImageAsync(
        string cacheKey,
        bool isFolder,
        DispatcherQueue dispatcherQueue,
        bool useSmallIcon)
    {
        // すでにキャッシュに存在すればそのまま返す
        if (_uiImageCache.TryGetValue(cacheKey, out var cachedImage))
        {
            // A cache hit returns a completed task without touching the pending dictionary.
            return Task.FromResult<ImageSource?>(cachedImage);
        }
        // 同じキーへの重複要求を防ぐ: 進行中のタスクを返す or 新規作成
        return _pendingImageTasks.GetOrAdd(cacheKey, _ => CreateImageSourceAsync(cacheKey, isFolder, dispatcherQueue, useSmallIcon));
    }

    /// <summary>
    /// バックグラウンドでピクセルデータを取得し、UI スレッドで WriteableBitmap を作成する。
    /// キャッシュを更新し、進行中タスクを削除する。
    /// </summary>
    private static async Task<ImageSource?> CreateImageSourceAsync(
        string cacheKey,
        bool isFolder,
        DispatcherQueue dispatcherQueue,
        bool useSmallIcon)
    {
        try
        {
            // キャッシュにピクセルデータがなければバックグラウンドで取得
            if (!_pixelCache.TryGetValue(cacheKey, out var pixelData))
            {
                // The native lookup is blocking, so key parsing and icon extraction run on the
                // thread pool.
                await Task.Run(() =>
                {
                    string targetPath;
                    bool useFileAttrs;
                    bool forceFolder;

                    // Strips the three-character size suffix: "||FOLDER||||S" becomes "||FOLDER||"
                    // and ".pdf||L" becomes ".pdf".
                    var pureKey = cacheKey.EndsWith("||S") || cacheKey.EndsWith("||L")
                        ? cacheKey[..^3]
                        : cacheKey;

                    if (pureKey == FolderKey)
                    {
                        // The generic folder icon is taken from the Windows directory, looked up
                        // with file attributes.
                        targetPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                        useFileAttrs = true;
                        forceFolder = true;
                    }
                    else if (pureKey == FileKey)
                    {
                        targetPath = "file";
                        useFileAttrs = true;
                        forceFolder = false;
                    }
                    else if (pureKey.StartsWith("||KNOWN_FOLDER||"))
                    {
                        // "||KNOWN_FOLDER||Music" splits into "KNOWN_FOLDER" and "Music" because
                        // empty pieces are dropped; parts[1] is then parsed as the enum name.
                        var parts = pureKey.Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length >= 2 && Enum.TryParse<KnownFolderKind>(parts[1], out var f))
                        {
                            if (KnownFolderResolver.TryGetRealPath(f, out var realPath))
                            {
                                targetPath = realPath;
                                useFileAttrs = false;
                                forceFolder = true;
                            }
                            else
                            {
                                // With no real path for the known folder, the Windows directory
                                // supplies a generic folder icon instead.
                                targetPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                                useFileAttrs = true;
                                forceFolder = true;
                            }
                        }
                        else
                        {
                            // An unparsable name gets the same generic folder lookup.
                            targetPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                            useFileAttrs = true;
                            forceFolder = true;
                        }
                    }
                    else if (pureKey.StartsWith('.'))
                    {
                        // An extension key becomes a made-up name such as "dummy.pdf", passed with
                        // useFileAttrs set and the folder flag cleared.
                        targetPath = "dummy" + pureKey;
                        useFileAttrs = true;
                        forceFolder = false;
                    }
                    else
                    {
                        // Any other key is treated as a lowercased full path, looked up without
                        // file attributes and with the caller's folder flag.
                        targetPath = pureKey;
                        useFileAttrs = false;
                        forceFolder = isFolder;
                    }

                    // A zero handle skips extraction and leads to the fallback below.
                    var hIcon = ShellIconInterop.GetHIcon(targetPath, forceFolder, useSmallIcon, useFileAttrs);
                    if (hIcon != IntPtr.Zero)
                    {
                        try
                        {
                            var (pixels, w, h) = ShellIconInterop.ExtractBgra(hIcon);
                            // Unlike the prefill, an empty but non-null array is stored too; the
                            // checks below still treat it as a failure.
                            if (pixels is not null)
                            {
                                pixelData = new IconData(pixels.ToArray().ToImmutableArray(), w, h);
                                _pixelCache[cacheKey] = pixelData;
                            }
                        }
                        finally
                        {
                            ShellIconInterop.DestroyIcon(hIcon);
                        }
                    }

                    // 取得失敗時は既定のフォルダー/ファイルのピクセルデータで代替する。
                    if (pixelData.Pixels.IsDefault || pixelData.Pixels.Length == 0) {
                        // Example: a failed ".xyz||S" lookup takes the pixels under "||FILE||||S",
                        // and a failed folder lookup those under "||FOLDER||||S"; if those entries
                        // are absent, pixelData stays default and the method returns null. The
                        // fallback pixels are not stored under the requested key.
                        var fallbackKey = forceFolder ? FolderKey + "||" + (useSmallIcon ? "S" : "L") : FileKey + "||" + (useSmallIcon ? "S" : "L");
                        _ = _pixelCache.TryGetValue(fallbackKey, out pixelData);
                    }
                }).ConfigureAwait(false);
            }

            // ピクセルデータがなければ作成不可
            if (pixelData.Pixels.IsDefault || pixelData.Pixels.Length == 0)
                return null;

            // UI スレッドで WriteableBitmap を作成
            var tcs = new TaskCompletionSource<ImageSource?>();
            var enqueued = dispatcherQueue.TryEnqueue(() =>
            {
                try
                {
                    // The pixels are copied into a new array for the converter; the bitmap is
                    // added to the UI cache under the requested key, so a fallback image is cached
                    // there as well.
                    var bitmap = IconBitmapConverter.ToBitmap(pixelData.Pixels.AsSpan().ToArray(), pixelData.Width, pixelData.Height);
                    if (bitmap is not null)
                        _uiImageCache.TryAdd(cacheKey, bitmap);
                    tcs.TrySetResult(bitmap);
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });

            // A refused enqueue faults the task, so the await throws and the catch returns null.
            if (!enqueued)
            {
                tcs.TrySetException(new InvalidOperationException("Failed to enqueue"));
                return await tcs.Task;
            }

            return await tcs.Task.ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"[ShellIconCache] CreateImageSourceAsync failed for '{cacheKey}': {ex.GetType().Name}: {ex.Message}");
            return null;
        }
        finally
        {
            // The pending entry is removed on every exit, success or failure, so the next request
            // for this key either hits the UI cache or starts a fresh attempt.
            _ = _pendingImageTasks.TryRemove(cacheKey, out _);
        }
    }

    /// <summary>
    /// フォルダアイコンまたは特定ファイルのアイコンを HICON から取得する。
    /// バックグラウンドでピクセルデータを抽出し、UI スレッドで ImageSource を作成する。
    /// </summary>
    private static async Task<ImageSource?> GetSpecificIconAsync(
        string path,
        bool isFolder,
        DispatcherQueue dispatcherQueue,
        bool useSmallIcon,
        string cacheKey)
    {
        try
        {
            var result = await Task.Run(() =>
            {
                var hIcon = IntPtr.Zero;
                try
                {
                    // First tries the real file without file attributes, so an .exe or .lnk can
                    // yield its own icon.
                    hIcon = ShellIconInterop.GetHIcon(path, isFolder, useSmallIcon, useFileAttributes: false);
                    if (hIcon == IntPtr.Zero)
                    {
                        var extension = Path.GetExtension(path);
                        if (!string.IsNullOrEmpty(extension))
                        {
                            // If that gives no handle, the extension's generic icon is fetched
                            // through a made-up "dummy" name with file attributes; isFolder is
                            // passed through unchanged.
                            hIcon = ShellIconInterop.GetHIcon("dummy" + extension, isFolder, useSmallIcon, useFileAttributes: true);
                        }
                    }

                    // default here is a tuple whose pixel array is null, which the check after the
                    // await turns into a null result.
                    if (hIcon == IntPtr.Zero) return default;
                    return ShellIconInterop.ExtractBgra(hIcon);
                }
                finally
                {
                    // Destroyed in finally after ExtractBgra, so the handle is released even when
                    // extraction throws.
                    if (hIcon != IntPtr.Zero) ShellIconInterop.DestroyIcon(hIcon);
                }
            }).ConfigureAwait(false);

            var (pixels, width, height) = result;
            if (pixels is not { Length: > 0 })
                return null;

            // Stored under the caller's request key, the same key GetAsync uses for the UI cache.
            _pixelCache[cacheKey] = new IconData(pixels.ToImmutableArray(), width, height);

            // UI スレッドで WriteableBitmap を作成
            var tcs = new TaskCompletionSource<ImageSource?>();
            var enqueued = dispatcherQueue.TryEnqueue(() =>
            {
                try
                {
                    var uiBitmap = IconBitmapConverter.ToBitmap(pixels, width, height);
                    tcs.TrySetResult(uiBitmap);
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });

            // Unlike the other two bitmap builders, a refused enqueue here returns null directly
            // instead of faulting the task.
            if (!enqueued)
            {
                tcs.TrySetResult(null);
                return null;
            }

            return await tcs.Task.ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"[ShellIconCache] GetSpecificIconAsync failed for '{path}': {ex.GetType().Name}: {ex.Message}");
            return null;
        }
    }

    /// <summary>
    /// 指定ファイルがサムネイル対応拡張子 (.jpg, .png 等) かどうか判定する。
    /// </summary>
    public static bool CanHaveThumbnail(string path)
    {
        // Null, blank or extensionless paths never count as thumbnail candidates.
        if (string.IsNullOrWhiteSpace(path))
            return false;
        // Lowercased to match the fixed set; "REPORT.PDF" yields ".pdf".
        var ext = Path.GetExtension(path).ToLowerInvariant();
        if (string.IsNullOrEmpty(ext))
            return false;

        // パターンルールによる判定
        if (IsPatternMatched(ext))
            return true;

        // Pattern rules are checked first; the frozen set then answers for the fixed list, with an
        // ignore-case comparer.
        return FixedExtensions.Contains(ext);
    }

    /// <summary>パターンルールによるサムネイル対応判定を行う。公開ヘルパー。</summary>
    public static bool IsPatternMatched(string extension)
    {
        if (string.IsNullOrEmpty(extension))
            return false;
        // The extension is uppercased and given a leading dot if missing, so "kb12" and ".Kb12"
        // both become ".KB12".
        var normalized = extension.StartsWith('.') ? extension.ToUpperInvariant() : "." + extension.ToUpperInvariant();
        // A rule matches when the length equals TotalLength, the text starts with Prefix and the
        // rest is letters or digits. Example: ".KB12" has length 5 and rest "12", matching ".KB";
        // ".KB1" fails on length; ".HLB1" matches ".HL" with rest "B1"; ".HLB12" has length 6 and
        // matches ".HLB".
        return PatternRules.Any(rule =>
            normalized.Length == rule.TotalLength &&
            normalized.StartsWith(rule.Prefix, StringComparison.Ordinal) &&
            normalized[rule.Prefix.Length..].All(char.IsLetterOrDigit));
    }

    // ==========================================
    // キャッシュデータ構造体 & 拡張子ルール
    // ==========================================

    /// <summary>
    /// キャッシュに保持する BGRA ピクセルデータと寸法を格納する構造体。
    /// </summary>
    readonly record struct IconData(ImmutableArray<byte> Pixels, int Width, int Height);

    /// <summary>
    /// 拡張子のプレフィックスと全体の長さで判定するパターンルール。
    /// プレフィックス以降の文字は英数字であること。
    /// </summary>
    readonly record struct PatternRule(string Prefix, int TotalLength, string Category);

    /// <summary>パターンルールの一覧。</summary>
    private static readonly PatternRule[] PatternRules =
    [
        // Main application file prefixes for thumbnail generation
        new PatternRule(".KB", 5, "会計/財務管理"),
        new PatternRule(".KD", 5, "会計/財務管理"),
        new PatternRule(".KT", 5, "会計/財務管理"),
        new PatternRule(".RB", 5, "人事/給与管理"),
        new PatternRule(".RD", 5, "人事/給与管理"),
        new PatternRule(".HB", 5, "販売/在庫管理"),
        new PatternRule(".HL", 5, "販売/在庫管理"),
        new PatternRule(".HLB", 6, "販売/在庫管理"),
        new PatternRule(".SB", 5, "販売/在庫管理"),
        new PatternRule(".SD", 5, "販売/在庫管理"),
    ];

    /// <summary>
    /// サムネイル取得を試す拡張子の固定セット。
    /// </summary>
    private static readonly FrozenSet<string> FixedExtensions = new[]
    {
        // Office document formats
        ".csv", ".doc", ".docm", ".docx", ".dot", ".dotm", ".dotx", ".dps", ".et",
        ".fdf", ".jtd", ".jtdc", ".jtsd", ".jtt", ".jttc", ".md", ".odf", ".odg",
        ".odp", ".odt", ".one", ".onepkg", ".onetoc", ".onetoc2", ".pot", ".potm",
        ".potx", ".ppa", ".ppam", ".ppt", ".pptm", ".pptx", ".sldm", ".sldx",
        ".thmx", ".wps", ".xbd", ".xct", ".xdp", ".xdw", ".xfdf", ".xlam",
        ".xls", ".xlsb", ".xlsm", ".xlsx", ".xlt", ".xlthtml", ".xltx",

        // Web/Website development formats
        ".asp", ".dwq", ".indd", ".indt", ".lbi", ".php", ".pub", ".shtml", ".svg",

        // Archive/Disk formats
        ".7z", ".arc", ".bz2", ".cab", ".gz", ".img", ".iso", ".lzh", ".rar",
        ".tar", ".tbz2", ".tgz", ".txz", ".tzst", ".vhd", ".vhdx", ".xz", ".zip", ".zst",

        // Script formats
        ".js", ".jse", ".ps1", ".psc1", ".psd1", ".psm1", ".scp", ".sct",
        ".vbs", ".wsc", ".wsf",

        // Certificate formats
        ".cer", ".crt", ".der", ".ncc", ".p12", ".p2g", ".p2i", ".p7b", ".pfx",
        ".spc", ".sst", ".wncc", ".xtx",

        // Data formats
        ".accdb", ".hyper", ".mdb", ".pbit", ".pbix", ".qvd", ".qvs", ".qvw",
        ".tds", ".tdsx", ".twb", ".twbx",

        // Document formats
        ".chm", ".css", ".customization", ".htm", ".html", ".ink", ".ink-journal",
        ".json", ".mht", ".mhtml", ".pdf", ".rtf", ".txt", ".xht", ".xhtml",
        ".xml", ".xps",

        // Email formats
        ".ics", ".msg", ".ost", ".pst", ".vcf",

        // Audio formats
        ".aac", ".ac3", ".adt", ".adts", ".aif", ".aifc", ".aiff", ".ec3",
        ".flac", ".m4a", ".m4r", ".mid", ".midi", ".mka", ".mod", ".mp2",
        ".mp3", ".mpa", ".oga", ".ogg", ".opus", ".wav", ".wma",

        // Graphics editing formats
        ".ai", ".ait", ".emf", ".lrcat", ".lrtemplate", ".phd", ".psb", ".psd",
        ".psp", ".pspbrush", ".pspdeformationmap", ".pspenvironmentmap",
        ".pspframe", ".pspgradient", ".pspimage", ".pspmask", ".pspmykprofile",
        ".pspscript", ".pspselection", ".pspshape", ".psptube", ".pspworkspace",
        ".wmf", ".xcf",

        // Source Code files
        ".code-workspace", ".cpp", ".cs", ".csproj", ".h", ".py", ".vb", ".vbproj",
        ".vcproj", ".xaml", ".xbap",

        // Image and camera RAW formats
        ".3fr", ".ari", ".arw", ".avci", ".avif", ".bay", ".bmp", ".cap", ".cr2",
        ".cr3", ".crw", ".dcr", ".dcs", ".dib", ".drf", ".eip", ".erf", ".fff",
        ".gif", ".heic", ".heif", ".hif", ".iiq", ".jfif", ".jpe", ".jpeg", ".jpg",
        ".jxl", ".jxr", ".k25", ".kdc", ".mdc", ".mef", ".mos", ".nef", ".nrw",
        ".orf", ".ori", ".pef", ".png", ".raf", ".raw", ".rw2", ".rwl", ".sr2",
        ".srf", ".srw", ".tif", ".tiff", ".wdp", ".webp", ".odb",

        // CAD formats
        ".catanalysis", ".catdrawing", ".catmaterial", ".catpart", ".catprocess",
        ".catproduct", ".catshape", ".dwg", ".dwt", ".dxf", ".m3d", ".sldasm",
        ".slddrw", ".sldprt", ".vsd", ".vsdm", ".vsdx", ".vssm", ".vssx",
        ".vstm", ".vstx",

        // Video formats
        ".3g2", ".3gp", ".3gp2", ".3gpp", ".avi", ".divx", ".f4a", ".f4v", ".flv",
        ".m1v", ".m2t", ".m2ts", ".m2v", ".m4v", ".mkv", ".mov", ".mp2v", ".mp4",
        ".mp4v", ".mpe", ".mpeg", ".mpg", ".mpg4", ".mpv", ".mpv2", ".mts", ".mxf",
        ".ogm", ".ogv", ".ogx", ".qt", ".rm", ".rmv", ".rmvb", ".tod", ".ts", ".vob",
        ".webm", ".wm", ".wmv", ".xvid", ".yuv",

        // Video editing formats
        ".ffx", ".pdadj", ".pdframe", ".pdmask", ".pds", ".pdstyle", ".prproj",
        ".uvp", ".vsh", ".vsmontage", ".vsp", ".wfp",

        // Other formats
        ".fga", ".fgl", ".fwa", ".fwb", ".fzb", ".fzd", ".kdb", ".rkd", ".skd",
    }.ToFrozenSet(StringComparer.OrdinalIgnoreCase);
}
