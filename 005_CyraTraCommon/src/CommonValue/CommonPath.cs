using CyraTra.Common.Util.DriveHelper;

namespace CyraTra.Common.CommonValue;

/// <summary>
/// データファイルのパスをまとめたクラス
/// </summary>
public static class DataFilePath
{
    /// <summary> バックアップファイルの格納ディレクトリ </summary>
    public const string BackupRootPath = "\\.B3CD3740.61478FC8D1E18";

    /// <summary> 復元ファイル作成ヒントファイルパス  </summary>
    public static readonly string HintFilePath = DriveHelper.GetSystemDrivePath() +
                                                 "ProgramData\\CALTETIX\\DRANOVIOCyraTra\\InitSettings.dat";

}

/// <summary>
/// デバッグ用ファイルのパスをまとめたクラス
/// </summary>
public static class DebugFilePath
{
    /// <summary> LogDirPath   </summary>
    public static readonly string ServiceLogDirPath = DriveHelper.GetSystemDrivePath() +
                                                          "ProgramData\\CALTETIX\\DRANOVIOCyraTra\\Logs";

}
