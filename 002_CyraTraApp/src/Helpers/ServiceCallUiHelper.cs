/*
 * Runs gRPC calls to App2Service over a named-pipe channel and turns transport failures into a
 * notice dialog followed by app exit. The Execute and ExecuteAsync overloads first probe the
 * service through EnsureServiceRunning, then create a client and run the caller's delegate.
 * RpcException, IOException and TimeoutException are caught and passed to ShowDialogAsync, after
 * which App.Current.Exit runs unless the failure is a cancellation. ShowDialogAsync logs the
 * failure, resolves a XamlRoot and marshals onto the UI thread through RunOnUiThreadAsync. It
 * holds a process-wide semaphore so only one notice is open at a time. Other exceptions reach the
 * caller unchanged.
 */
using Grpc.Core;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using CyraTra.App.Controls;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace CyraTra.App.Helpers;

/// <summary>
/// Dialog settings for a transport failure. With ShowDialog false the failure is only logged, yet
/// the Execute paths still exit the app.
/// </summary>
internal sealed class ServiceCallUiOption
{
    public bool ShowDialog { get; init; } = true;
    public string Title { get; init; } = "サービスが起動していません";
    public string Message { get; init; } = "LAVIEスマートバックアップのサービス(LAVIEスマートバックアップLibrary)が起動していません。\n数分待ってから、もう一度LAVIEスマートバックアップを起動してください。\nそれでも起動しないときは、パソコンを再起動して数分待ってから、もう一度アプリを起動し直してください。";
    public string OkButtonText { get; init; } = "OK";
}

/// <summary>
/// Outcome of a guarded call. On success Response holds the delegate's result; on a caught
/// transport failure IsSuccess is false and Exception holds the cause.
/// </summary>
internal sealed class ServiceCallResult<T>
{
    public bool IsSuccess { get; init; }
    public T? Response { get; init; }
    public Exception? Exception { get; init; }
}

/// <summary>
/// 直接クライアント生成と gRPC 呼び出しを行う際の共通ヘルパー。
/// RpcException / IOException / TimeoutException時に App.Exit() とダイアログ表示を行う (キャンセルを除く)。
/// ContentDialog の重複表示は抑止する。
/// </summary>
internal static class ServiceCallUiHelper
{
    /// <summary>
    /// Compared with a COMException HResult in IsContentDialogConflict, together with a check of
    /// the message text, to detect an attempt to open a second ContentDialog.
    /// </summary>
    private const int ContentDialogConflictHResult = unchecked((int)0x80000019);
    /// <summary>
    /// Shared by every caller so notices are shown one after another. A second failure waits until
    /// the first dialog closes before opening its own.
    /// </summary>
    private static readonly SemaphoreSlim DialogSemaphore = new SemaphoreSlim(1, 1);
    private static readonly ServiceCallUiOption DefaultOption = new ServiceCallUiOption();

    public static ServiceCallResult<T> Execute<T>(
        RpcChannel channel,
        Func<App2Service.App2ServiceClient, T> action,
        XamlRoot? xamlRoot = null,
        ServiceCallUiOption? option = null)
    {
        try
        {
            EnsureServiceRunning();
            var client = channel.CreateClient<App2Service.App2ServiceClient>();
            return new ServiceCallResult<T>
            {
                IsSuccess = true,
                Response = action(client)
            };
        }
        catch (Exception exception) when (IsTransportException(exception))
        {
            // The synchronous path cannot await, so the dialog is started without waiting and Exit
            // is called once the notice has closed.
            _ = ShowDialogThenExitAsync(exception, xamlRoot, option);
            // Non-transport exceptions are not caught and propagate to the caller. Transport
            // failures end the app after the notice, except a cancellation.
            return new ServiceCallResult<T>
            {
                IsSuccess = false,
                Exception = exception
            };
        }
    }

    public static async Task<ServiceCallResult<T>> ExecuteAsync<T>(
        RpcChannel channel,
        Func<App2Service.App2ServiceClient, Task<T>> action,
        XamlRoot? xamlRoot = null,
        ServiceCallUiOption? option = null)
    {
        try
        {
            // The probe is a blocking call, so this async overload can spend up to the 30-second
            // probe deadline on the calling thread before its first await.
            EnsureServiceRunning();
            var client = channel.CreateClient<App2Service.App2ServiceClient>();
            var response = await action(client);
            return new ServiceCallResult<T>
            {
                IsSuccess = true,
                Response = response
            };
        }
        catch (Exception exception) when (IsTransportException(exception))
        {
            // The dialog is awaited before exiting, so the user sees the notice first. The failed
            // result is still returned, though the app is already shutting down unless the failure
            // was a cancellation.
            await ShowDialogAsync(exception, xamlRoot, option);
            if (!ShouldSuppressDialog(exception))
            {
                App.Current.Exit();
            }
            return new ServiceCallResult<T>
            {
                IsSuccess = false,
                Exception = exception
            };
        }
    }

    public static async Task<bool> ExecuteAsync(
        RpcChannel channel,
        Func<App2Service.App2ServiceClient, Task> action,
        XamlRoot? xamlRoot = null,
        ServiceCallUiOption? option = null)
    {
        try
        {
            EnsureServiceRunning();
            var client = channel.CreateClient<App2Service.App2ServiceClient>();
            await action(client);
            return true;
        }
        catch (Exception exception) when (IsTransportException(exception))
        {
            await ShowDialogAsync(exception, xamlRoot, option);
            if (!ShouldSuppressDialog(exception))
            {
                App.Current.Exit();
            }
            return false;
        }
    }

    public static async Task<ServiceCallResult<T>> ExecuteAsync<T>(
        Func<App2Service.App2ServiceClient, Task<T>> action,
        XamlRoot? xamlRoot = null,
        ServiceCallUiOption? option = null)
    {
        // A fresh channel is opened for each call and disposed only after the awaited call
        // finishes. EnsureServiceRunning opens its own second channel for the probe.
        using var channel = new RpcChannel("sb_pipe_app2service");
        return await ExecuteAsync(channel, action, xamlRoot, option);
    }

    public static ServiceCallResult<T> Execute<T>(
        Func<App2Service.App2ServiceClient, T> action,
        XamlRoot? xamlRoot = null,
        ServiceCallUiOption? option = null)
    {
        using var channel = new RpcChannel("sb_pipe_app2service");
        return Execute(channel, action, xamlRoot, option);
    }

    public static async Task<ServiceCallResult<AsyncDuplexStreamingCall<TRequest, TResponse>>> CreateDuplexStreamingCallAsync<TRequest, TResponse>(
        RpcChannel channel,
        Func<App2Service.App2ServiceClient, AsyncDuplexStreamingCall<TRequest, TResponse>> action,
        XamlRoot? xamlRoot = null,
        ServiceCallUiOption? option = null)
        where TRequest : class
        where TResponse : class
    {
        try
        {
            // No service probe runs here, and only failures while starting the call are caught.
            // Errors raised later while reading or writing the stream are left to the caller.
            var client = channel.CreateClient<App2Service.App2ServiceClient>();
            return new ServiceCallResult<AsyncDuplexStreamingCall<TRequest, TResponse>>
            {
                IsSuccess = true,
                Response = action(client)
            };
        }
        catch (Exception exception) when (IsTransportException(exception))
        {
            await ShowDialogAsync(exception, xamlRoot, option);
            if (!ShouldSuppressDialog(exception))
            {
                App.Current.Exit();
            }
            return new ServiceCallResult<AsyncDuplexStreamingCall<TRequest, TResponse>>
            {
                IsSuccess = false,
                Exception = exception
            };
        }
    }

    /// <summary>
    /// Shows the notice for a transport exception without ending the app. Any other exception is
    /// ignored and a completed task is returned.
    /// </summary>
    public static Task ShowTransportErrorAsync(
        Exception exception,
        XamlRoot? xamlRoot = null,
        ServiceCallUiOption? option = null)
    {
        if (!IsTransportException(exception))
        {
            return Task.CompletedTask;
        }

        return ShowTransportErrorCoreAsync(exception, xamlRoot, option);
    }

    private static async Task ShowTransportErrorCoreAsync(
        Exception exception,
        XamlRoot? xamlRoot,
        ServiceCallUiOption? option)
    {
        await ShowDialogAsync(exception, xamlRoot, option);
    }

    private static async Task ShowDialogThenExitAsync(
        Exception exception,
        XamlRoot? xamlRoot,
        ServiceCallUiOption? option)
    {
        try
        {
            await ShowDialogAsync(exception, xamlRoot, option);
        }
        finally
        {
            // This sits in finally so the app still exits when showing the dialog throws. Exit
            // goes through RunOnUiThreadAsync so it runs on the window's dispatcher thread.
            if (!ShouldSuppressDialog(exception))
            {
                await RunOnUiThreadAsync(() =>
                {
                    App.Current.Exit();
                    return Task.CompletedTask;
                });
            }
        }
    }

    /// <summary>
    /// Only these three types count as transport failures. Everything else, including
    /// OperationCanceledException, passes through the exception filters uncaught.
    /// </summary>
    private static bool IsTransportException(Exception exception)
    {
        return exception is RpcException
            || exception is IOException
            || exception is TimeoutException;
    }

    private static bool ShouldSuppressDialog(Exception exception)
    {
        // Cancellation is treated as intentional, so it is logged but shows no dialog and does not
        // end the app.
        if (exception is OperationCanceledException)
        {
            return true;
        }

        return exception is RpcException rpcException
            && rpcException.StatusCode == Grpc.Core.StatusCode.Cancelled;
    }

    private static void EnsureServiceRunning()
    {
        try
        {
            using var channel = new RpcChannel("sb_pipe_app2service");
            var probeClient = channel.CreateClient<App2Service.App2ServiceClient>();
            var probeRequest = new AS000000Request();
            // A blocking call with a 30-second deadline. Any failure, including a timeout or
            // cancellation, is rewrapped as an IOException, so the caller's filter always treats
            // it as a transport error and the app exits.
            probeClient.AS000000(probeRequest, deadline: DateTime.UtcNow.AddSeconds(30));
        }
        catch (Exception)
        {
            throw new IOException("[SBService] failed to connect SBservice");
        }
    }

    private static async Task ShowDialogAsync(
        Exception exception,
        XamlRoot? xamlRoot,
        ServiceCallUiOption? option)
    {
        Trace.WriteLine($"[SBService] transport error: {exception.GetType().Name} / {exception.Message}");
        var resolvedOption = option ?? DefaultOption;
        // Tracing happens before this check, so failures that show no dialog are still logged.
        if (!resolvedOption.ShowDialog || ShouldSuppressDialog(exception))
        {
            return;
        }

        await DialogSemaphore.WaitAsync();
        try
        {
            // Retries every 100 ms for as long as the framework reports another ContentDialog
            // open, with no retry limit. Any other exception leaves the loop and propagates after
            // the semaphore is released.
            while (true)
            {
                try
                {
                    await RunOnUiThreadAsync(async () =>
                    {
                        var resolvedXamlRoot = ResolveXamlRoot(xamlRoot);
                        // With no window to host it, the dialog is skipped silently and the loop
                        // ends as if the dialog had been shown.
                        if (resolvedXamlRoot == null)
                        {
                            return;
                        }

                        var dialog = new OkDialog
                        {
                            XamlRoot = resolvedXamlRoot,
                            TitleText = resolvedOption.Title,
                            MessageText = resolvedOption.Message,
                            OkButtonText = resolvedOption.OkButtonText
                        };

                        await dialog.ShowDialogAsync();
                    });

                    break;
                }
                catch (COMException comException) when (IsContentDialogConflict(comException))
                {
                    await Task.Delay(100);
                }
            }
        }
        finally
        {
            DialogSemaphore.Release();
        }
    }

    private static bool IsContentDialogConflict(COMException exception)
    {
        return exception.HResult == ContentDialogConflictHResult
            || exception.Message.Contains("Only a single ContentDialog can be open at any time.", StringComparison.Ordinal);
    }

    /// <summary>
    /// Prefers the caller's root, then the main window's content, then the splash window's content.
    /// Returns null when none of these exist.
    /// </summary>
    private static XamlRoot? ResolveXamlRoot(XamlRoot? xamlRoot)
    {
        if (xamlRoot != null)
        {
            return xamlRoot;
        }

        var mainWindowRoot = App.MainWindow?.Content?.XamlRoot;
        if (mainWindowRoot != null)
        {
            return mainWindowRoot;
        }

        var splashWindow = App.SplashWindow;
        if (splashWindow == null)
        {
            return null;
        }

        var splashContent = splashWindow.Content;
        if (splashContent == null)
        {
            return null;
        }

        return splashContent.XamlRoot;
    }

    private static async Task RunOnUiThreadAsync(Func<Task> action)
    {
        // The main window's dispatcher wins over the splash window's. With neither, or when
        // already on that thread, the action runs inline on the current thread.
        var dispatcherQueue = App.MainWindow?.DispatcherQueue ?? App.SplashWindow?.DispatcherQueue;
        if (dispatcherQueue == null || dispatcherQueue.HasThreadAccess)
        {
            await action();
            return;
        }

        // TryEnqueue takes a synchronous handler, so this source carries the async action's
        // completion and any exception, such as a dialog conflict, back to the awaiting caller.
        var taskCompletionSource = new TaskCompletionSource<object?>();
        var enqueued = dispatcherQueue.TryEnqueue(async () =>
        {
            try
            {
                await action();
                taskCompletionSource.SetResult(null);
            }
            catch (Exception exception)
            {
                taskCompletionSource.SetException(exception);
            }
        });
        // If the queue rejects the work, the action never runs and this returns normally, so
        // callers cannot tell it was skipped.
        if (!enqueued)
        {
            return;
        }

        await taskCompletionSource.Task;
    }
}
