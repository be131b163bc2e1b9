/*
 * Answers two drive questions: whether a volume is write-protected, and whether a path lies on, or
 * names, the system drive. On Windows, IsDriveReadOnly asks the disk driver through CreateFile and
 * DeviceIoControl; elsewhere it reads the mount flags with statvfs. Both system drive checks
 * compare a normalized path against GetSystemDrivePath. That method works out the root once and
 * caches it in a static field under a lock.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CyraTra.Common.Util.DriveHelper
{
    public static class DriveHelper
    {
        // ドライブのアクセス権限を指定する定数
        private const uint GENERIC_READ = unchecked((uint)0x80000000);  // 読み取り専用でファイルを開く
        private const uint OPEN_EXISTING = 3; // 既存のドライブを開く

        // ドライブが読み取り専用かどうかを調べるための制御コード
        private const uint IOCTL_DISK_IS_WRITABLE = 0x00070024;

        // ドライブが読み取り専用の場合にエラーとして返される値
        private const int ERROR_WRITE_PROTECT = 19;

        // Windows APIのCreateFile関数を呼び出す
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern SafeFileHandle CreateFile(
            string lpFileName, // 開くファイルまたはデバイスの名前
            uint dwDesiredAccess, // 読み書きの権限を指定する（GENERIC_READはファイルの読み取りを許可）
            FileShare dwShareMode, // 同時にアクセスするユーザーの許可レベル（ReadWriteはすべてのユーザーにアクセスを許可）
            IntPtr SecurityAttributes, // セキュリティ属性を指定する
            uint dwCreationDisposition, // ドライブの作成方法を指定する（OpenExistingは既存のドライブを開く）
            uint dwFlagsAndAttributes, // ドライブの属性やオプションを指定する（0は特別なオプションなし）
            IntPtr hTemplateFile); // テンプレートファイルのハンドルを指定する（IntPtr.Zeroはテンプレートなし）

        // Windows APIのDeviceIoControl関数
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(
            SafeFileHandle hDevice, // アクセスするドライブのハンドル
            uint dwIoControlCode, // 実行する制御コード（例：IOCTL_DISK_IS_WRITABLE）
            IntPtr lpInBuffer, // 入力データのバッファ（不要な場合はIntPtr.Zero）
            uint nInBufferSize, // 入力データのバッファサイズ（不要な場合は0）
            IntPtr lpOutBuffer, // 出力データのバッファ（不要な場合はIntPtr.Zero）
            uint nOutBufferSize, // 出力データのバッファサイズ（不要な場合は0）
            out uint lpBytesReturned, // 実際に返されたデータのバイト数
            IntPtr lpOverlapped); // 非同期I/Oやオーバーラップ処理に使う（不要なのでIntPtr.Zero）

        /// <summary>
        /// Windows 以外: libc の statvfs。f_flag (unsigned long) は 64 ビットの Linux で 72 バイト目から
        /// </summary>
        [DllImport("libc", EntryPoint = "statvfs", SetLastError = true)]
        private static extern int StatVfs(string path, byte[] buf);

        // statvfs の f_flag: 読み取り専用でマウントされている
        private const ulong ST_RDONLY = 1;

        /// <summary>
        /// IOCTL_DISK_IS_WRITABLEを使って、ドライブが読み取り専用かどうかを確認する
        /// </summary>
        /// <param name="drivePath">確認したいドライブのパス（例: "E:"）</param>
        /// <returns>読み取り専用なら true、それ以外は false</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsDriveReadOnly(string drivePath)
        {
            // Blank or whitespace input throws ArgumentNullException even when the string itself
            // is not null.
            if (string.IsNullOrWhiteSpace(drivePath))
            {
                throw new ArgumentNullException(nameof(drivePath));
            }

            if (!OperatingSystem.IsWindows())
            {
                // マウントの f_flag で判定する。構造体より大きいバッファを渡す
                var buf = new byte[256];
                // A nonzero return means statvfs failed, which counts as not read-only; otherwise
                // the ST_RDONLY bit of f_flag decides.
                return StatVfs(drivePath, buf) == 0 && (BitConverter.ToUInt64(buf, 72) & ST_RDONLY) != 0;
            }

            // Reduces the path to its root without the backslash, e.g. E:\data gives E:\ and then
            // E:; a relative path such as data has an empty root and returns false.
            string root = Path.GetPathRoot(drivePath)?.TrimEnd('\\') ?? string.Empty;
            if (string.IsNullOrEmpty(root))
            {
                return false;
            }

            // Opens the volume as a device, \\.\E: in the example above, with read access and
            // read/write sharing so other open handles on the drive do not block it.
            using (var drive = CreateFile(
                $@"\\.\{root}",
                GENERIC_READ,
                FileShare.ReadWrite,
                IntPtr.Zero,
                OPEN_EXISTING,
                0,
                IntPtr.Zero))
            {
                if (drive.IsInvalid)
                {
                    // A drive that cannot be opened is reported as writable rather than raising an
                    // error.
                    return false;
                }

                bool result = DeviceIoControl(
                    drive,
                    IOCTL_DISK_IS_WRITABLE,
                    IntPtr.Zero,
                    0,
                    IntPtr.Zero,
                    0,
                    out _,
                    IntPtr.Zero);

                // The IOCTL signals write protection by failing with ERROR_WRITE_PROTECT; success,
                // or failure for any other reason, yields false.
                if (!result && Marshal.GetLastWin32Error() == ERROR_WRITE_PROTECT)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 指定したドライブがシステムドライブかを調べる
        /// </summary>
        /// <param name="targetDrive">チェックするドライブのパス</param>
        /// <returns>システムドライブならtrue</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsSystemDrive(string targetDrive)
        {
            if (string.IsNullOrWhiteSpace(targetDrive))
            {
                return false;
            }
            string systemDrive = GetSystemDrivePath();
            // GetPathRoot lets any path on the drive count: c:\Windows becomes c:\ and matches C:\
            // ignoring case, and a bare C: gets its backslash added below.
            string targetDrivePath = (Path.GetPathRoot(targetDrive) ?? string.Empty);
            if (!targetDrivePath.EndsWith("\\"))
            {
                targetDrivePath += "\\";
            }

            return string.Equals(systemDrive, targetDrivePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 指定したドライブがシステムドライブかを調べる
        /// </summary>
        /// <param name="targetDrive">チェックするドライブのパス</param>
        /// <returns>システムドライブならtrue</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsSystemDriveStrict(string targetDrive)
        {
            if (string.IsNullOrWhiteSpace(targetDrive))
            {
                return false;
            }
            string systemDrive = GetSystemDrivePath();
            // Without GetPathRoot only the drive itself matches: C: or C:\ becomes C:\, but
            // C:\Windows becomes C:\Windows\ and does not match.
            string targetDrivePath = targetDrive;
            if (!targetDrivePath.EndsWith("\\"))
            {
                targetDrivePath += "\\";
            }

            return string.Equals(systemDrive, targetDrivePath, StringComparison.OrdinalIgnoreCase);
        }

        private static readonly object s_SystemDriveLetterLock = new();
        /// <summary>
        /// Empty until the first GetSystemDrivePath call fills it, and never reset afterwards.
        /// </summary>
        private static string s_SystemDriveLetter = "";

        /// <summary>
        /// システムドライブパスを取得する
        /// </summary>
        /// <returns>システムドライブパス</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetSystemDrivePath()
        {
            // The lock makes concurrent first callers compute the root only once.
            lock (s_SystemDriveLetterLock)
            {
                if (string.IsNullOrEmpty(s_SystemDriveLetter))
                {
                    try
                    {
                        string sysDir = System.Environment.SystemDirectory;
                        // Falls back to C:\ when GetPathRoot returns null, and the catch below
                        // does the same when reading the directory throws.
                        string systemDrive = Path.GetPathRoot(sysDir) ?? "C:\\"; // C:\ で返ってくる

                        s_SystemDriveLetter = systemDrive;
                    }
                    catch (Exception)
                    {
                        s_SystemDriveLetter = "C:\\";
                    }
                }
            }

            return s_SystemDriveLetter;
        }
    }
}
