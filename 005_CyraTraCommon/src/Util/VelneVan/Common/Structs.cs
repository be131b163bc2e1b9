using static CyraTra.Common.Util.VelneVan.Common.Defines;

namespace CyraTra.Common.Util.VelneVan.Common
{
    /// <summary>
    /// ディスク上のデータ情報に関する構造体
    /// </summary>
    public struct SSDSmartInfo
    {
        /// <summary>
        /// NVMe SMARTのCritical Warning
        /// </summary>
        public long SeperateCriticalWarning;

        /// <summary>
        /// NVMe SMARTのComposite Temperature
        /// </summary>
        public long SeperateTemperature;

        /// <summary>
        /// NVMe SMARTの予備領域(%)
        /// </summary>
        public long SeperateAvailableSpare;

        /// <summary>
        /// NVMe SMARTの予備領域の正島地
        /// </summary>
        public long SeperateAvailableSpareThreshold;

        /// <summary>
        /// NVMe SMARTのNANDフラッシュメモリセルの摩耗量(%)
        /// </summary>
        public long SeperatePercentageUsed;

        /// <summary>
        /// NVMe SMARTのData Units Read
        /// </summary>
        public long SeperateDataUnitsRead;

        /// <summary>
        /// NVMe SMARTのData Units Written
        /// </summary>
        public long SeperateDataUnitsWritten;

        /// <summary>
        /// NVMe SMARTのHost Read Commands
        /// </summary>
        public long SeperateHostReadCommands;

        /// <summary>
        /// NVMe SMARTのHost Write Commands
        /// </summary>
        public long SeperateHostWriteCommands;

        /// <summary>
        /// NVMe SMARTのController Busy Time
        /// </summary>
        public long SeperateControllerBusyTime;

        /// <summary>
        /// NVMe SMARTのPower Cycle
        /// </summary>
        public long SeperatePowerCycles;

        /// <summary>
        /// NVMe SMARTのPower On Hours
        /// </summary>
        public long SeperatePowerOnHours;

        /// <summary>
        /// NVMe SMARTのUnsafe Shutdowns
        /// </summary>
        public long SeperateUnsafeShutdowns;

        /// <summary>
        /// NVMe SMARTの誤り訂正不可能なデータエラーのイベント数(回)
        /// </summary>
        public long SeperateMediaErrors;

        /// <summary>
        /// NVMe SMARTのError Log Entries
        /// </summary>
        public long SeperateNumberOfErrors;
    }

    /// <summary>
    /// ディスク上のデータ情報に関する構造体
    /// </summary>
    public struct HDDSmartInfo
    {
        /// <summary>
        /// 不良セクタの代替処理数(回)
        /// </summary>
        public long ReallocatedSectorCount;

        /// <summary>
        /// 累積通電時間(時間)
        /// </summary>
        public long PowerOnHoursCount;

        /// <summary>
        /// ヘッドの移動量を元の位置に戻すための処理の累積値(回)
        /// </summary>
        public long CalibrationRetryCount;

        /// <summary>
        /// 累積抹消回数(回)
        /// </summary>
        public long TotalEraseCount;

        /// <summary>
        /// 累積書き込み量（GiB）
        /// </summary>
        public long LifetimeWritesFromHostGiB;
    }
    /// <summary>
    /// ディスク情報に関する構造体
    /// </summary>
    public struct DiskSmartInfo
    {
        /// <summary>
        /// デバイスIDの番号
        /// </summary>
        public int DeviceIDNo;

        /// <summary>
        /// 対象ディスクのディスクタイプ
        /// </summary>
        public DefDiskInfo.DiskType DiskType;


        /// <summary>
        /// ディスクのシリアル番号
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Both SMART blocks are embedded as value types, so neither is ever null. When the struct
        /// is default-initialised, an unfilled block holds zeros, which cannot be told apart from a
        /// real reading of 0.
        /// </summary>
        public SSDSmartInfo SSDSmartInfo;
        public HDDSmartInfo HDDSmartInfo;
    }

    /// <summary>
    /// システムディスク情報に関する構造体
    /// </summary>
    public struct  SystemDiskInfo
    {
        /// <summary>
        /// ドライブのサイズ
        /// </summary>
        public long totalSpace;

        /// <summary>
        /// ドライブの空き容量
        /// </summary>
        public long freeSpace;

        /// <summary>
        /// ドライブのタイプ
        /// </summary>
        public DefDiskInfo.DiskType diskType;
    }

    /// <summary>
    /// BitLockerドライブ情報に関する構造体
    /// </summary>
    public struct LockedDriveStatus
    {
        /// <summary>
        /// ドライブレター
        /// </summary>
        public string DriveLetter;

        /// <summary>
        /// BitLcokerで作られたドライブかどうか
        /// </summary>
        public bool IsEncryptedDrive;

        /// <summary>
        /// 回復キーやパスワードがないドライブかどうか
        /// </summary>
        public bool IsLockedDrive;
    }
}
