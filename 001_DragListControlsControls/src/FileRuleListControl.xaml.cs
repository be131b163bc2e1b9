/*
 * A WinUI user control that wraps an inner ListView of rule items and lets the user reorder them
 * by dragging, but only when the press starts on an element tagged as a drag handle. The pointer
 * handlers set a flag that DragItemsStarting checks. StartDragControl records the dragged item and
 * its index, and DragOver tracks the hovered row for opacity highlighting and runs an edge
 * auto-scroll timer. Drop moves the item inside the bound IList, and EndDragControl clears all of
 * this state. Each row shows its 1-based position in a PriorityCircleControl, and auto-scroll only
 * works after Loaded has located the ScrollViewer and created the timer.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;

namespace DragListControls.Controls;

public sealed partial class FileRuleListControl : UserControl
{
    /// <summary>
    /// Typed as IList so MoveItem can remove and insert items in the bound list directly; every
    /// assignment goes through OnItemsSourceChanged.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(IList), typeof(FileRuleListControl), new PropertyMetadata(null, OnItemsSourceChanged));

    public IList? ItemsSource
    {
        get => (IList?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>
    /// The old collection is unsubscribed before the new list is handed to the ListView and
    /// subscribed, so a replaced collection no longer triggers number refreshes. A value that is
    /// not an IList reaches the ListView as null.
    /// </summary>
    private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not FileRuleListControl ctrl) return;
        ctrl.UnsubscribeItemsSourceCollection();
        ctrl.InnerListView.ItemsSource = e.NewValue as IList;
        ctrl.SubscribeItemsSourceCollection(e.NewValue as IList);
    }

    private void UnsubscribeItemsSourceCollection()
    {
        if (_itemsSourceCollection is not null)
        {
            _itemsSourceCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
            _itemsSourceCollection = null;
        }
    }

    private void SubscribeItemsSourceCollection(IList? list)
    {
        // Lists without change notification are still displayed, but their position numbers are
        // then set only in ContainerContentChanging.
        if (list is INotifyCollectionChanged incc)
        {
            _itemsSourceCollection = incc;
            incc.CollectionChanged += OnItemsSourceCollectionChanged;
        }
    }

    private void OnItemsSourceCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // The refresh is queued on the dispatcher instead of run inline, so it happens after this
        // change notification returns and the ListView has had a chance to update its containers.
        DispatcherQueue.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Normal, RefreshAllPriorityDisplays);
    }

    public event EventHandler? ItemsReordered;

    public event EventHandler<Models.IFileRuleItem>? ItemDeleting;

    public event EventHandler? ItemAdding;

    public event EventHandler<Models.IFileRuleItem>? ExtensionsEditClicked;

    public FileRuleListControl()
    {
        InitializeComponent();
        // Passing true for handledEventsToo lets these handlers see presses and releases that the
        // ListView items have already marked as handled.
        InnerListView.AddHandler(PointerPressedEvent, new PointerEventHandler(OnListViewPointerPressed), true);
        InnerListView.AddHandler(PointerReleasedEvent, new PointerEventHandler(OnListViewPointerReleased), true);
        // A cancelled pointer clears the handle flag in the same way a release does.
        InnerListView.AddHandler(PointerCanceledEvent, new PointerEventHandler(OnListViewPointerReleased), true);
    }

}

#region Private

public sealed partial class FileRuleListControl
{
    private const string DragHandleTag = "DragHandle";

    /// <summary>
    /// Walks from the hit element up through its visual parents, so a press on any descendant of
    /// the tagged element counts as a press on the handle. The Tag must be a string equal to
    /// DragHandleTag.
    /// </summary>
    private static bool IsDragHandle(DependencyObject element)
    {
        for (var current = element; current != null; current = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetParent(current))
        {
            if (current is FrameworkElement fe && fe.Tag is string t && t == DragHandleTag) return true;
        }
        return false;
    }

    private bool _isHandleDown;
    private INotifyCollectionChanged? _itemsSourceCollection;

    /// <summary>
    /// Every press rewrites the flag, so a press elsewhere after an earlier handle press cannot
    /// leave it set.
    /// </summary>
    private void OnListViewPointerPressed(object sender, PointerRoutedEventArgs e)
    {
        if (e.OriginalSource is DependencyObject source && IsDragHandle(source))
            _isHandleDown = true;
        else
            _isHandleDown = false;
    }

    private void OnListViewPointerReleased(object sender, PointerRoutedEventArgs e)
    {
        _isHandleDown = false;
    }

    /// <summary>
    /// Drags that start anywhere other than the handle are cancelled. The flag is consumed here, so
    /// each drag needs a fresh press on the handle.
    /// </summary>
    private void InnerListView_DragItemsStarting(object sender, DragItemsStartingEventArgs e)
    {
        if (!_isHandleDown)
        {
            e.Cancel = true;
            return;
        }
        _isHandleDown = false;

        StartDragControl(e);
    }

    /// <summary>
    /// Numbers are refreshed and ItemsReordered is raised whenever a drag ends, even if no item
    /// moved. Calling EndDragControl again after Drop only resets state that is already reset.
    /// </summary>
    private void InnerListView_DragItemsCompleted(object sender, DragItemsCompletedEventArgs e)
    {
        RefreshAllPriorityDisplays();
        ItemsReordered?.Invoke(this, EventArgs.Empty);
        EndDragControl();
    }

    private void InnerListView_DragOver(object sender, DragEventArgs e)
    {
        // Without a ScrollViewer this returns before AcceptedOperation is set to Move.
        if (null == _ScrollViewer) return;

        var position = e.GetPosition(InnerListView);

        int hoveredIndex = GetItemIndex(position);
        if (hoveredIndex != _DragOverIndex)
        {
            _DragOverIndex = hoveredIndex;
            SetListViewHighlight();
        }

        // Example with a list 300 high: Y=15 scrolls up 5 per tick, Y=5 scrolls up 20, Y=1 scrolls
        // up 50, and Y=295 scrolls down 20 (it is above 290 but not above 298).
        double scrollStep = SELF_SCROLL_STEP;
        if (position.Y < SELF_SCROLL_AREA)
        {
            if (position.Y < SELF_SCROLL_SPEEDUP2_AREA) scrollStep = SELF_SCROLL_SPEEDUP2_STEP;
            else if (position.Y < SELF_SCROLL_SPEEDUP_AREA) scrollStep = SELF_SCROLL_SPEEDUP_STEP;
            StartSelfScroll(scrollStep, SELF_SCROLL_DIRECTION_UP);
        }
        else if (position.Y > InnerListView.ActualHeight - SELF_SCROLL_AREA)
        {
            if (position.Y > InnerListView.ActualHeight - SELF_SCROLL_SPEEDUP2_AREA) scrollStep = SELF_SCROLL_SPEEDUP2_STEP;
            else if (position.Y > InnerListView.ActualHeight - SELF_SCROLL_SPEEDUP_AREA) scrollStep = SELF_SCROLL_SPEEDUP_STEP;
            StartSelfScroll(scrollStep, SELF_SCROLL_DIRECTION_DOWN);
        }
        else
        {
            StopSelfScroll();
        }

        e.AcceptedOperation = DataPackageOperation.Move;
    }

    private void InnerListView_Drop(object sender, DragEventArgs e)
    {
        StopSelfScroll();
        ResetListViewHighlight();

        // No item is recorded when the drag did not start in this list, so the drop only resets
        // state.
        if (_DragItem == null)
        {
            EndDragControl();
            return;
        }

        var position = e.GetPosition(InnerListView);
        // GetItemIndex falls back to the last index when no row contains the point; if that row
        // has no realized container, the drop is ignored.
        if (InnerListView.ContainerFromIndex(GetItemIndex(position)) == null)
        {
            EndDragControl();
            return;
        }

        int oldIndex = _DragIndex;
        int newIndex = GetItemIndex(position);

        MoveItem(oldIndex, newIndex);

        EndDragControl();
    }

    private void StartDragControl(DragItemsStartingEventArgs e)
    {
        // Manual vertical scrolling is disabled during the drag so that only the timer moves the
        // view; EndDragControl enables it again. Only the first dragged item is used.
        StopSelfScroll();

        if (null != _ScrollViewer)
        {
            _ScrollViewer.VerticalScrollMode = Microsoft.UI.Xaml.Controls.ScrollMode.Disabled;
        }

        _DragItem = (Models.IFileRuleItem)e.Items[0];
        _DragIndex = InnerListView.Items.IndexOf(_DragItem);
        // The hovered index starts at the dragged row, so the first highlight hides that row and
        // dims all the others.
        _DragOverIndex = _DragIndex;
        SetListViewHighlight();
    }

    /// <summary>
    /// Reached from Drop, from Drop's early exits and from DragItemsCompleted; it only resets
    /// state, so repeated calls do no harm.
    /// </summary>
    private void EndDragControl()
    {
        StopSelfScroll();

        if (null != _ScrollViewer)
        {
            _ScrollViewer.VerticalScrollMode = Microsoft.UI.Xaml.Controls.ScrollMode.Enabled;
        }

        _DragItem = null;
        _DragIndex = NO_INDEX;
        _DragOverIndex = NO_INDEX;
        ResetListViewHighlight();
    }
}

#endregion

#region Self Scroll

public sealed partial class FileRuleListControl
{
    /// <summary>
    /// A tick every 16 ms gives about 62 ticks per second. Areas are distances in pixels from the
    /// top or bottom edge of the list, and steps are pixels per tick, so a step of 20 moves about
    /// 1250 pixels per second.
    /// </summary>
    private static readonly TimeSpan SELF_SCROLL_INTERVAL = TimeSpan.FromMilliseconds(16);
    private const double SELF_SCROLL_AREA = 20.0;
    private const double SELF_SCROLL_SPEEDUP_AREA = 10.0;
    private const double SELF_SCROLL_SPEEDUP2_AREA = 2.0;
    private const double SELF_SCROLL_STEP = 5.0;
    private const double SELF_SCROLL_SPEEDUP_STEP = 20.0;
    private const double SELF_SCROLL_SPEEDUP2_STEP = 50.0;
    private const double SELF_SCROLL_DIRECTION_NONE = 0.0;
    private const double SELF_SCROLL_DIRECTION_UP = -1.0;
    private const double SELF_SCROLL_DIRECTION_DOWN = 1.0;
    private const int NO_INDEX = -1;
    /// <summary>
    /// The timer and ScrollViewer stay null until EnableSelfScroll runs on Loaded; the start and
    /// stop calls use ?. so they do nothing before then.
    /// </summary>
    private DispatcherTimer? _SelfScrollTimer;
    private double _SelfScrollDirection;
    private double _SelfScrollStep = SELF_SCROLL_STEP;
    private ScrollViewer? _ScrollViewer;

    private Models.IFileRuleItem? _DragItem;
    private int _DragIndex = NO_INDEX;
    private int _DragOverIndex = NO_INDEX;
    private FrameworkElement? _parentContainer;

    /// <summary>
    /// Depth-first search that checks each child before descending into it, and returns the first
    /// match in child order.
    /// </summary>
    private T? FindChild<T>(DependencyObject parent) where T : DependencyObject
    {
        for (int i = 0; i < Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChild(parent, i);
            if (child is T found) return found;

            var result = FindChild<T>(child);
            if (result is not null) return result;
        }

        return default;
    }

    private void EnableSelfScroll()
    {
        // Called from Loaded, so the ListView's template children are available to search.
        _ScrollViewer = FindChild<ScrollViewer>(InnerListView);

        _SelfScrollDirection = SELF_SCROLL_DIRECTION_NONE;
        _SelfScrollStep = SELF_SCROLL_STEP;

        _SelfScrollTimer = new DispatcherTimer
        {
            Interval = SELF_SCROLL_INTERVAL
        };

        _SelfScrollTimer.Tick += SelfScrollTimer_Tick;
    }

    private void SelfScrollTimer_Tick(object? sender, object e)
    {
        if (SELF_SCROLL_DIRECTION_NONE == _SelfScrollDirection) return;
        if (null == _ScrollViewer) return;

        // The direction sign is multiplied by the step. The result is clamped to the range from 0
        // to ScrollableHeight minus 1. For example, an offset of 100 moving down by 20 gives 120;
        // if ScrollableHeight is 110, it becomes 109.
        double newOffset = _ScrollViewer.VerticalOffset + _SelfScrollDirection * _SelfScrollStep;
        if (newOffset < 0) newOffset = 0;
        if (newOffset >= _ScrollViewer.ScrollableHeight) newOffset = _ScrollViewer.ScrollableHeight - 1;

        _ScrollViewer.ChangeView(null, newOffset, null, disableAnimation: false);
    }

    private void StartSelfScroll(double scrollStep, double scrollDirection)
    {
        _SelfScrollStep = scrollStep;
        _SelfScrollDirection = scrollDirection;

        // Called on every DragOver inside an edge zone, which updates the step and direction while
        // the timer keeps running.
        _SelfScrollTimer?.Start();
    }

    private void StopSelfScroll()
    {
        _SelfScrollDirection = SELF_SCROLL_DIRECTION_NONE;

        _SelfScrollTimer?.Stop();
    }
}

#endregion

#region Drag Helpers

public sealed partial class FileRuleListControl
{
    private int GetItemIndex(Point point)
    {
        // Hit-tests each realized container by mapping its bounds into ListView coordinates; the
        // first container that contains the point wins. A point below the last row gives the last
        // index, and an empty list gives -1.
        for (int i = 0; i < InnerListView.Items.Count; i++)
        {
            var listViewItem = (ListViewItem?)InnerListView.ContainerFromIndex(i);
            if (listViewItem is null) continue;   // ずらして作る中にいる場合など

            var transform = listViewItem.TransformToVisual(InnerListView);
            var bounds = transform.TransformBounds(new Rect(0, 0, listViewItem.ActualWidth, listViewItem.ActualHeight));
            if (bounds.Contains(point)) return i;
        }

        return InnerListView.Items.Count - 1;
    }

    /// <summary>
    /// An empty list or an out-of-range oldIndex does nothing, and newIndex is clamped into range.
    /// Example with 5 items: old 1 and new 4 removes index 1 and appends, while old 3 and new 1
    /// removes index 3 and inserts at index 1.
    /// </summary>
    private void MoveItem(int oldIndex, int newIndex)
    {
        if (ItemsSource is null || ItemsSource.Count == 0) return;
        if (oldIndex < 0 || oldIndex >= ItemsSource.Count) return;
        if (newIndex < 0) newIndex = 0;
        if (newIndex >= ItemsSource.Count) newIndex = ItemsSource.Count - 1;

        bool to_insert_last_pos = ( newIndex == ItemsSource.Count - 1);
        if (oldIndex == newIndex) return;

        object? item = ItemsSource?[oldIndex];
        ItemsSource?.RemoveAt(oldIndex);
        if (to_insert_last_pos) ItemsSource?.Add(item);
        else ItemsSource?.Insert(newIndex, item);
    }

    private void SetListViewHighlight()
    {
        for (int i = 0; i < InnerListView.Items.Count; i++)
        {
            if (InnerListView.ContainerFromIndex(i) is ListViewItem listViewItem)
            {
                // The dragged row is fully transparent, the hovered row is opaque, and all other
                // realized rows are at 0.6. Rows without a realized container are left unchanged.
                listViewItem.Opacity = 
                    i == _DragIndex ? 0.0 
                    : i == _DragOverIndex ? 1.0 
                    : 0.6;
            }
        }
    }

    private void ResetListViewHighlight()
    {
        for (int i = 0; i < InnerListView.Items.Count; i++)
        {
            if (InnerListView.ContainerFromIndex(i) is ListViewItem listViewItem)
            {
                // Restores full opacity on every realized row after a drag.
                listViewItem.Opacity = 1.0;
            }
        }
    }

    private void CategoryCell_DeleteClicked(object sender, Models.IFileRuleItem item)
    {
        // The control only forwards these requests; it does not change ItemsSource itself for
        // deletes, edits or additions.
        ItemDeleting?.Invoke(this, item);
    }

    private void ExtensionsCell_EditClicked(object sender, Models.IFileRuleItem item)
    {
        ExtensionsEditClicked?.Invoke(this, item);
    }

    private void AddButton_Click(object sender, RoutedEventArgs e)
    {
        ItemAdding?.Invoke(this, EventArgs.Empty);
    }

    private void InnerListView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // Containers going into the recycle queue are skipped. The number is the item index plus
        // 1, so the first row shows "1".
        if (args.InRecycleQueue) return;

        var control = FindPriorityCircleControl(args.ItemContainer);
        if (control is not null) control.Text = (args.ItemIndex + 1).ToString();
    }
}

#endregion

#region Priority Display

public sealed partial class FileRuleListControl
{
    private void RefreshAllPriorityDisplays()
    {
        if (ItemsSource is null) return;

        // Only realized containers are updated here; rows realized later get their number in
        // ContainerContentChanging.
        for (int i = 0; i < ItemsSource.Count; i++)
        {
            if (InnerListView.ContainerFromIndex(i) is ListViewItem listViewItem)
            {
                var control = FindPriorityCircleControl(listViewItem);
                if (control is not null) control.Text = (i + 1).ToString();
            }
        }
    }

    /// <summary>
    /// Same depth-first search as FindChild, returning the first PriorityCircleControl found under
    /// the given element.
    /// </summary>
    private static PriorityCircleControl? FindPriorityCircleControl(DependencyObject parent)
    {
        if (parent is null) return null;

        int count = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < count; i++)
        {
            var child = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChild(parent, i);
            if (child is PriorityCircleControl control) return control;

            var result = FindPriorityCircleControl(child);
            if (result is not null) return result;
        }

        return null;
    }
}
#endregion

#region ListView Max Height

public sealed partial class FileRuleListControl
{
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // The parent is captured once at load, and the list height then follows the parent's
        // SizeChanged events.
        _parentContainer = Parent as FrameworkElement;
        if (_parentContainer is not null)
        {
            _parentContainer.SizeChanged += ParentContainer_SizeChanged;
            UpdateMaxHeight(_parentContainer.ActualHeight);
        }
        EnableSelfScroll();
    }

    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
        // Only the parent subscription is undone here; the scroll timer and ScrollViewer reference
        // are left in place.
        if (_parentContainer is not null)
        {
            _parentContainer.SizeChanged -= ParentContainer_SizeChanged;
            _parentContainer = null;
        }
    }

    private void ParentContainer_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        UpdateMaxHeight(e.NewSize.Height);
    }

    /// <summary>
    /// Pixel heights subtracted from the parent's height before sizing the list.
    /// </summary>
    const double ROW_HEIGHT = 46.0;
    const double EDITOR_HEIGHT = 76.0;

    private void UpdateMaxHeight(double availableHeight)
    {
        // Example: a parent 400 high gives 400 − 46 − 76 = 278. A parent 100 high gives −22, which
        // is clamped to 0.
        double newMaxHeight = availableHeight - ROW_HEIGHT - EDITOR_HEIGHT;
        InnerListView.MaxHeight = Math.Max(0, newMaxHeight);
    }

}


#endregion
