/*
 * Enforces a minimum and an optional maximum client-area size, given in DIPs, on a WinUI window by
 * subclassing its HWND through comctl32. Install records the limits, reads the window's DPI and
 * attaches SubclassWndProc. While attached, each WM_GETMINMAXINFO converts the DIP limits to
 * pixels at the window's current DPI, adds the non-client frame for the window's styles, and
 * writes the result back as track sizes. WM_DPICHANGED can move the window to the rectangle the
 * system suggests. Uninstall, also reached through Dispose, detaches the subclass, after which
 * Install can run again with new limits.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using Microsoft.UI.Xaml;
using WinRT.Interop;

namespace CyraTra.App;

/// <summary>
/// クライアント領域基準のサイズ制限を厳格に実装する。
/// - 論理DIP基準の最小/最大クライアントサイズをいつでも正確に保証
/// - 制限はインストールから解除まで常時有効（遅延開始なし）
/// </summary>
public sealed class StrictClientAreaResizeLimits : IDisposable
{
    private const int WM_GETMINMAXINFO = 0x0024;
    private const int WM_DPICHANGED    = 0x02E0;
    private const int USER_DEFAULT_SCREEN_DPI = 96;
    private const int GWL_STYLE   = -16;
    private const int GWL_EXSTYLE = -20;
    private const uint SWP_NOZORDER   = 0x0004;
    private const uint SWP_NOACTIVATE = 0x0010;

    /// <summary>true の場合、DPI変更時に推奨矩形へ再配置する。デフォルトは true。</summary>
    public bool FollowSuggestedRectOnDpiChanged { get; set; } = true;

    /// <summary>
    /// Identifies this subclass together with the callback; RemoveWindowSubclass must receive the
    /// same id and delegate.
    /// </summary>
    private readonly IntPtr _subclassId = new(1);
    private bool    _installed;
    private IntPtr  _hwnd = IntPtr.Zero;
    /// <summary>
    /// The delegate is held in a field so the garbage collector does not reclaim it while native
    /// code can still call it; it is cleared only after the subclass is removed.
    /// </summary>
    private SUBCLASSPROC? _subclassProc;

    private int  _minClientWdip;           // 最小クライアント幅 (DIP)
    private int  _minClientHdip;           // 最小クライアント高 (DIP)
    private int? _maxClientWdip;           // 最大クライアント幅 (DIP), null=無制限
    private int? _maxClientHdip;           // 最大クライアント高 (DIP), null=無制限

    /// <summary>
    /// Starts at 96 and is refreshed from the window in Install and on each size or DPI message.
    /// </summary>
    private int _currentDpi = USER_DEFAULT_SCREEN_DPI;

    /// <summary>
    /// 最小/最大クライアントサイズ制限を初期化して設置する（DIP指定）。
    /// 制限はインストール後ただちに有効になります。遅延開始はありません。
    /// </summary>
    public void Install(
        Window window,
        int    minClientWidthDip,
        int    minClientHeightDip,
        int?   maxClientWidthDip  = null,
        int?   maxClientHeightDip = null)
    {
        // A second Install while attached returns early, so the first call's limits stay in force
        // until Uninstall.
        if (_installed)
            return;

        _minClientWdip = minClientWidthDip;
        _minClientHdip = minClientHeightDip;
        _maxClientWdip = maxClientWidthDip;
        _maxClientHdip = maxClientHeightDip;

        _hwnd = WindowNative.GetWindowHandle(window);
        // Throws before subclassing, so _installed stays false.
        if (_hwnd == IntPtr.Zero)
            throw new InvalidOperationException("HWND が取得できません。");

        _currentDpi = GetDpiForWindow(_hwnd);

        _subclassProc = SubclassWndProc;

        // SetLastError on the import lets GetLastWin32Error report why subclassing failed.
        if (!SetWindowSubclass(_hwnd, _subclassProc, _subclassId, IntPtr.Zero))
            throw new Win32Exception(Marshal.GetLastWin32Error(), "SetWindowSubclass に失敗しました。");

        _installed = true;
    }

    /// <summary>
    /// サブクラス化を解除し、ウィンドウの制限を撤去する。
    /// Window.Closed などで必ず呼んでください。
    /// </summary>
    public void Uninstall()
    {
        // A call before Install, or a repeated call, returns without touching native state.
        if (!_installed || _hwnd == IntPtr.Zero)
            return;

        RemoveWindowSubclass(_hwnd, _subclassProc!, _subclassId);
        _installed = false;
        _hwnd = IntPtr.Zero;
        _subclassProc = null;
    }

    public void Dispose() => Uninstall();

    // ---- WndProc ----

    private IntPtr SubclassWndProc(
        IntPtr hWnd,
        uint   uMsg,
        IntPtr wParam,
        IntPtr lParam,
        IntPtr uIdSubclass,
        IntPtr dwRefData)
    {
        switch ((int)uMsg)
        {
            case WM_GETMINMAXINFO:
            {
                // lParam points to the MINMAXINFO supplied by the system; it is copied, edited and
                // written back at the end.
                var mmi = Marshal.PtrToStructure<MINMAXINFO>(lParam);
                // The DPI is read on every message, so the limits follow the monitor the window is
                // currently on.
                int dpi = GetDpiForWindow(hWnd);
                _currentDpi = dpi;

                // For example, 800 DIPs at 144 DPI gives round(800 × 1.5) = 1200 pixels.
                int minClientWpx = DipToPx(_minClientWdip, dpi);
                int minClientHpx = DipToPx(_minClientHdip, dpi);

                var style   = (uint)GetWindowLongPtr(hWnd, GWL_STYLE);
                var exStyle = (uint)GetWindowLongPtr(hWnd, GWL_EXSTYLE);

                // Track sizes cover the whole window, so the client minimum is enlarged by the
                // frame and title bar for the current styles and DPI.
                var (minWinW, minWinH) = ClientToWindowSizeForDpi(minClientWpx, minClientHpx, style, exStyle, (uint)dpi);
                mmi.ptMinTrackSize.x = minWinW;
                mmi.ptMinTrackSize.y = minWinH;

                // A maximum applies only when both width and height are given; otherwise the
                // system's maximum track size is left unchanged.
                if (_maxClientWdip.HasValue && _maxClientHdip.HasValue)
                {
                    int maxClientWpx = DipToPx(_maxClientWdip.Value, dpi);
                    int maxClientHpx = DipToPx(_maxClientHdip.Value, dpi);

                    // ※ MINMAXINFO の ptMaxTrackSize は「ウィンドウサイズ」
                    var (maxWinW, maxWinH) = ClientToWindowSizeForDpi(maxClientWpx, maxClientHpx, style, exStyle, (uint)dpi);
                    mmi.ptMaxTrackSize.x = maxWinW;
                    mmi.ptMaxTrackSize.y = maxWinH;
                }

                Marshal.StructureToPtr(mmi, lParam, false);
                // Returning zero marks the message as handled, so DefSubclassProc is not called
                // for it.
                return IntPtr.Zero;
            }

            case WM_DPICHANGED:
            {
                // The low word of wParam holds the new X-axis DPI.
                _currentDpi = LOWORD(wParam);

                // When this is off, the window keeps its pixel size and position across the DPI
                // change.
                if (FollowSuggestedRectOnDpiChanged)
                {
                    var suggested = Marshal.PtrToStructure<RECT>(lParam);
                    // The suggested rectangle is in screen pixels; width and height come from the
                    // differences between its edges.
                    SetWindowPos(
                        hWnd,
                        IntPtr.Zero,
                        suggested.left,
                        suggested.top,
                        suggested.right - suggested.left,
                        suggested.bottom - suggested.top,
                        SWP_NOZORDER | SWP_NOACTIVATE);
                }
                return IntPtr.Zero;
            }

            default:
                // Messages not handled here go to the next procedure in the subclass chain.
                return DefSubclassProc(hWnd, uMsg, wParam, lParam);
        }
    }

    // ---- ユーティリティ ----

    private static (int width, int height) ClientToWindowSizeForDpi(
        int clientWpx, int clientHpx, uint style, uint exStyle, uint dpi)
    {
        // 0,0,W,H の矩形をクライアント座標とみなし、各DPIで外枠を足す。
        // メニューなし。
        var rc = new RECT { left = 0, top = 0, right = clientWpx, bottom = clientHpx };
        bool fMenu = false;
        // Passes false for the menu flag, so no menu bar height is added.
        if (!AdjustWindowRectExForDpi(ref rc, style, fMenu, exStyle, dpi))
        {
            // フォールバック（取得できない場合はクライアントサイズそのまま）
            return (clientWpx, clientHpx);
        }

        // The adjusted rectangle usually has negative left and top values, so the width is right
        // minus left rather than right alone.
        int winW = rc.right - rc.left;
        int winH = rc.bottom - rc.top;
        return (winW, winH);
    }

    /// <summary>
    /// Rounds to the nearest pixel: 100 DIPs at 120 DPI gives 125, and 101 DIPs gives round(126.25)
    /// = 126.
    /// </summary>
    private static int DipToPx(int dip, int dpi) => (int)Math.Round(dip * (dpi / (double)USER_DEFAULT_SCREEN_DPI));
    /// <summary>
    /// Keeps the low 16 bits and reinterprets them as a signed short.
    /// </summary>
    private static int LOWORD(IntPtr v) => unchecked((short)(v.ToInt64() & 0xFFFF));

    // ---- ネイティブ import ----

    private delegate IntPtr SUBCLASSPROC(IntPtr hWnd, uint uMsg, IntPtr wParam, IntPtr lParam, IntPtr uIdSubclass, IntPtr dwRefData);

    /// <summary>
    /// Both imports take the same delegate type, and the stored instance must be the one passed to
    /// each.
    /// </summary>
    [DllImport("comctl32.dll", SetLastError = true)] private static extern bool  SetWindowSubclass(IntPtr hWnd, SUBCLASSPROC pfnSubclass, IntPtr uIdSubclass, IntPtr dwRefData);
    [DllImport("comctl32.dll", SetLastError = true)] private static extern bool  RemoveWindowSubclass(IntPtr hWnd, SUBCLASSPROC pfnSubclass, IntPtr uIdSubclass);
    [DllImport("comctl32.dll")]                      private static extern IntPtr DefSubclassProc(IntPtr hWnd, uint uMsg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")] private static extern int      GetDpiForWindow(IntPtr hWnd);
    [DllImport("user32.dll")] private static extern IntPtr   GetWindowLongPtr(IntPtr hWnd, int nIndex);
    [DllImport("user32.dll", SetLastError = true)] private static extern bool AdjustWindowRectExForDpi(ref RECT lpRect, uint dwStyle, bool bMenu, uint dwExStyle, uint dpi);
    [DllImport("user32.dll", SetLastError = true)] private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

    // ---- 構造体 ----

    private struct MINMAXINFO
    {
        /// <summary>
        /// Fields follow the Win32 MINMAXINFO order; PtrToStructure depends on this sequential
        /// layout, so no field can be reordered or removed.
        /// </summary>
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }

    private struct POINT
    {
        public int x;
        public int y;
    }

    private struct RECT
    {
        /// <summary>
        /// Uses the same edge order as the Win32 RECT; it serves both AdjustWindowRectExForDpi and
        /// the WM_DPICHANGED rectangle.
        /// </summary>
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
