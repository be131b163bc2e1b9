/*
 * Sizes a named element from the current width of the element this behavior is attached to.
 * Attaching subscribes to Loaded, Unloaded and SizeChanged. Loaded and every dependency property
 * change look up the target by name and then recompute its width. SizeChanged only recomputes,
 * using the target already cached in _target. Unloaded clears that cache, so no width is written
 * until Loaded or a property change looks the target up again.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.Xaml.Interactivity;

namespace CyraTra.App.Behaviors;

/// <summary>
/// 容器宽度同步 Behavior
/// 监听容器尺寸变化，将计算结果写入目标元素的宽度
/// 适配WinUI3
/// </summary>
public sealed class ContainerWidthSyncBehavior : Behavior<FrameworkElement>
{
    #region 依赖属性

    /// <summary>
    /// A change runs OnParamsChanged, which looks the target up again. Setting the name to null or
    /// empty does not clear _target, so the previously found element keeps being sized.
    /// </summary>
    public static readonly DependencyProperty TargetElementNameProperty =
        DependencyProperty.Register(
            nameof(TargetElementName),
            typeof(string),
            typeof(ContainerWidthSyncBehavior),
            new PropertyMetadata(null, OnParamsChanged));

    /// <summary>
    /// Values below 1 make UpdateWidth return without writing anything. In the non-wrapping case
    /// the container width is divided by this value.
    /// </summary>
    public static readonly DependencyProperty CountProperty =
        DependencyProperty.Register(
            nameof(Count),
            typeof(int),
            typeof(ContainerWidthSyncBehavior),
            new PropertyMetadata(0, OnParamsChanged));

    public static readonly DependencyProperty OffsetProperty =
        DependencyProperty.Register(
            nameof(Offset),
            typeof(double),
            typeof(ContainerWidthSyncBehavior),
            new PropertyMetadata(0d, OnParamsChanged));

    /// <summary>
    /// A threshold compared against the container's ActualWidth in UpdateWidth. It chooses between
    /// giving the target a share of the width and giving it the full width.
    /// </summary>
    public static readonly DependencyProperty WrapPanelBreakProperty =
        DependencyProperty.Register(
            nameof(WrapPanelBreak),
            typeof(int),
            typeof(ContainerWidthSyncBehavior),
            new PropertyMetadata(0, OnParamsChanged));

    public static readonly DependencyProperty MinWidthProperty =
        DependencyProperty.Register(
            nameof(MinWidth),
            typeof(double),
            typeof(ContainerWidthSyncBehavior),
            new PropertyMetadata(0d, OnParamsChanged));

    /// <summary>
    /// Defaults to positive infinity, so there is no upper bound unless it is set.
    /// </summary>
    public static readonly DependencyProperty MaxWidthProperty =
        DependencyProperty.Register(
            nameof(MaxWidth),
            typeof(double),
            typeof(ContainerWidthSyncBehavior),
            new PropertyMetadata(double.PositiveInfinity, OnParamsChanged));

    #endregion

    #region 私有字段

    /// <summary>
    /// 目标元素
    /// </summary>
    private FrameworkElement? _target;

    #endregion

    #region 依赖属性访问器

    public string TargetElementName
    {
        get => (string)GetValue(TargetElementNameProperty);
        set => SetValue(TargetElementNameProperty, value);
    }

    public int Count
    {
        get => (int)GetValue(CountProperty);
        set => SetValue(CountProperty, value);
    }

    public double Offset
    {
        get => (double)GetValue(OffsetProperty);
        set => SetValue(OffsetProperty, value);
    }

    public int WrapPanelBreak
    {
        get => (int)GetValue(WrapPanelBreakProperty);
        set => SetValue(WrapPanelBreakProperty, value);
    }

    public double MinWidth
    {
        get => (double)GetValue(MinWidthProperty);
        set => SetValue(MinWidthProperty, value);
    }

    public double MaxWidth
    {
        get => (double)GetValue(MaxWidthProperty);
        set => SetValue(MaxWidthProperty, value);
    }

    #endregion

    #region Behavior生命周期

    /// <summary>
    /// Behavior附加到元素时调用
    /// 在此处注册Loaded、Unloaded和SizeChanged事件
    /// </summary>
    protected override void OnAttached()
    {
        base.OnAttached();

        // Guards against an unset AssociatedObject so the handlers are never hooked onto null.
        if (AssociatedObject is null)
            return;

        // 订阅加载、卸载和尺寸变化事件
        AssociatedObject.Loaded += OnLoaded;
        AssociatedObject.Unloaded += OnUnloaded;
        AssociatedObject.SizeChanged += OnSizeChanged;
    }

    /// <summary>
    /// Behavior从元素分离时调用
    /// 在此处取消事件订阅
    /// </summary>
    protected override void OnDetaching()
    {
        base.OnDetaching();

        if (AssociatedObject is null)
            return;

        // 取消事件订阅，防止潜在的内存泄漏
        AssociatedObject.Loaded -= OnLoaded;
        AssociatedObject.Unloaded -= OnUnloaded;
        AssociatedObject.SizeChanged -= OnSizeChanged;
    }

    #endregion

    #region 事件处理

    /// <summary>
    /// 元素加载完成后计算
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        ResolveTarget();
        UpdateWidth();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Dropping the reference stops UpdateWidth from sizing an element that is no longer
        // loaded.
        _target = null;
    }

    /// <summary>
    /// 元素尺寸变化时计算
    /// </summary>
    private void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        UpdateWidth();
    }

    /// <summary>
    /// 任意参数变化时重新计算
    /// </summary>
    private static void OnParamsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // This can run while properties are first being set, before the behavior is attached.
        // ResolveTarget and UpdateWidth both return early when AssociatedObject is null.
        if (d is ContainerWidthSyncBehavior behavior)
        {
            behavior.ResolveTarget();
            behavior.UpdateWidth();
        }
    }

    #endregion

    #region 私有方法

    /// <summary>
    /// 解析目标元素
    /// </summary>
    private void ResolveTarget()
    {
        if (AssociatedObject is null)
            return;

        if (!string.IsNullOrEmpty(TargetElementName))
        {
            // FindName searches the name scope first. If nothing is found there, the search falls
            // back to the visual tree below the attached element.
            _target = AssociatedObject.FindName(TargetElementName) as FrameworkElement;
            if (_target is null)
            {
                _target = FindInVisualTree(AssociatedObject, TargetElementName);
            }
        }
    }

    /// <summary>
    /// 在可视化树中递归查找指定名称的元素
    /// </summary>
    private FrameworkElement? FindInVisualTree(DependencyObject root, string name)
    {
        // A depth-first search in child order that returns the first descendant with a matching
        // Name. The root element itself is never tested.
        var count = VisualTreeHelper.GetChildrenCount(root);
        for (var i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(root, i);
            if (child is FrameworkElement fe && fe.Name == name)
            {
                return fe;
            }
            var found = FindInVisualTree(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// 执行宽度计算并写入目标元素
    /// </summary>
    private void UpdateWidth()
    {
        // Nothing is written until a target has been found and Count is at least 1. This also
        // keeps the division below from dividing by zero.
        if (_target is null || AssociatedObject is null || Count < 1)
            return;

        var width = 0.0;

        // The comparison is strict. For example, with ActualWidth 900, Count 3 and Offset -8, a
        // WrapPanelBreak of 600 gives 900/3-8 = 292. A WrapPanelBreak of 900 or more gives 900-8 =
        // 892.
        if (WrapPanelBreak < AssociatedObject.ActualWidth)
        {
            // 子元素不换行的情况
            width = (AssociatedObject.ActualWidth / Count) + Offset;
        }
        else
        {
            // 子元素换行的情况
            width = AssociatedObject.ActualWidth + Offset;
        }

        // 边界约束
        if (width < MinWidth)
            width = MinWidth;

        // The maximum is applied after the minimum, so if MinWidth is greater than MaxWidth,
        // MaxWidth wins.
        if (width > MaxWidth)
            width = MaxWidth;

        // 直接设置目标元素的Width
        _target.Width = width;
    }

    #endregion
}
