/*
 * Supplies the figures for checking whether a restore destination has room: the allocation unit
 * size for a path, a file size rounded up to whole units, the free space on the drive, and a
 * default restore location read from t_backup_info. Cluster size comes from GetDiskFreeSpace on
 * Windows and from statvfs elsewhere, and both GetClusterSize and GetDriveFreeSpace report most
 * failures as 0 rather than throwing.
 */
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Data.Sqlite;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.Sqlite;

namespace CyraTra.Restore.Managers
{
    /// <summary>
    /// 必要メモリの確保に関するManager
    /// </summary>
    public class MemorySufficientManager : BaseManager
    {
        public MemorySufficientManager(Database db, SqliteTransaction? transaction = null) : base(db, transaction)
        {
        }

        /// <summary>
        /// Windows APIのGetDiskFreeSpaceをインポート
        /// </summary>
        /// <param name="lpRootPathName">ディスクのルートディレクトリのパス</param>
        /// <param name="lpSectorsPerCluster">クラスタ内のセクター数</param>
        /// <param name="lpBytesPerSector">セクターあたりのバイト数</param>
        /// <param name="lpNumberOfFreeClusters">空きクラスタ数</param>
        /// <param name="lpTotalNumberOfClusters">総クラスタ数</param>
        /// <returns>成功した場合はtrue、失敗した場合はfalse</returns>
        [DllImport("kernel32.dll", EntryPoint = "GetDiskFreeSpace", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetDiskFreeSpace(
            string lpRootPathName,
            out uint lpSectorsPerCluster,
            out uint lpBytesPerSector,
            out uint lpNumberOfFreeClusters,
            out uint lpTotalNumberOfClusters
        );

        /// <summary>
        /// Windows 以外: libc の statvfs。結果の構造体は f_bsize (unsigned long) で始まる
        /// </summary>
        [DllImport("libc", EntryPoint = "statvfs", SetLastError = true)]
        private static extern int StatVfs(string path, byte[] buf);

        /// <summary>
        /// ルートフォルダパスからクラスタサイズを取得する
        /// </summary>
        /// <param name="rootPath">取得対象のパス</param>
        /// <returns></returns>
        public uint GetClusterSize(string rootPath)
        {
            // On non-Windows systems the first four bytes of the statvfs result are read as a
            // little-endian uint, and a nonzero return from statvfs yields 0.
            if (!OperatingSystem.IsWindows())
            {
                // f_bsize の下位 32 ビット (リトルエンディアン)。構造体より大きいバッファを渡す
                var buf = new byte[256];
                return StatVfs(rootPath, buf) == 0 ? BitConverter.ToUInt32(buf, 0) : 0;
            }
            if (GetDiskFreeSpace(rootPath, out uint sectorsPerCluster, out uint bytesPerSector, out uint freeClusters, out uint totalClusters))
            {
                // Example: 8 sectors per cluster times 512 bytes per sector gives 4096.
                return sectorsPerCluster * bytesPerSector;
            }
            // 失敗した場合は0を返す、呼び出し元で処理する
            return 0;
        }

        /// <summary>
        /// クラスタサイズを考慮して必要ディスク領域を計算する
        /// </summary>
        /// <param name="fileSize"></param>
        /// <param name="clusterSize"></param>
        /// <returns></returns>
        public long CalculatePhysicalSize(long fileSize, uint clusterSize)
        {
            // Zero or negative sizes need no space. clusterSize must not be 0, the value
            // GetClusterSize returns on failure, because the modulo below would then throw
            // DivideByZeroException.
            if (fileSize <= 0)
            {
                return 0;
            }
            // Example: 5000 bytes with 4096-byte clusters leaves remainder 904, so the result is
            // 5000 + (4096 - 904) = 8192, two full clusters.
            long remainder = fileSize % clusterSize;
            if (remainder == 0)
            {
                // ファイルサイズがクラスタサイズの倍数であれば、そのまま
                return fileSize;
            }
            // ファイルサイズの余りをクラスタサイズから引いて、余り分だけ追加し、切り上げる
            return fileSize + (clusterSize - remainder);
        }

        /// <summary>
        /// ルートフォルダパスから空き容量を取得する
        /// </summary>
        /// <param name="rootPath">取得対象のパス</param>
        /// <returns></returns>
        public long GetDriveFreeSpace(string rootPath)
        {
            try
            {
                // AvailableFreeSpace is the space available to the current user, which can be less
                // than the drive's total free space. A missing drive is rethrown to the caller,
                // while any other failure reads as 0 free bytes.
                DriveInfo drive = new DriveInfo(rootPath);
                return drive.AvailableFreeSpace;
            }
            catch (DriveNotFoundException)
            {
                throw;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 復元先が指定されていない場合の復元先を取得する
        /// </summary>
        /// <returns></returns>
        public string GetDefaultSavePath()
        {
            string defaultSavePath = "";

            // Opens a fresh connection rather than using any transaction given to the constructor,
            // and reads only the row with id 1; when that row is missing, an empty string is
            // returned.
            using (SqliteConnection conn = _db.CreateConnection(SqliteOpenMode.ReadWriteCreate))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = @"SELECT * FROM t_backup_info WHERE id = 1";
                    LogCommand(cmd);
                    using (SqliteDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            BackupInfo backupInfo = new BackupInfo(dr);
                            defaultSavePath = backupInfo.OriginalVolumn;
                        }
                        return defaultSavePath;
                    }
                }
            }
        }
    }
}
