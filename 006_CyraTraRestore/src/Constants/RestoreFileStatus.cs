using CyraTra.Common.DB.Service;

namespace CyraTra.Restore.Constants
{
    /// <summary>
    /// A restored file's status: the codes of RestoreTarget.StatusEnum.
    /// </summary>
    public static class RestoreFileStatus
    {
        public const long FILESTATE_SUCCESSFUL = RestoreTarget.StatusEnum.RestoreComplete;
        public const long FILESTATE_FAILED = RestoreTarget.StatusEnum.RestoreFaile;
        public const long FILESTATE_LOCKED = RestoreTarget.StatusEnum.OverwriteFaile;
    }
}
