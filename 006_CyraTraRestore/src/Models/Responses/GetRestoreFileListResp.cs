/*
 * Answers a file list request with a result code, the backup's folders and their files, the backup
 * disks found, and several drive names. Folders nest as RestoreFolderEntity objects that each hold
 * RestoreFileEntity items. DiskInfo describes one volume with its password state and question.
 */
using System.Collections.Generic;

namespace CyraTra.Restore.Models.Responses
{
    public class GetRestoreFileListResp: BaseResponse
    {
        /// <summary>
        /// Holds one of the ResultCode values 0 to 3; a new response starts at 0, which is Success.
        /// </summary>
        public int Result { get; set; }
        public bool IsFinish { get; set; }
        public bool IsSystemDrive { get; set; }
        /// <summary>
        /// Unlike the other strings here, SystemSku has no default and stays null until set.
        /// </summary>
        public string SystemSku { get; set; }
        public List<RestoreFolderEntity> Folder { get; set; } = new List<RestoreFolderEntity>();
        public List<DiskInfo> BackupDisk { get; set; } = new List<DiskInfo>();
        public string DatabaseDrive { get; set; } = string.Empty;
        public string InitiallyDisplayDrive { get; set; } = string.Empty;
        public string TargetDisk { get; set; } = string.Empty;
        public string BackupSourceVolume { get; set; } = string.Empty;
        public static class ResultCode
        {
            public const int Success = 0;
            public const int PasswordIncorrect = 1;
            public const int ServiceDBError = 2;
            public const int Error = 3;
        }

        /// <summary>
        /// The names the restore services give the ResultCode values.
        /// </summary>
        public static class ResultInfo
        {
            /// <summary>
            /// Each alias equals a ResultCode constant, so Wrong_Password and PasswordIncorrect are
            /// both 1, and either name matches the same Result.
            /// </summary>
            public const int Success = ResultCode.Success;
            public const int Wrong_Password = ResultCode.PasswordIncorrect;
            public const int NoData = ResultCode.ServiceDBError;
            public const int Critical = ResultCode.Error;
        }

        /// <summary>
        /// This is a separate 0 to 2 numbering, not tied to the result codes.
        /// </summary>
        public static class StatusEnum
        {
            public const int LocalDisk = 0;
            public const int MobileDisk = 1;
            public const int UnknownDisk = 2;
        }

    }
    public class DiskInfo
    {
        public string DiskVolumn { get; set; } = string.Empty;
        public int DiskType { get; set; }
        public bool isNowUseVolumn { get; set; }
        public string BackupUserSid { get; set; } = string.Empty;
        public bool HasPassword { get; set; }
        public string Question { get; set; } = string.Empty;
    }

    public class RestoreFolderEntity
    {
        /// <summary>
        /// FolderName and DirectoryPath have no default and stay null until set, unlike the File
        /// list, which starts empty.
        /// </summary>
        public string FolderName { get; set; }
        public bool IsComplete { get; set; }
        public List<RestoreFileEntity> File { get; set; } = new List<RestoreFileEntity>();
        public long? FolderType { get; set; }
        public string DirectoryPath { get; set; }

    }

    public class RestoreFileEntity
    {
        public long FileId { get; set; }
        public string FileRealPath { get; set; }
        public long FileSize { get; set; }
    }
}
