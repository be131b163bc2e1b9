/*
 * Creates a shell item from a parsing name and returns it as a managed IShellItemImageFactory
 * wrapper, and deletes the HBITMAP that GetImage hands back. SIZE carries the requested image size
 * in pixels.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace CyraTra.AppUI.Common.Shell;

/// <summary>SIZE (Win32): IShellItemImageFactory.GetImage の大きさ</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct SIZE
{
    public int cx;
    public int cy;

    public SIZE(int cx, int cy)
    {
        this.cx = cx;
        this.cy = cy;
    }
}

/// <summary>
/// ShellIconLoader が使うシェル・GDI の関数。
/// </summary>
internal static partial class ShellNativeMethods
{
    private static readonly Guid IID_IShellItemImageFactory = new("bcc18b79-ba16-442f-80c4-8a59c30c463b");

    [LibraryImport("shell32.dll", StringMarshalling = StringMarshalling.Utf16)]
    private static partial int SHCreateItemFromParsingName(string path, nint bindContext, in Guid riid, out nint item);

    [LibraryImport("gdi32.dll", EntryPoint = "DeleteObject")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static partial bool DeleteObject(nint handle);

    /// <summary>path のシェルアイテムの IShellItemImageFactory。作れなければ null</summary>
    internal static IShellItemImageFactory? CreateShellItemImageFactory(string path)
    {
        // SHCreateItemFromParsingName returns an HRESULT; any nonzero result or a null pointer
        // yields null.
        if (SHCreateItemFromParsingName(path, 0, IID_IShellItemImageFactory, out var pointer) != 0 || pointer == 0)
        {
            return null;
        }
        try
        {
            // UniqueInstance gives a wrapper shared with no other caller. The wrapper holds its
            // own reference, so the reference from SHCreateItemFromParsingName is released in the
            // finally.
            return (IShellItemImageFactory)new StrategyBasedComWrappers().GetOrCreateObjectForComInstance(pointer, CreateObjectFlags.UniqueInstance);
        }
        finally
        {
            Marshal.Release(pointer);
        }
    }

    /// <summary>GetImage が返した HBITMAP を解放する</summary>
    internal static void DeleteGdiObject(nint handle) => DeleteObject(handle);
}
