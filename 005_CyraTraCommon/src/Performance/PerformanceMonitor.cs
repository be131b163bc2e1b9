/*
 * Base for Windows performance counter monitors. Start runs Monitoring on a background thread that
 * calls Sampling about once per samplingInterval milliseconds, appending each counter value to a
 * bounded history under locker. GetAverageValue copies that history under the same lock and
 * averages it. Subclasses only have to set counter in their constructor.
 */
using System.Runtime.Versioning;
using System.Diagnostics;

namespace CyraTra.Common.Performance;

[SupportedOSPlatform("windows")]
public abstract class PerformanceMonitor
{
    protected PerformanceCounter counter;
    protected LinkedList<double> history;
    protected object locker;
    protected volatile bool running;
    protected Thread monitoringThread;
    protected int samplingInterval;
    protected int maxHistory;

    public PerformanceMonitor(int samplingInterval, int maxHistoryLength)
    {
        this.samplingInterval = samplingInterval;
        // The history length is given in milliseconds and turned into a sample count, rounded up:
        // 5000 ms at 1000 ms gives 5 samples, 5500 ms gives 6.
        maxHistory = (int)Math.Ceiling((double)maxHistoryLength / samplingInterval);

        history = new LinkedList<double>();
        locker = new object();
        // The thread is created here; Start replaces it with a new one once it has been used.
        monitoringThread = new Thread(Monitoring);
    }

    public void Start()
    {
        // A thread that is still running makes Start a no-op. A thread that has already run is
        // joined and replaced, since a finished Thread cannot be started again.
        if (monitoringThread.ThreadState != System.Threading.ThreadState.Unstarted)
        {
            if (running)
            {
                return;
            }
            monitoringThread.Join();
            monitoringThread = new Thread(Monitoring);
        }
        running = true;
        monitoringThread.Start();
    }

    public void Stop()
    {
        running = false;
        // Interrupt wakes the loop from Sleep so it sees running as false without waiting out the
        // interval.
        monitoringThread.Interrupt();
    }

    public void Monitoring()
    {
        while (running)
        {
            var baseTime = DateTime.UtcNow;
            Sampling();
            var diffTime = DateTime.UtcNow - baseTime;
            // Sleeps only for the rest of the interval: with 1000 ms and a 200 ms sample it sleeps
            // 800 ms. A sample slower than the interval starts the next one at once.
            if (diffTime.TotalMilliseconds < this.samplingInterval)
            {
                try
                {
                    Thread.Sleep(this.samplingInterval - (int)diffTime.TotalMilliseconds);
                }
                catch (ThreadInterruptedException)
                {
                }
            }
        }
    }

    protected virtual void Sampling()
    {
        lock (locker)
        {
            if (counter == null)
            {
                return;
            }
            // Dropping the oldest entry before adding keeps the count at or below maxHistory.
            if (history.Count >= maxHistory)
            {
                history.RemoveFirst();
            }
            var value = counter.NextValue();
            history.AddLast(value);
        }
    }

    public virtual double GetAverageValue()
    {
        // Copying under the lock keeps the summing outside it, so the sampler thread is not held
        // up.
        var copy = new List<double>();
        lock (locker)
        {
            copy.AddRange(history);
        }

        float total = 0;
        foreach (var item in copy)
        {
            var value = (float)item;
            total += value;
        }
        // An empty history averages to 0 instead of dividing by zero.
        return copy.Count == 0 ? 0 : total / copy.Count;
    }
}
