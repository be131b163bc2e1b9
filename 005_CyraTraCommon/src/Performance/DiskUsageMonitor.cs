/*
 * Samples % Disk Time for the PhysicalDisk instance whose name contains the given volume name, and
 * remembers that instance name so callers can later ask whether the monitor covers a volume.
 */
using System.Diagnostics;
using System.Runtime.Versioning;

namespace CyraTra.Common.Performance;

[SupportedOSPlatform("windows")]
public class DiskUsageMonitor : PerformanceMonitor
{
    const string CategoryName = "PhysicalDisk";
    const string CounterName = "% Disk Time";
    string instanceName = string.Empty;

    public DiskUsageMonitor(string volumnName, int samplingInterval, int maxHistoryLength) :
        base(samplingInterval, maxHistoryLength)
    {
        var c = new PerformanceCounterCategory(CategoryName);
        foreach (var instanceName in c.GetInstanceNames())
        {
            if (instanceName.ToLower().Contains(volumnName.ToLower()))
            {
                // Only the last matching instance is kept, the same one the counter is built for.
                this.instanceName = instanceName;
                counter = new System.Diagnostics.PerformanceCounter(CategoryName, CounterName, instanceName);
            }
        }
    }

    /// <summary>
    /// Case-insensitive substring test against the stored instance. With no match at construction
    /// the name is empty, so only an empty argument returns true.
    /// </summary>
    public bool HasVolumn(string volumnName)
    {
        if (instanceName.ToLower().Contains(volumnName.ToLower()))
        {
            return true;
        }
        return false;
    }
}
