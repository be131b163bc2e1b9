/*
 * Wraps one backup File record together with the directory name, the source and destination paths
 * and the status used to restore it. Id, size and last write time are read from the wrapped record
 * on every access. The other four values are plain settable properties that this class never fills
 * itself.
 */
using Microsoft.Data.Sqlite;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.Sqlite;
using File = CyraTra.Common.DB.Backup.File;

namespace CyraTra.Common.DB.Service
{
  // 処理対象クラス
  public class RestoreTarget
  {
    // ファイルレコード
    public readonly File FileItem;
    // id
    public long? file_id { get { return FileItem.Id; } }
    // 種別名
    public string? DirectoryName { get; set; }
    // FROMパス
    public string? FromPath { get; set; }
    // TOパス
    public string? ToPath { get; set; }
    // ファイル容量
    public long? Size { get { return FileItem.Size; } }
    // 最終更新日時
    public long? LastWriteTimeFT { get { return FileItem.LastWriteTimeFT; } }
    // ステータス
    public long? status { get; set; }
    #region コンストラクタ
    /// <summary>
    /// fileItem is stored without a null check, so if it is null, file_id, Size, LastWriteTimeFT
    /// and both string methods throw NullReferenceException; status starts as null, not
    /// RestoreWait.
    /// </summary>
    public RestoreTarget(File fileItem) { FileItem = fileItem; }
    #endregion
    //----------------------------------------------------------------------
    public string ToShortString()
    {
      // Leaves out FromPath, RealPath, OriginalPath and Hash but keeps ToPath.
      return $"RestoreTarget.ToShortString(): [Id ={file_id}, DirId={FileItem.DirectoryId}, DirName={DirectoryName}, ToPath={ToPath}, ExtId={FileItem.ExtensionId}, Size={Size}, LWTimeFT={LastWriteTimeFT}, TakenDateFT={FileItem.TakenDateFT}]";
    }

    public override string ToString()
    {
      // Full form: adds FromPath, RealPath, OriginalPath and Hash to what ToShortString prints.
      return $"RestoreTarget.ToString(): [Id ={file_id}, DirId={FileItem.DirectoryId}, DirName={DirectoryName}, FromPath={FromPath}, ToPath={ToPath}, RealPath={FileItem.RealPath}, OriginalPath={FileItem.OriginalPath}, ExtId={FileItem.ExtensionId}, Hash={FileItem.Hash}, Size={Size}, LWTimeFT={LastWriteTimeFT}, TakenDateFT={FileItem.TakenDateFT}]";
    }

    #region Enum項目
    /// <summary>
    /// Status codes 0 to 4: 1 is the only success code, 0 and 2 are waiting states, and 3 and 4 are
    /// failures.
    /// </summary>
    public static class StatusEnum
    {
      // 復元待ち
      public const long RestoreWait = 0;
      // 復元済み
      public const long RestoreComplete = 1;
      // 操作待ち
      public const long OperationWait = 2;
      // 復元失敗
      public const long RestoreFaile = 3;
      // 上書き失敗
      public const long OverwriteFaile = 4;
    }
    #endregion
  }
}
