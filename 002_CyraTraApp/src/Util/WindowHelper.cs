/*
 * Computes a window's display scale factor by asking Win32 for its DPI and dividing it by the
 * 96-DPI baseline.
 */
using Microsoft.UI.Xaml;
using System.Runtime.InteropServices;
using WinRT.Interop;

namespace CyraTra.App.Util
{
    class WindowHelper
    {
        public const double DefaultPixelsPerInch = 96;
        #region 拡大縮小率の取得

        [DllImport("User32.dll")]
        private static extern int GetDpiForWindow(nint hwnd);

        public static double GetWindowDpiScale(Window window)
        {
            nint hwnd = WindowNative.GetWindowHandle(window);
            // Example: 144 DPI / 96 gives a scale of 1.5.
            return GetDpiForWindow(hwnd) / DefaultPixelsPerInch;
        }
        #endregion
    }
}
