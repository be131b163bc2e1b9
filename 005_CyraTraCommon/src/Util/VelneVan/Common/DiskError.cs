/*
 * Holds one flag per disk health check, grouped into hard-disk and SSD checks, and reports whether
 * any flag is raised. A new instance has every flag false, and callers such as
 * DiskTools.GetDiskError set the ones that apply.
 */
namespace CyraTra.Common.Util.VelneVan.Common
{
    /// <summary>
    /// Class to save error info of the disk
    /// </summary>
    public class DiskError
    {
        #region HDD
        public bool HDDReallocatedSectorError { get; set; }
        public bool HDDReallocatedSectorAddError { get; set; }
        public bool HDDPowerOnHoursError { get; set; }
        public bool HDDCalibrationRetryAddError { get; set; }
        public bool HDDWriteCountError { get; set; }
        #endregion

        #region SSD
        public bool SSDAvailableSpaceError { get; set; }
        public bool SSDPowerOnHoursError { get; set; }
        public bool SSDWriteCountError { get; set; }
        public bool SSDPercentageUsedError { get; set; }
        public bool SSDMediaandDataIntegrityError { get; set; }
        /// <summary>
        /// All ten flags start false, so an untouched instance reports no error.
        /// </summary>
        public DiskError()
        {
            HDDReallocatedSectorError = false;
            HDDReallocatedSectorAddError = false;
            HDDPowerOnHoursError = false;
            HDDCalibrationRetryAddError = false;
            HDDWriteCountError = false;
            SSDAvailableSpaceError = false;
            SSDPowerOnHoursError = false;
            SSDWriteCountError = false;
            SSDPercentageUsedError = false;
            SSDMediaandDataIntegrityError = false;
        }

        /// <summary>
        /// Returns true as soon as one of the ten flags is set, checking the HDD flags first; it
        /// returns false only when all are clear.
        /// </summary>
        public bool IsAnyError()
        {
            return HDDReallocatedSectorError || HDDReallocatedSectorAddError || HDDPowerOnHoursError ||
                HDDCalibrationRetryAddError || HDDWriteCountError ||
                SSDAvailableSpaceError || SSDPowerOnHoursError || SSDWriteCountError ||
                SSDPercentageUsedError || SSDMediaandDataIntegrityError;
        }
        #endregion
    }
}
