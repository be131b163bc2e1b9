/*
 * Opens a disk or volume device path and asks it, with IOCTL_DISK_IS_WRITABLE, whether it accepts
 * writes, then maps the outcome to WritableStatus. Writable leaves lastError null; WriteProtected
 * and Error carry the Win32 error code.
 */
using System.Runtime.InteropServices;
using CyraTra.AppUI.Services.DiskInfo.Enums;
using Microsoft.Win32.SafeHandles;

namespace CyraTra.AppUI.Services.DiskInfo.DiskInfoHelper;

/// <summary>
/// ディスク・ボリュームへの書き込みの可否 (IOCTL_DISK_IS_WRITABLE)。
/// </summary>
public static class Win32Native
{
    private const uint IOCTL_DISK_IS_WRITABLE = 0x00070024;
    private const int ERROR_WRITE_PROTECT = 19;
    private const uint FILE_SHARE_READ_WRITE = 0x3;
    private const uint OPEN_EXISTING = 3;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern SafeFileHandle CreateFile(string fileName, uint access, uint share, IntPtr security, uint creation, uint flags, IntPtr template);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool DeviceIoControl(SafeFileHandle device, uint code, IntPtr inBuffer, uint inSize, IntPtr outBuffer, uint outSize, out uint returned, IntPtr overlapped);

    /// <summary>devicePath は "\\.\PhysicalDrive0" や "\\.\D:"。失敗した時は Error と、その Win32 のエラー番号</summary>
    public static WritableStatus GetWritableStatus(string devicePath, out int? lastError)
    {
        lastError = null;
        // Access 0 opens the device for queries only, without read or write rights. Read/write
        // sharing lets it open while others use the device, and using closes the handle on every
        // return.
        using var handle = CreateFile(devicePath, 0, FILE_SHARE_READ_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
        if (handle.IsInvalid)
        {
            lastError = Marshal.GetLastWin32Error();
            return WritableStatus.Error;
        }
        // The IOCTL takes no input or output buffers; success alone means writable.
        if (DeviceIoControl(handle, IOCTL_DISK_IS_WRITABLE, IntPtr.Zero, 0, IntPtr.Zero, 0, out _, IntPtr.Zero))
        {
            return WritableStatus.Writable;
        }
        lastError = Marshal.GetLastWin32Error();
        // ERROR_WRITE_PROTECT means write-protected media. Any other code, such as 5 (access
        // denied), is reported as Error.
        return lastError == ERROR_WRITE_PROTECT ? WritableStatus.WriteProtected : WritableStatus.Error;
    }
}
