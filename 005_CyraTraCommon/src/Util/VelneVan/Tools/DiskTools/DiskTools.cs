/*
 * Collects SMART data for the machine's NVMe disks and turns it into error flags. GetDiskSmartInfo
 * lists physical disks through the WMI Storage namespace and keeps those on the NVMe bus. It fills
 * each kept disk with SSDTools.GetDiskInfo, and GetDiskError then maps one DiskSmartInfo to a
 * DiskError.
 */
using CyraTra.Common.Util.VelneVan.Common;
using System;
using System.Collections.Generic;
using System.Management;

namespace CyraTra.Common.Util.VelneVan.Tools.DiskTools
{
    public class DiskTools
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Check the error of the disk
        /// </summary>
        /// <param name="newDiskSmartInfo">Disk smart info</param>
        /// <returns>Error info of the disk</returns>
        public static DiskError GetDiskError(DiskSmartInfo newDiskSmartInfo)
        {
            DiskError diskError = new DiskError();

            // The type test comes first, so SSDSmartInfo is read only for SSDs; a value of 100
            // sets SSDPercentageUsedError, while 99 leaves every flag false.
            if ((newDiskSmartInfo.DiskType == Common.Defines.DefDiskInfo.DiskType.SSD) && (newDiskSmartInfo.SSDSmartInfo.SeperatePercentageUsed >= 100))
            {
                diskError.SSDPercentageUsedError = true;
            }

            return diskError;
        }

        /// <summary>
        /// Get Smart Value of disks
        /// </summary>
        public static List<DiskSmartInfo> GetDiskSmartInfo()
        {
            List<DiskSmartInfo> DiskSmartInfo = new List<DiskSmartInfo>();

            // Any failure in the query is logged and the disks gathered so far are returned, so
            // callers get a possibly partial or empty list rather than an exception.
            try
            {
                var scope = new ManagementScope(@"\\localhost\ROOT\Microsoft\Windows\Storage");
                ObjectQuery query = new ObjectQuery("SELECT * FROM MSFT_PhysicalDisk");

                using (var searcher = new ManagementObjectSearcher(scope, query))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        DiskSmartInfo diskSmartInfo = new DiskSmartInfo();

                        int DeviceID = 0;
                        {
                            var obj = mo["DeviceId"];
                            // Disks without a DeviceId are skipped, and a value that does not
                            // parse leaves DeviceID at 0.
                            if (obj == null)
                            {
                                continue;
                            }
                            
                            int.TryParse((string)mo["DeviceId"], out DeviceID);
                        }

                        diskSmartInfo.DeviceIDNo = DeviceID;

                        {
                            var objSerialNumber = mo["SerialNumber"];
                            if (objSerialNumber != null)
                            {
                                string serialNumber = objSerialNumber.ToString();
                                diskSmartInfo.SerialNumber = serialNumber;
                            }
                        }

                        var busType = Common.Defines.DefDiskInfo.BusType.BusTypeUnknown;
                        {
                            var objBusType = mo["BusType"];
                            if (objBusType != null)
                            {
                                // Unboxed as UInt16 first, matching the boxed WMI value, then cast
                                // to the enum.
                                busType = (Common.Defines.DefDiskInfo.BusType)(UInt16)objBusType;
                            }
                        }

                        //HDD is filtered.
                        //SSD (NVMe) only
                        if (busType == Common.Defines.DefDiskInfo.BusType.BusTypeNvme)
                        {
                            // Only NVMe disks reach here and enter the list; disks on any other
                            // bus are dropped.
                            diskSmartInfo.DiskType = Common.Defines.DefDiskInfo.DiskType.SSD;
                            // The number parsed from the WMI DeviceId is what the native reader
                            // receives as the disk index.
                            diskSmartInfo.SSDSmartInfo = SSDTools.GetDiskInfo(DeviceID);
                            DiskSmartInfo.Add(diskSmartInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return DiskSmartInfo;
        }
    }
}
