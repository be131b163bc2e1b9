/*
 * Gathers fixed values used by the disk utilities. These are the location of the native wrapper
 * library, thresholds for judging HDD SMART counts and NVMe SMART values, and enums for bus type,
 * disk type and external-disk writability. It also holds function return codes in unsigned form
 * with signed copies. Everything here is a constant, an enum, or a static readonly value computed
 * once when its class is first used.
 */
namespace CyraTra.Common.Util.VelneVan.Common
{
    /// <summary>
    /// 各種定義値
    /// </summary>
    public static class Defines
    {

        /// <summary>
        /// アプリケーション情報に関する定義
        /// </summary>
        public static class DefAppInfo
        {
            public const string NativeWrapperFileName = "NativeWrapper.dll";
            /// <summary>
            /// Both paths are fixed at type initialization, so the wrapper is expected in the same
            /// directory as the running application.
            /// </summary>
            public static readonly string LibraryInstallPath = AppContext.BaseDirectory;
            public static readonly string NativeWrapperPath = System.IO.Path.Combine(LibraryInstallPath, NativeWrapperFileName);
        }


        /// <summary>
        /// ディスク情報に関する定義
        /// </summary>
        public static class DefDiskInfo
        {
            /// <summary>
            /// 不良セクタ数カウント閾値
            /// </summary>
            public const int ReallocatedSectorCountThreshold = 51;

            /// <summary>
            /// 不良セクタ数加算カウント閾値
            /// </summary>
            public const int ReallocatedSectorAddCountThreshold = 6;

            /// <summary>
            /// 累積利用時間(時間)カウント達成閾値
            /// </summary>
            public const int PowerOnHoursCountThreshold = 10001;

            /// <summary>
            /// 累積書き込み量（GiB）カウント達成閾値
            /// </summary>
            public const int WriteCountThreshold = 1000000000;

            /// <summary>
            /// ヘッドの移動量を元の位置に戻すための処理の累積値閾値
            /// </summary>
            public const int CalibrationRetryCountThreshold = 20;

            /// <summary>
            /// NVMe SMARTの予備領域(%)閾値
            /// </summary>
            public const int SeperateAvailableSpareThreshold = 20;
            
            /// <summary>
            /// NVMe SMARTのNANDフラッシュメモリセルの摩耗量(%)閾値
            /// </summary>
            public const int SeperatePercentageUsedThreshold = 100;
            
            /// <summary>
            /// NVMe SMARTの誤り訂正不可能なデータエラーのイベント数(回)閾値
            /// </summary>
            public const int SeperateMediaErrorsThreshold = 20;
            
            /// <summary>
            /// BitLockerドライブ情報取得の許容回数
            /// </summary>
            public const uint LOCKED_DRIVE_CHECK_RETRY_MAX = 3;

            /// <summary>
            /// DriveInfoのBusTypeに合わせてenumを定義するからコピー
            /// </summary>
            public enum BusType : ushort
            {
                /// <summary>
                /// Members after the first take implicit sequential values, so BusTypeUsb is 7,
                /// BusTypeNvme is 17 and BusTypeMaxReserved is 21. Inserting or reordering a member
                /// shifts every later value.
                /// </summary>
                BusTypeUnknown = 0,
                BusTypeScsi,
                BusTypeAtapi,
                BusTypeAta,
                BusType1394,
                BusTypeSsa,
                BusTypeFibre,
                BusTypeUsb,
                BusTypeRAID,
                BusTypeiScsi,
                BusTypeSas,
                BusTypeSata,
                BusTypeSd,
                BusTypeMmc,
                BusTypeVirtual,
                BusTypeFileBackedVirtual,
                BusTypeSpaces,
                BusTypeNvme,
                BusTypeSCM,
                BusTypeUfs,
                BusTypeMax,
                BusTypeMaxReserved
            }

            /// <summary>
            /// 対象ディスクのディスクタイプ
            /// </summary>
            public enum DiskType
            {
                /// <summary>
                /// 不明
                /// </summary>
                Unkown,
                /// <summary>
                /// SSD
                /// </summary>
                SSD,
                /// <summary>
                /// HDD
                /// </summary>
                HDD
            }

            /// <summary>
            /// 外付けディスクの書き込み可能状態
            /// </summary>
            public enum WritableStatus
            {
                /// <summary>
                /// 取得前で未定状態
                /// </summary>
                Unknown,
                /// <summary>
                /// 書き込み可能
                /// </summary>
                Writable,
                /// <summary>
                /// 書き込み禁止
                /// </summary>
                WriteProtected,
                /// <summary>
                /// 不明なエラーが発生し取得不可
                /// </summary>
                Error,
            }
        }

        /// <summary>
        /// 関数の戻り値定義
        /// </summary>
        public static class DefFuncReturnValue
        {
            public const uint U_ERROR_SUCCESS = 0;
            /// <summary>
            /// Each code has an unsigned form and an int copy, so it can be compared against either
            /// kind of return value.
            /// </summary>
            public const int ERROR_SUCCESS = (int)U_ERROR_SUCCESS;
            public const uint U_ERROR_REDIR_PAUSED = 72;
            /// <summary>
            /// 72 and 87 fit in int, so a plain cast keeps the same number.
            /// </summary>
            public const int ERROR_REDIR_PAUSED = (int)U_ERROR_REDIR_PAUSED;
            public const uint U_ERROR_INVALID_PARAMETER = 87;
            public const int ERROR_INVALID_PARAMETER = (int)U_ERROR_INVALID_PARAMETER;
            public const uint U_FVE_E_LOCKED_VOLUME = 0x80310000;
            /// <summary>
            /// 0x80310000 (2150694912) is above int.MaxValue. The unchecked cast is needed for a
            /// constant conversion to compile, and it wraps to -2144272384.
            /// </summary>
            public const int FVE_E_LOCKED_VOLUME = unchecked((int)U_FVE_E_LOCKED_VOLUME);
        }
    }
}
