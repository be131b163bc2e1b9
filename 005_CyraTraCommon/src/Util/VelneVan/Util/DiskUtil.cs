using BackupDirectory = CyraTra.Common.DB.Backup.Directory;

namespace CyraTra.Common.Util.VelneVan.Util
{
    public static class DiskUtil
    {
        /// <summary>
        /// t_directory.directory_type of the backup database.
        /// </summary>
        public enum BackupDirTypeEnum : long
        {
            FolderUnitSelection = BackupDirectory.DirectoryTypeEnum.Other,
            DesktopUnit = BackupDirectory.DirectoryTypeEnum.Desktop,
            DocumentUnit = BackupDirectory.DirectoryTypeEnum.Document,
            PictureUnit = BackupDirectory.DirectoryTypeEnum.Picture,
            VideoUnit = BackupDirectory.DirectoryTypeEnum.Video,
            MusicUnit = BackupDirectory.DirectoryTypeEnum.Music,
            CustomRestore = BackupDirectory.DirectoryTypeEnum.Download,
        }
    }
}
