// Stand-in for the CommunityToolkit.WinUI package (not served here): only the member the code
// calls, DispatcherQueue.EnqueueAsync, which runs the action on the queue's thread and completes
// when it has run.
using Microsoft.UI.Dispatching;
using System;
using System.Threading.Tasks;

namespace CommunityToolkit.WinUI;

public static class DispatcherQueueExtensions
{
    public static Task EnqueueAsync(this DispatcherQueue dispatcher, Action function, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
    {
        if (dispatcher.HasThreadAccess)
        {
            function();
            return Task.CompletedTask;
        }
        var done = new TaskCompletionSource();
        if (!dispatcher.TryEnqueue(priority, () =>
        {
            try
            {
                function();
                done.SetResult();
            }
            catch (Exception e)
            {
                done.SetException(e);
            }
        }))
        {
            done.SetException(new InvalidOperationException("The DispatcherQueue is shut down."));
        }
        return done.Task;
    }
}
