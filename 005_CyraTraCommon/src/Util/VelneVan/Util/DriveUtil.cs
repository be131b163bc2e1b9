using System.Management;
using System.Runtime.Versioning;
using CyraTra.Common.Util.VelneVan.Common;
using CyraTra.Common.Util.VelneVan.Tools.DiskTools;

namespace CyraTra.Common.Util.VelneVan.Util
{
    public static class DriveUtil
    {
        /// <summary>
        /// システムドライブ ("C:\")
        /// </summary>
        public static string GetSystemDrive()
        {
            return DriveHelper.DriveHelper.GetSystemDrivePath();
        }

        /// <summary>
        /// Ready drives whose letter starts with driveLetter ("" for all), each with its physical
        /// disk (WMI) and that disk's S.M.A.R.T. errors.
        /// </summary>
        [SupportedOSPlatform("windows")]
        public static List<DriveInfoEx> GetPhysicalDriveList(string driveLetter)
        {
            var result = new List<DriveInfoEx>();
            List<DiskSmartInfo> smartInfos = DiskTools.GetDiskSmartInfo();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (!drive.IsReady || !drive.Name.StartsWith(driveLetter, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                var driveEx = new DriveInfoEx(drive.Name);
                string logicalDisk = drive.Name.TrimEnd('\\');
                foreach (ManagementObject partition in new ManagementObjectSearcher(
                    $"ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{logicalDisk}'}} WHERE AssocClass=Win32_LogicalDiskToPartition").Get())
                {
                    foreach (ManagementObject disk in new ManagementObjectSearcher(
                        $"ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{partition["DeviceID"]}'}} WHERE AssocClass=Win32_DiskDriveToDiskPartition").Get())
                    {
                        driveEx.DeviceID = (string)disk["DeviceID"];
                        driveEx.Model = (string)disk["Model"];
                    }
                }
                int index = smartInfos.FindIndex(s => s.DeviceIDNo == driveEx.DeviceIDNo);
                if (index >= 0)
                {
                    driveEx.DiskErrorBySmart = DiskTools.GetDiskError(smartInfos[index]);
                }
                result.Add(driveEx);
            }
            return result;
        }
    }
}
