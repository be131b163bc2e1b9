/*
 * Wraps one backup file row for restore, adding a target size and two log strings to the inherited
 * RestoreTarget members.
 */
using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using dbFile = CyraTra.Common.DB.Backup.File;

namespace CyraTra.Restore.Models.Internal
{
    public class RestoreFileItem: RestoreTarget
    {
        public RestoreFileItem(dbFile fileItem) : base(fileItem)
        {
        }

        /// <summary>
        /// A file row with no directory id reports -1, and one with no hash reports "0", so these
        /// getters never return null.
        /// </summary>
        public long DirectoryId => FileItem.DirectoryId ?? -1;
        public string Hash => FileItem.Hash ?? "0";

        public long? RestoreTargetFileSize { get; set; }

        /// <summary>
        /// The short form leaves out FromPath, Hash and the real and original paths, which ToString
        /// includes.
        /// </summary>
        public string ToShortString()
        {
            return $"RestoreFileItem.ToShortString(): [Id ={file_id}, DirId={DirectoryId}, DirName={DirectoryName}, ToPath={ToPath}, ExtId={FileItem.ExtensionId}, Size={Size}, RestoreTargetFileSize={RestoreTargetFileSize}, LWTimeFT={LastWriteTimeFT}, TakenDateFT={FileItem.TakenDateFT}]";
        }

        public string ToString()
        {
            return $"RestoreFileItem.ToString(): [Id ={file_id}, DirId={DirectoryId}, DirName={DirectoryName}, FromPath={FromPath}, ToPath={ToPath}, RealPath={FileItem.RealPath}, OriginalPath={FileItem.OriginalPath}, ExtId={FileItem.ExtensionId}, Hash={Hash}, Size={Size}, RestoreTargetFileSize={RestoreTargetFileSize}, LWTimeFT={LastWriteTimeFT}, TakenDateFT={FileItem.TakenDateFT}]";
        }
    }
}
