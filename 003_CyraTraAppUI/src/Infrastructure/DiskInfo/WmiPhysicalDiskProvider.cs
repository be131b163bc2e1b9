/*
 * Implements IPhysicalDiskProvider by passing each request straight to the static
 * DiskInfoHelper.GetPhysicalDisks scan.
 */
using CyraTra.AppUI.Services.DiskInfo.Models;
using System.Collections.Generic;

namespace CyraTra.AppUI.Infrastructure.DiskInfo;

public class WmiPhysicalDiskProvider : IPhysicalDiskProvider
{
    public IReadOnlyList<PhysicalDiskInfo> GetPhysicalDisks()
    {
        return DiskInfoHelper.DiskInfoHelper.GetPhysicalDisks();
    }
}
