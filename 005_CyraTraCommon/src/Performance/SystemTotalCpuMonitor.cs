/*
 * Samples % Processor Time for the _Total instance of the Processor category, giving CPU use
 * across all processors, through the PerformanceMonitor sampling loop.
 */
using System.Runtime.Versioning;

namespace CyraTra.Common.Performance;

[SupportedOSPlatform("windows")]
public class SystemTotalCpuMonitor : PerformanceMonitor
{
    const string CategoryName = "Processor";
    const string CounterName = "% Processor Time";
    const string InstanceName = "_Total";

    public SystemTotalCpuMonitor(int samplingInterval, int maxHistoryLength) :
        base(samplingInterval, maxHistoryLength)
    {
        counter = new System.Diagnostics.PerformanceCounter(CategoryName, CounterName, InstanceName);
    }
}
