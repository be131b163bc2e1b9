/*
 * Copies a raw buffer of 4 bytes per pixel into a new WriteableBitmap for XAML display, returning
 * null instead of throwing when the input is empty, wrongly sized or the copy fails.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;

namespace CyraTra.AppUI.Common.Shell;

/// <summary>
/// BGRA ピクセル配列を
/// XAML で表示可能な WriteableBitmap に変換する。
/// </summary>
internal static class IconBitmapConverter
{
    /// <summary>
    /// BGRA ピクセル配列を WriteableBitmap に変換する。
    /// </summary>
    public static WriteableBitmap? ToBitmap(byte[] pixels, int width, int height)
    {
        // Only a buffer of exactly width × height × 4 bytes is accepted, e.g. 1024 bytes for a
        // 16×16 icon.
        if (pixels == null || pixels.Length == 0)
            return null;

        // ピクセル数が幅×高さと一致しない場合
        if (pixels.Length != width * height * 4)
            return null;

        try
        {
            var writeableBitmap = new WriteableBitmap(width, height);

            using (var stream = writeableBitmap.PixelBuffer.AsStream())
            {
                stream.Write(pixels, 0, pixels.Length);
            }

            // Requests a redraw so the bytes just written become visible.
            writeableBitmap.Invalidate();
            return writeableBitmap;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
