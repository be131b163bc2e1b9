/*
 * Samples Disk Bytes/sec for the PhysicalDisk counter instance whose name contains the given
 * volume name, using the sampling loop of PerformanceMonitor.
 */
using System.Diagnostics;
using System.Runtime.Versioning;

namespace CyraTra.Common.Performance;

[SupportedOSPlatform("windows")]
public class DiskIoMonitor : PerformanceMonitor
{
    const string CategoryName = "PhysicalDisk";
    const string CounterName = "Disk Bytes/sec";

    public DiskIoMonitor(string volumnName, int samplingInterval, int maxHistoryLength) :
        base(samplingInterval, maxHistoryLength)
    {
        var c = new PerformanceCounterCategory(CategoryName);
        // Matching is a case-insensitive substring test. When several instances match, the last
        // one wins; when none match, counter stays null and Sampling records nothing.
        foreach (var instanceName in c.GetInstanceNames())
        {
            if (instanceName.ToLower().Contains(volumnName.ToLower()))
            {
                counter = new System.Diagnostics.PerformanceCounter(CategoryName, CounterName, instanceName);
            }
        }
    }
}
