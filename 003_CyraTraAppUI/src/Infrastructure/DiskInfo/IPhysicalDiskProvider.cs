/*
 * Abstracts listing the machine's physical disks, which are returned as a read-only list of
 * PhysicalDiskInfo entries.
 */
using CyraTra.AppUI.Services.DiskInfo.Models;
using System.Collections.Generic;
using System.Management;

namespace CyraTra.AppUI.Infrastructure.DiskInfo
{
    /// <summary>
    /// 物理ディスク列挙の抽象
    /// </summary>
    public interface IPhysicalDiskProvider
    {
        IReadOnlyList<PhysicalDiskInfo> GetPhysicalDisks();
    }
}
