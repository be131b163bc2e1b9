/*
 * Keeps an element's width at a fraction of its visual parent's actual width. On Loaded it finds
 * the parent and subscribes to its SizeChanged, and then every parent resize and every Ratio
 * change recomputes the width. Ratio is clamped to 0..1, so a 400-pixel parent with Ratio 0.25
 * gives 100, and Ratio 1.5 gives 400.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.Xaml.Interactivity;

namespace CyraTra.App.Behaviors;

/// <summary>
/// 付けた要素の幅を、親の幅に Ratio (0〜1) を掛けたものにする (D053 の進捗バー)。
/// </summary>
public sealed class WidthSyncBehavior : Behavior<FrameworkElement>
{
    public static readonly DependencyProperty RatioProperty =
        DependencyProperty.Register(nameof(Ratio), typeof(double), typeof(WidthSyncBehavior), new PropertyMetadata(0d, (d, _) => ((WidthSyncBehavior)d).Update()));

    public double Ratio
    {
        get => (double)GetValue(RatioProperty);
        set => SetValue(RatioProperty, value);
    }

    private FrameworkElement? _parent;

    protected override void OnAttached()
    {
        if (AssociatedObject is null) return;
        AssociatedObject.Loaded += OnLoaded;
    }

    protected override void OnDetaching()
    {
        if (AssociatedObject is null) return;
        AssociatedObject.Loaded -= OnLoaded;
        if (_parent != null) _parent.SizeChanged -= OnParentSizeChanged;
        _parent = null;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Loaded can fire again when the element is re-added, so the old subscription is dropped
        // first to avoid duplicate handlers on a former parent.
        if (_parent != null) _parent.SizeChanged -= OnParentSizeChanged;
        _parent = VisualTreeHelper.GetParent(AssociatedObject) as FrameworkElement;
        if (_parent != null) _parent.SizeChanged += OnParentSizeChanged;
        Update();
    }

    private void OnParentSizeChanged(object sender, SizeChangedEventArgs e) => Update();

    private void Update()
    {
        // A Ratio change before Loaded arrives with no parent yet and is skipped; OnLoaded applies
        // it later.
        if (AssociatedObject is null || _parent is null) return;
        AssociatedObject.Width = Math.Max(0, _parent.ActualWidth * Math.Clamp(Ratio, 0, 1));
    }
}
