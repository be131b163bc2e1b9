/*
 * Shows a pair of file icons for one conflict item in a row, and tints each half with a resource
 * brush while the pointer is over it. Each time the data context changes, the row cancels the
 * previous icon load, clears both images and starts loading icons for the new item. Icons can
 * arrive early through update callbacks and again as the final awaited results. Both paths check
 * the same cancellation token first.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using CyraTra.AppUI.Common.Shell;
using CyraTra.AppUI.D057.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CyraTra.AppUI.D057;

public sealed partial class FileConflictRow : UserControl
{
    /// <summary>
    /// Token source for the current item's icon load; it is replaced on each data context change
    /// and cancelled on unload.
    /// </summary>
    CancellationTokenSource? _cts;

    public FileConflictRow()
    {
        InitializeComponent();

        DataContextChanged += OnDataContextChanged;
        Unloaded += OnUnloaded;
    }

    // ===== Hover (Loaded-safe named handlers) =====

    void LeftArea_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        // If the resource is missing or is not a Brush, `as` yields null and the area stays
        // transparent.
        LeftArea.Background = LeftArea.Resources["PointerOverBrush"] as Brush;
    }

    void LeftArea_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        LeftArea.Background = null;
    }

    void RightArea_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        RightArea.Background = RightArea.Resources["PointerOverBrush"] as Brush;
    }

    void RightArea_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        RightArea.Background = null;
    }

    // ===== Cancellation / lifecycle =====

    void OnUnloaded(object sender, RoutedEventArgs e)
    {
        _cts?.Cancel();
        _cts?.Dispose();
        _cts = null;
    }

    // ===== DataContext change =====

    void OnDataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
    {
        // Cancel before disposing, so pending callbacks and results from the previous item see
        // cancellation and skip writing into this row.
        _cts?.Cancel();
        _cts?.Dispose();
        _cts = new CancellationTokenSource();

        // Clear the icons here to avoid stale icons on recycled rows.
        LeftIconImage.Source = null;
        RightIconImage.Source = null;

        if (args.NewValue is FileConflictItem item)
        {
            // The task is discarded on purpose; LoadIconsAsync catches its own exceptions.
            _ = LoadIconsAsync(item, _cts.Token);
        }
    }

    async Task LoadIconsAsync(FileConflictItem item, CancellationToken ct)
    {
        try
        {
            var dq = this.DispatcherQueue;

            var leftTask = ShellIconLoader.GetAsync(
                item.Left.Path,
                isFolder: false,
                dispatcherQueue: dq,
                options: ShellIconLoadOptions.UseRealPath,
                onIconUpdated: icon =>
                {
                    // A callback may deliver an icon before the final result arrives.
                    if (!ct.IsCancellationRequested)
                        LeftIconImage.Source = icon;
                });

            var rightTask = ShellIconLoader.GetAsync(
                item.Right.Path,
                isFolder: false,
                dispatcherQueue: dq,
                options: ShellIconLoadOptions.UseRealPath,
                onIconUpdated: icon =>
                {
                    if (!ct.IsCancellationRequested)
                        RightIconImage.Source = icon;
                });

            // Both loads run at the same time, so the final results are applied only when the
            // slower one finishes.
            var both = await Task.WhenAll(leftTask, rightTask);

            if (!ct.IsCancellationRequested)
            {
                // A null final result keeps any icon the callback already set instead of clearing
                // it.
                if (both[0] is not null)
                    LeftIconImage.Source = both[0];

                if (both[1] is not null)
                    RightIconImage.Source = both[1];
            }
        }
        catch (OperationCanceledException) { }
        catch (Exception)
        {
            // keep row quiet; icons are non-critical
        }
    }
}
