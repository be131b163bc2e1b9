using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using CyraTra.AppUI.Services.DiskInfo.DiskInfoHelper;
using CyraTra.AppUI.Services.DiskInfo.Enums;
using CyraTra.AppUI.Services.DiskInfo.Models;

namespace CyraTra.AppUI.Infrastructure.DiskInfo.DiskInfoHelper
{
    /// <summary>
    /// Helper class for retrieving comprehensive physical disk and logical drive information.
    /// Combines WMI queries with Win32 APIs to provide detailed disk information including
    /// file system type, free space, total size, and other attributes.
    /// </summary>
    public static class DiskInfoHelper
    {
        /// <summary>
        /// Cached logical drive types for efficient lookup
        /// </summary>
        private static readonly Lazy<Dictionary<string, uint>> _logicalDriveTypes = 
            new Lazy<Dictionary<string, uint>>(() => GetLogicalDriveTypes());

        /// <summary>
        /// Gets comprehensive information about all physical disks and their logical drives.
        /// Returns detailed information including DeviceId, Model, Index, and a collection 
        /// of logical drives with their file system type, total size, and free space in bytes.
        /// Also includes local drives that are not associated with physical disks
        /// (SUBST drives, RAM disks, etc.).
        /// </summary>
        /// <returns>A read-only list of <see cref="PhysicalDiskInfo"/> objects.</returns>
        public static IReadOnlyList<PhysicalDiskInfo> GetPhysicalDisks()
        {
            // 1. Get physical disks data
            var physicalDisksData = GetPhysicalDisksData();

            // 2. Get partitions data
            var partitionsData = GetPartitionsData();

            // 3. Get logical disks data
            var logicalDisksData = GetLogicalDisksData();

            // 4. Get BitLocker status data
            var bitLockerStatuses = GetBitLockerStatuses();

            // 5. Build mapping: DiskIndex -> List<PartitionDeviceID>
            var diskToPartitionMap = BuildDiskToPartitionMap(partitionsData);

            // 6. Build mapping: PartitionDeviceID -> List<LogicalDeviceID>
            var partitionToLogicalMap = BuildPartitionToLogicalMap();

            // processedDrives holds letters without the colon ("C"), matching the trimming done in
            // AddVirtualDrives.
            var result = new List<PhysicalDiskInfo>();
            var processedDrives = new HashSet<string>();

            // 7. Iterate over physical disks
            foreach (var (diskIndex, deviceId, model) in physicalDisksData)
            {
                var physicalDisk = new PhysicalDiskInfo
                {
                    DeviceId = deviceId,
                    Model = model,
                    Index = diskIndex,
                    WritableStatus = Win32Native.GetWritableStatus(deviceId, out var lastError),
                    LastError = lastError
                };

                // 8. Get partitions for this disk
                if (diskToPartitionMap.TryGetValue(diskIndex, out var partitionIds))
                {
                    // A partition with no mapped logical drive adds nothing, so a disk can end up
                    // with an empty LogicalDrives list but is still listed.
                    foreach (var partitionId in partitionIds)
                    {
                        // 9. Get logical drives for this partition
                        if (partitionToLogicalMap.TryGetValue(partitionId, out var logicalIds))
                        {
                            foreach (var logicalId in logicalIds)
                            {
                                // Only drives returned by the DriveType=3 query are attached;
                                // removable or network volumes mapped to a partition are skipped
                                // here.
                                if (logicalDisksData.TryGetValue(logicalId, out var logicalData))
                                {
                                    // 10. Create LogicalDriveInfo with all parameters
                                    var logicalDrive = CreateLogicalDriveInfo(logicalId, logicalData, bitLockerStatuses);
                                    physicalDisk.LogicalDrives.Add(logicalDrive);
                                    processedDrives.Add(logicalId.TrimEnd(':'));
                                }
                            }
                        }
                    }
                }

                result.Add(physicalDisk);
            }

            // 11. Add virtual drives (not associated with physical disks)
            AddVirtualDrives(result, logicalDisksData, processedDrives, bitLockerStatuses);

            return result;
        }

        /// <summary>
        /// Gets a user-friendly description for a virtual drive based on its type.
        /// </summary>
        /// <param name="driveLetter">The drive letter in format "C:"</param>
        /// <returns>A descriptive string for the virtual drive type</returns>
        private static string GetVirtualDriveType(string driveLetter)
        {
            // Keys are "C:" with the colon, compared case-insensitively; letters missing from the
            // cached map fall back to "Virtual Drive".
            if (_logicalDriveTypes.Value.TryGetValue(driveLetter, out var driveType))
            {
                return driveType switch
                {
                    0 => "Unknown Drive",
                    1 => "No Root Directory",
                    2 => "Removable Drive", 
                    3 => "Local Drive (subst)",
                    4 => "Network Drive",
                    5 => "CD-ROM",
                    6 => "RAM Disk",
                    _ => "Virtual Drive"
                };
            }
            return "Virtual Drive";
        }

        /// <summary>
        /// The cache is built once per process, so drives added later read as "Virtual Drive" until
        /// restart.
        /// </summary>
        private static Dictionary<string, uint> LogicalDriveTypes => _logicalDriveTypes.Value;

        private static Dictionary<string, uint> GetLogicalDriveTypes()
        {
            var driveTypes = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);
            
            try
            {
                // A WMI failure leaves the map empty, and every virtual drive is then labelled
                // "Virtual Drive".
                using var searcher = new ManagementObjectSearcher("SELECT DeviceID, DriveType FROM Win32_LogicalDisk");
                foreach (ManagementObject obj in searcher.Get().Cast<ManagementObject>())
                {
                    string deviceId = (string)obj["DeviceID"];
                    uint driveType = Convert.ToUInt32(obj["DriveType"]);
                    driveTypes[deviceId] = driveType;
                }
            }
            catch
            {
                // На случай если WMI запрос не выполнится
            }
            
            return driveTypes;
        }

        private static List<(uint Index, string DeviceID, string Model)> GetPhysicalDisksData()
        {
            var disks = new List<(uint Index, string DeviceID, string Model)>();

            // Index and DeviceID are cast directly, so a null value throws and aborts the whole
            // enumeration; only Model tolerates null.
            using var searcher = new ManagementObjectSearcher("SELECT Index, DeviceID, Model FROM Win32_DiskDrive");
            foreach (ManagementObject obj in searcher.Get().Cast<ManagementObject>())
            {
                disks.Add((
                    (uint)obj["Index"],
                    (string)obj["DeviceID"],
                    obj["Model"] as string ?? string.Empty
                ));
            }

            return disks;
        }

        private static List<(uint DiskIndex, string DeviceId)> GetPartitionsData()
        {
            var partitions = new List<(uint DiskIndex, string DeviceId)>();

            using var searcher = new ManagementObjectSearcher("SELECT DiskIndex, DeviceID FROM Win32_DiskPartition");
            foreach (ManagementObject obj in searcher.Get().Cast<ManagementObject>())
            {
                partitions.Add((
                    (uint)obj["DiskIndex"],
                    (string)obj["DeviceID"]
                ));
            }

            return partitions;
        }

        private static Dictionary<string, (ulong Size, ulong FreeSpace, string FileSystem)> GetLogicalDisksData()
        {
            // Default ordinal comparer, so lookups must use the exact "C:" casing WMI returns.
            var logicalDisks = new Dictionary<string, (ulong Size, ulong FreeSpace, string FileSystem)>();

            // Only local drives (DriveType=3)
            using var searcher = new ManagementObjectSearcher(
                "SELECT DeviceID, Size, FreeSpace, FileSystem FROM Win32_LogicalDisk WHERE DriveType=3");
            
            foreach (ManagementObject obj in searcher.Get().Cast<ManagementObject>())
            {
                var deviceId = (string)obj["DeviceID"];
                // A missing Size or FreeSpace becomes 0 rather than failing, so 0 can mean either
                // unknown or empty.
                logicalDisks[deviceId] = (
                    (obj["Size"] as ulong?) ?? 0,
                    (obj["FreeSpace"] as ulong?) ?? 0,
                    obj["FileSystem"] as string ?? string.Empty
                );
            }

            return logicalDisks;
        }

        private static Dictionary<string, BitLockerStatus> GetBitLockerStatuses()
        {
            var statuses = new Dictionary<string, BitLockerStatus>(StringComparer.OrdinalIgnoreCase);

            try
            {
                // The query needs the BitLocker WMI namespace; without access or support the map
                // stays empty and every drive reports Unknown.
                using var searcher = new ManagementObjectSearcher(
                    new ManagementScope(@"\\.\ROOT\CIMV2\Security\MicrosoftVolumeEncryption"),
                    new ObjectQuery("SELECT DriveLetter, ProtectionStatus, LockStatus FROM Win32_EncryptableVolume"));

                foreach (ManagementObject obj in searcher.Get().Cast<ManagementObject>())
                {
                    var driveLetter = obj["DriveLetter"] as string;
                    if (string.IsNullOrEmpty(driveLetter))
                    {
                        continue;
                    }

                    var protectionStatus = Convert.ToUInt32(obj["ProtectionStatus"]);
                    var lockStatus = Convert.ToUInt32(obj["LockStatus"]);

                    // ProtectionStatus 1 means protected; LockStatus 0 means unlocked. Any other
                    // protection value maps to Unknown.
                    statuses[driveLetter] = protectionStatus switch
                    {
                        0 => BitLockerStatus.NotEncryptedOrUnsupported,
                        1 => lockStatus == 0 ? BitLockerStatus.EncryptedUnlocked : BitLockerStatus.EncryptedLocked,
                        _ => BitLockerStatus.Unknown
                    };
                }
            }
            catch
            {
                // Ignore WMI errors (e.g., BitLocker not supported)
            }

            return statuses;
        }

        private static Dictionary<uint, List<string>> BuildDiskToPartitionMap(List<(uint DiskIndex, string DeviceId)> partitions)
        {
            return partitions
                .GroupBy(p => p.DiskIndex)
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(p => p.DeviceId).ToList()
                );
        }

        /// <summary>
        /// Keys are partition DeviceIDs such as "Disk #0, Partition #1", matching those from
        /// Win32_DiskPartition.
        /// </summary>
        private static Dictionary<string, List<string>> BuildPartitionToLogicalMap()
        {
            var map = new Dictionary<string, List<string>>();

            using var searcher = new ManagementObjectSearcher(
                "SELECT Antecedent, Dependent FROM Win32_LogicalDiskToPartition");

            foreach (ManagementObject obj in searcher.Get().Cast<ManagementObject>())
            {
                var partitionDeviceId = ExtractDeviceId(obj["Antecedent"]?.ToString());
                var logicalDeviceId = ExtractDeviceId(obj["Dependent"]?.ToString());

                if (!string.IsNullOrEmpty(partitionDeviceId) && !string.IsNullOrEmpty(logicalDeviceId))
                {
                    // One partition may host several logical drives, so its IDs are gathered into
                    // a list.
                    if (!map.ContainsKey(partitionDeviceId))
                    {
                        map[partitionDeviceId] = new List<string>();
                    }
                    map[partitionDeviceId].Add(logicalDeviceId);
                }
            }

            return map;
        }

        private static string ExtractDeviceId(string reference)
        {
            if (string.IsNullOrEmpty(reference))
            {
                return string.Empty;
            }

            // References have format: \\COMPUTER\ROOT\CIMV2:Win32_DiskPartition.DeviceID="Disk #0, Partition #1"
            // We need to extract only DeviceID
            var parts = reference.Split('=');
            // Splits on the first '=', so a DeviceID that itself contains '=' would be cut short.
            // Example: ...DeviceID="C:" gives C:.
            if (parts.Length > 1)
            {
                return parts[1].Trim('"');
            }

            return string.Empty;
        }

        private static LogicalDriveInfo CreateLogicalDriveInfo(
            string driveLetter, 
            (ulong Size, ulong FreeSpace, string FileSystem) data,
            Dictionary<string, BitLockerStatus> bitLockerStatuses)
        {
            // Get writable status via Win32 API
            var writableStatus = Win32Native.GetWritableStatus(@"\\.\" + driveLetter, out var lastError);

            // Get BitLocker status
            var bitLockerStatus = bitLockerStatuses.TryGetValue(driveLetter, out var status)
                ? status
                : BitLockerStatus.Unknown;

            return new LogicalDriveInfo
            {
                DriveLetter = driveLetter,
                SizeBytes = data.Size,
                FreeBytes = data.FreeSpace,
                FileSystem = data.FileSystem,
                WritableStatus = writableStatus,
                LastError = lastError,
                BitLockerStatus = bitLockerStatus
            };
        }

        /// <summary>
        /// Adds local drives that are not associated with physical disks (SUBST, RAM disk, etc.)
        /// </summary>
        private static void AddVirtualDrives(
            List<PhysicalDiskInfo> result,
            Dictionary<string, (ulong Size, ulong FreeSpace, string FileSystem)> logicalDisks,
            HashSet<string> processedDrives,
            Dictionary<string, BitLockerStatus> bitLockerStatuses)
        {
            // Virtual disks are numbered 900, 901, ... in dictionary order, which can differ
            // between calls; the index is not a stable identifier.
            var virtualDiskIndex = 900u; // Start from high numbers to avoid conflicts

            foreach (var (driveLetter, data) in logicalDisks)
            {
                var cleanDriveLetter = driveLetter.TrimEnd(':');
                
                // Skip if this drive was already processed in physical disks
                if (processedDrives.Contains(cleanDriveLetter))
                {
                    // Anything already attached to a physical disk is skipped so no drive is
                    // listed twice.
                    continue;
                }

                // Create a virtual "physical disk" for this logical drive
                var virtualDisk = new PhysicalDiskInfo
                {
                    DeviceId = $"VIRTUAL_{cleanDriveLetter}",
                    Model = GetVirtualDriveType(driveLetter),
                    Index = virtualDiskIndex++,
                    WritableStatus = WritableStatus.Writable, // Virtual drives are usually writable
                    LastError = null
                };

                var logicalDrive = CreateLogicalDriveInfo(driveLetter, data, bitLockerStatuses);
                virtualDisk.LogicalDrives.Add(logicalDrive);
                result.Add(virtualDisk);
            }
        }
    }
}
