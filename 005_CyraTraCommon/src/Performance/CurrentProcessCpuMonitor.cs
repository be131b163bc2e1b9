/*
 * Samples % Processor Time of the Process category for the instance named after the current
 * process, using the sampling loop and history of PerformanceMonitor.
 */
using System.Runtime.Versioning;

namespace CyraTra.Common.Performance;

[SupportedOSPlatform("windows")]
public class CurrentProcessCpuMonitor : PerformanceMonitor
{
    const string CategoryName = "Process";
    const string CounterName = "% Processor Time";

    public CurrentProcessCpuMonitor(int samplingInterval, int maxHistoryLength) :
        base(samplingInterval, maxHistoryLength)
    {
        var p = System.Diagnostics.Process.GetCurrentProcess();
        counter = new System.Diagnostics.PerformanceCounter(CategoryName, CounterName, p.ProcessName);
    }
}
