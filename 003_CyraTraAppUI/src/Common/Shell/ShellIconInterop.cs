/*
 * Gets shell icons for paths through SHGetFileInfo and turns an HICON or HBITMAP into a top-down
 * 32-bit BGRA byte array with its width and height. GetHIcon yields an icon handle that the caller
 * owns and must pass to DestroyIcon. ExtractBgra asks GetIconInfo for the icon's bitmaps, reads
 * the color bitmap through ExtractBgraFromHBitmap, and deletes both bitmaps afterwards. Failures
 * come back as 0 or as (null, 0, 0) rather than as an exception.
 */
using System.Runtime.InteropServices;

namespace CyraTra.AppUI.Common.Shell;

/// <summary>
/// シェルのアイコン (SHGetFileInfo) と、HICON / HBITMAP から BGRA のピクセルを取り出す処理。
/// </summary>
internal static partial class ShellIconInterop
{
    /// <summary>
    /// SHGFI_* flags for SHGetFileInfo; LARGEICON is 0, so leaving SMALLICON out is what selects
    /// the large icon.
    /// </summary>
    private const uint SHGFI_ICON = 0x100, SHGFI_SMALLICON = 0x1, SHGFI_LARGEICON = 0x0, SHGFI_USEFILEATTRIBUTES = 0x10;
    private const uint FILE_ATTRIBUTE_DIRECTORY = 0x10, FILE_ATTRIBUTE_NORMAL = 0x80;

    /// <summary>
    /// The layout must match the native SHFILEINFO; both strings are fixed-size UTF-16 buffers, so
    /// Marshal.SizeOf counts their 260 and 80 characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct SHFILEINFO
    {
        public nint hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string szTypeName;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct ICONINFO
    {
        [MarshalAs(UnmanagedType.Bool)] public bool fIcon;
        public int xHotspot, yHotspot;
        public nint hbmMask, hbmColor;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct BITMAPINFOHEADER
    {
        public int biSize, biWidth, biHeight;
        public short biPlanes, biBitCount;
        public int biCompression, biSizeImage, biXPelsPerMeter, biYPelsPerMeter, biClrUsed, biClrImportant;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct BITMAP
    {
        public int bmType, bmWidth, bmHeight, bmWidthBytes;
        public short bmPlanes, bmBitsPixel;
        public nint bmBits;
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern nint SHGetFileInfo(string path, uint attributes, ref SHFILEINFO info, uint size, uint flags);

    [DllImport("user32.dll")]
    private static extern bool GetIconInfo(nint hIcon, out ICONINFO info);

    [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
    private static extern bool NativeDestroyIcon(nint hIcon);

    [DllImport("gdi32.dll")]
    private static extern int GetObject(nint handle, int size, out BITMAP bitmap);

    [DllImport("gdi32.dll")]
    private static extern int GetDIBits(nint hdc, nint hbm, uint start, uint lines, byte[] bits, ref BITMAPINFOHEADER info, uint usage);

    [DllImport("gdi32.dll")]
    private static extern bool DeleteObject(nint handle);

    [DllImport("user32.dll")]
    private static extern nint GetDC(nint hwnd);

    [DllImport("user32.dll")]
    private static extern int ReleaseDC(nint hwnd, nint hdc);

    /// <summary>path (フォルダーか) のアイコン。useFileAttributes なら実物を見ずに種類と拡張子から。取れなければ 0</summary>
    internal static nint GetHIcon(string path, bool isFolder, bool useSmallIcon, bool useFileAttributes)
    {
        var info = new SHFILEINFO();
        uint flags = SHGFI_ICON | (useSmallIcon ? SHGFI_SMALLICON : SHGFI_LARGEICON) | (useFileAttributes ? SHGFI_USEFILEATTRIBUTES : 0);
        uint attributes = isFolder ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_NORMAL;
        // SHGetFileInfo returns 0 on failure; the hIcon field is then ignored and 0 is returned.
        return SHGetFileInfo(path, attributes, ref info, (uint)Marshal.SizeOf<SHFILEINFO>(), flags) == 0 ? 0 : info.hIcon;
    }

    internal static void DestroyIcon(nint hIcon) => NativeDestroyIcon(hIcon);

    /// <summary>アイコンの色のビットマップの BGRA (上から下)</summary>
    internal static (byte[]? Pixels, int Width, int Height) ExtractBgra(nint hIcon)
    {
        // GetIconInfo hands out new bitmaps, which the finally deletes whether or not reading
        // succeeds. A mask-only icon has hbmColor 0, which yields (null, 0, 0).
        if (!GetIconInfo(hIcon, out var info)) return (null, 0, 0);
        try
        {
            return ExtractBgraFromHBitmap(info.hbmColor);
        }
        finally
        {
            if (info.hbmColor != 0) DeleteObject(info.hbmColor);
            if (info.hbmMask != 0) DeleteObject(info.hbmMask);
        }
    }

    /// <summary>HBITMAP の BGRA (32bit, 上から下)</summary>
    internal static (byte[]? Pixels, int Width, int Height) ExtractBgraFromHBitmap(nint hBitmap)
    {
        // GetObject fills BITMAP with the bitmap's size; a 0 handle or a 0 return ends with (null,
        // 0, 0).
        if (hBitmap == 0 || GetObject(hBitmap, Marshal.SizeOf<BITMAP>(), out var bitmap) == 0) return (null, 0, 0);
        int width = bitmap.bmWidth, height = bitmap.bmHeight;
        // A negative biHeight asks GetDIBits for top-down rows. At 32 bits per pixel each row is
        // width*4 bytes with no padding, so a 16x16 bitmap needs 1024 bytes. biCompression 0 is
        // BI_RGB.
        var header = new BITMAPINFOHEADER { biSize = Marshal.SizeOf<BITMAPINFOHEADER>(), biWidth = width, biHeight = -height, biPlanes = 1, biBitCount = 32 };
        var pixels = new byte[width * height * 4];
        // GetDIBits needs a device context; the screen DC from GetDC(0) is released in the
        // finally.
        nint hdc = GetDC(0);
        try
        {
            // Usage 0 is DIB_RGB_COLORS; GetDIBits returns the number of lines copied, and 0 means
            // failure.
            return GetDIBits(hdc, hBitmap, 0, (uint)height, pixels, ref header, 0) == 0 ? (null, 0, 0) : (pixels, width, height);
        }
        finally
        {
            ReleaseDC(0, hdc);
        }
    }
}
