/*
 * Reads one detail column of a file through the Windows Shell, using late-bound COM, and turns the
 * taken-date column into a UTC DateTime. InitShellObj resolves the Shell.Application type under a
 * lock and caches it until DisposeShellObj clears it. GetFileProp creates a new shell object on
 * every call, opens the file's directory as a Folder, parses the file name into a FolderItem,
 * reads the column text, and releases those COM objects in its finally block. GetTakenDateUtc
 * calls GetFileProp and pauses briefly after every run of counted calls.
 */
using Microsoft.Win32;
using Shell32;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace CyraTra.Backup
{
    public class ShellAppUtil
    {
        /// <summary>
        /// Counts calls to GetTakenDateUtc since its last pause; it rises to INTERVAL_COUNT and is
        /// then reset to zero.
        /// </summary>
        private static uint s_TakenDateCount = 0;
        /// <summary>
        /// True only after the ProgID has resolved to a type; s_Lock guards it together with
        /// s_ShellType.
        /// </summary>
        private static bool s_IsInitShell = false;
        private static readonly object s_Lock = new();
        private static System.Type? s_ShellType;
        /// <summary>
        /// 撮影日属性
        /// </summary>
        private const int PROP_INDEX_TAKEN_DATE = 12;
        /// <summary>
        /// 間隔カウント
        /// </summary>
        private const uint INTERVAL_COUNT = 20;
        /// <summary>
        /// Sleep時間[ms]
        /// </summary>
        private const int SLEEP_TIME_MS = 32;
        /// <summary>
        /// DOS デバイスパスのプレフィックス
        /// </summary>
        public const string DOS_DEVICE_PATH_PREFIX = @"\\?\";
        /// <summary>
        /// DOS デバイスパスのプレフィックス
        /// </summary>
        public const string DOS_DEVICE_PATH_PREFIX_DOT = @"\\.\";



        /// <summary>
        /// ShellObjの初期化
        /// </summary>
        public static void InitShellObj()
        {
            // The lock makes the check and the assignment one step, so concurrent callers resolve
            // the type at most once per initialisation.
            lock (s_Lock)
            {
                if (s_IsInitShell)
                {
                    return;
                }

                try
                {
                    s_ShellType = System.Type.GetTypeFromProgID("Shell.Application");
                    // When the ProgID is not registered, GetTypeFromProgID returns null, so the
                    // flag stays false and the next call tries again.
                    if (s_ShellType != null)
                    {
                        s_IsInitShell = true;
                    }
                }
                catch (System.Exception)
                {
                    // An exception also leaves the flag false, so a later call retries the lookup.
                    return;
                }
            }
        }

        /// <summary>
        /// ShellObjの終了
        /// </summary>
        public static void DisposeShellObj()
        {
            lock (s_Lock)
            {
                try
                {
                    // Clearing the flag makes the next InitShellObj resolve the type again, so
                    // GetFileProp can still be used after this call.
                    s_IsInitShell = false;
                    if (s_ShellType != null)
                    {
                        s_ShellType = null;
                    }
                }
                catch (System.Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// DOS デバイスパスのプレフィックスを除いたパスの取得
        /// </summary>
        public static string GetNonDOSDevicePath(String Path)
        {
            // Example: "\\?\C:\photos" becomes "C:\photos". A path with neither prefix is returned
            // unchanged.
            if (Path.StartsWith(DOS_DEVICE_PATH_PREFIX))
            {
                return Path.Substring(DOS_DEVICE_PATH_PREFIX.Length);
            }
            else if (Path.StartsWith(DOS_DEVICE_PATH_PREFIX_DOT))
            {
                return Path.Substring(DOS_DEVICE_PATH_PREFIX_DOT.Length);
            }
            else
            {
                return Path;
            }
        }

        /// <summary>
        /// ファイルプロパティー情報の取得
        /// </summary>
        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        public static String? GetFileProp(String FilePath, int PropIndex)
        {
            // These are declared outside the try block so that the finally block can release
            // whichever of them were created.
            Shell32.Folder objFolder = null;
            Shell32.FolderItem objFile = null;
            object shell = null;

            try
            {
                InitShellObj();
                if (s_ShellType != null)
                {
                    // Each call makes its own shell instance and releases it in finally, so the
                    // instance is never kept between calls.
                    shell = Activator.CreateInstance(s_ShellType);
                    if (shell != null)
                    {
                        // For a root path, GetDirectoryName returns null, GetNonDOSDevicePath then
                        // throws, and the catch below makes the method return null.
                        var dir = GetNonDOSDevicePath(System.IO.Path.GetDirectoryName(FilePath));
                        // The shell object is only known as object here, so NameSpace is called
                        // late-bound through reflection and the result is cast to the dispatch
                        // interface.
                        objFolder = (Shell32.Folder)shell.GetType().InvokeMember("NameSpace", System.Reflection.BindingFlags.InvokeMethod, null, shell, new object[] { dir }, null);

                        if (objFolder != null)
                        {
                            // ParseName expects a name relative to this folder, so only the file
                            // name part is passed.
                            objFile = (Shell32.FolderItem)objFolder.ParseName(System.IO.Path.GetFileName(FilePath));

                            if (objFile != null)
                            {
                                var strInfo = objFolder.GetDetailsOf(objFile, PropIndex);

                                if (!string.IsNullOrEmpty(strInfo))
                                {
                                    // Trims the text and removes the Unicode directional marks
                                    // U+200E and U+200F, which would otherwise be mixed into the
                                    // text given to DateTime.Parse.
                                    var span = strInfo.AsSpan().Trim();
                                    var sb = new StringBuilder(span.Length);
                                    foreach (var ch in span)
                                    {
                                        if (ch != (char)0x200E && ch != (char)0x200F)
                                        {
                                            sb.Append(ch);
                                        }
                                    }
                                    return sb.ToString();
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
                // Any failure in the COM calls ends up returning null below.
                ;
            }
            finally
            {
                if (shell != null)
                {
                    Marshal.ReleaseComObject(shell);
                }

                if (objFile != null)
                {
                    Marshal.ReleaseComObject(objFile);
                }

                if (objFolder != null)
                {
                    Marshal.ReleaseComObject(objFolder);
                }

            }

            // Reached when any step gives null or empty text, or when a step throws.
            return null;
        }


        /// <summary>
        /// 撮影日時の取得
        /// </summary>
        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        public static DateTime? GetTakenDateUtc(string filePath)
        {
            // スリープ間隔チェック
            if (INTERVAL_COUNT > s_TakenDateCount)
            {
                s_TakenDateCount++;
            }
            else
            {
                // Trace: calls one to twenty raise the count from 0 to 20, and the twenty-first
                // call sleeps SLEEP_TIME_MS and resets it. That is one pause per 21 calls.
                Thread.Sleep(SLEEP_TIME_MS);

                s_TakenDateCount = 0;
            }

            // プロパティー取得
            string? takenDateStr = GetFileProp(filePath, PROP_INDEX_TAKEN_DATE);
            if (takenDateStr != null)
            {
                // Uses the current culture. Text without an offset is taken as local time and
                // converted to UTC, so 09:00 in a UTC+9 zone becomes 00:00 UTC. Text that cannot
                // be parsed throws FormatException to the caller.
                return DateTime.Parse(takenDateStr, null, 
                                            System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeLocal);
            }

            return null;
        }


        public ShellAppUtil() { }




    }
}
