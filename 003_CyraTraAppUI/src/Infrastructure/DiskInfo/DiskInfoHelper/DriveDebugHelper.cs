/*
 * Fetches the full disk list from DiskInfoHelper, walks every logical drive on every disk, and
 * then checks whether any drive letter starts with D.
 */
using System;
using System.Linq;
using CyraTra.AppUI.Services.DiskInfo.DiskInfoHelper;

namespace CyraTra.AppUI.Infrastructure.DiskInfo.DiskInfoHelper;

public static class DriveDebugHelper
{
    public static void DebugPrintDrives()
    {
        var physicalDisks = DiskInfoHelper.GetPhysicalDisks();

        foreach (var disk in physicalDisks)
        {
            foreach (var drive in disk.LogicalDrives)
            {
            }
        }

        // The D check ignores case and looks across the logical drives of all disks together.
        var hasDDrive = physicalDisks
            .SelectMany(d => d.LogicalDrives)
            .FirstOrDefault(l => l.DriveLetter.StartsWith("D", StringComparison.OrdinalIgnoreCase)) is not null;

        if (hasDDrive)
        {
        }
    }
}
