namespace CyraTra.Common.Util.VelneVan.Util
{
    public class DriveInfoModel
    {
        /// <summary>
        /// Disk kinds as the restore's disk list reports them.
        /// </summary>
        public static class DriveTypeEnum
        {
            public const int FIXED = 0;
            public const int REMOVABLE = 1;
            public const int UNKNOWN = 2;
        }
    }
}
