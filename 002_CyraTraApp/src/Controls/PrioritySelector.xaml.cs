/*
 * A user control that lets the user pick one of three priority values from a button's menu flyout,
 * and paints that button with theme-specific brushes for each priority and pointer state. The
 * bindable SelectedPriority drives everything: when it changes, the label text is recomputed,
 * brushes are re-cloned from the control's Light or Dark theme dictionary, and PriorityChanged is
 * raised. Pointer and flyout handlers are wired once the control has loaded. They track hover and
 * open state in two flags and swap among normal, hover and press brushes. When the control is
 * disabled, the menu shows only the Excluded item, the chevron is hidden and the value is forced
 * to Excluded.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using CyraTra.Common;

namespace CyraTra.App.Controls;

public sealed partial class PrioritySelector : UserControl
{
    public PrioritySelector()
    {
        this.InitializeComponent();
        this.Loaded += OnLoaded;
        this.IsEnabledChanged += OnIsEnabledChanged;
        this.ActualThemeChanged += OnActualThemeChanged;
    }

    public PriorityType SelectedPriority
    {
        get => (PriorityType)GetValue(SelectedPriorityProperty);
        set => SetValue(SelectedPriorityProperty, value);
    }

    /// <summary>
    /// The change callback runs only when the value actually changes, so the initial Auto default
    /// neither raises PriorityChanged nor recomputes the text or colors; OnLoaded paints the colors
    /// instead.
    /// </summary>
    public static readonly DependencyProperty SelectedPriorityProperty =
        DependencyProperty.Register(nameof(SelectedPriority), typeof(PriorityType), typeof(PrioritySelector),
            new PropertyMetadata(PriorityType.Auto, OnPriorityChanged));

    public string SelectedPriorityText
    {
        get => (string)GetValue(SelectedPriorityTextProperty);
        private set => SetValue(SelectedPriorityTextProperty, value);
    }

    /// <summary>
    /// This default must equal the label UpdateComputedProperties gives Auto, because no change
    /// callback runs for the default priority.
    /// </summary>
    public static readonly DependencyProperty SelectedPriorityTextProperty =
        DependencyProperty.Register(nameof(SelectedPriorityText), typeof(string), typeof(PrioritySelector),
            new PropertyMetadata("おまかせ"));

    /// <summary>
    /// Raised from the change callback, so it fires for values set in code, for menu picks, and for
    /// the forced switch to Excluded when the control is disabled.
    /// </summary>
    public event EventHandler<PriorityType>? PriorityChanged;

    /// <summary>
    /// _isFlyoutOpen takes precedence over _isPointerOver: while the flyout is open the button
    /// keeps its normal brushes even under the pointer.
    /// </summary>
    private bool _isFlyoutOpen = false;
    private bool _isPointerOver = false;

    /// <summary>
    /// These start as empty brushes and hold per-instance copies once UpdateAllColors has found a
    /// theme dictionary.
    /// </summary>
    private SolidColorBrush _bgNormal = new();
    private SolidColorBrush _bgHover = new();
    private SolidColorBrush _bgPress = new();
    private SolidColorBrush _fgNormal = new();
    private SolidColorBrush _fgHover = new();
    private SolidColorBrush _fgPress = new();

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        UpdateAllColors();
        UpdateDisabledPresentation();

        // Passing true for handledEventsToo lets these handlers run even when the Button itself
        // marks the pointer events as handled.
        PriorityButton.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnButtonPointerPressed), true);
        PriorityButton.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnButtonPointerReleased), true);
        PriorityButton.AddHandler(UIElement.PointerEnteredEvent, new PointerEventHandler(OnButtonPointerEntered), true);
        PriorityButton.AddHandler(UIElement.PointerExitedEvent, new PointerEventHandler(OnButtonPointerExited), true);
        PriorityButton.AddHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnButtonPointerCanceled), true);

        // Without a flyout, _isFlyoutOpen stays false and only pointer state decides the brushes.
        var flyout = PriorityButton.Flyout;
        if (flyout != null)
        {
            flyout.Opened += OnFlyoutOpened;
            flyout.Closed += OnFlyoutClosed;
        }
    }

    private void OnActualThemeChanged(FrameworkElement sender, object args) => UpdateAllColors();
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        UpdateDisabledPresentation();
        UpdateAllColors();
    }

    private static void OnPriorityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PrioritySelector selector)
        {
            selector.UpdateComputedProperties();
            selector.UpdateAllColors();
            selector.PriorityChanged?.Invoke(selector, selector.SelectedPriority);
        }
    }

    private void UpdateComputedProperties()
    {
        SelectedPriorityText = SelectedPriority switch
        {
            PriorityType.Auto => "おまかせ",
            PriorityType.Highest => "最優先",
            PriorityType.Excluded => "対象外",
            _ => "おまかせ"
        };
    }

    private void UpdateAllColors()
    {
        // Any enum value outside the three falls back to Auto's brush keys, just as the label
        // falls back to Auto's text.
        var state = SelectedPriority switch
        {
            PriorityType.Auto => "Auto",
            PriorityType.Highest => "Highest",
            PriorityType.Excluded => "Excluded",
            _ => "Auto"
        };

        var themeDict = GetCurrentThemeDictionary();
        // With no matching theme dictionary the cached brushes keep their previous values and the
        // button is not repainted.
        if (themeDict == null) return;

        // For example, Highest reads keys such as PriorityDropDownButtonHighestHoverBrush from the
        // current theme dictionary.
        _bgNormal = CloneBrush(themeDict, $"PriorityDropDownButton{state}NormalBrush");
        _bgHover = CloneBrush(themeDict, $"PriorityDropDownButton{state}HoverBrush");
        _bgPress = CloneBrush(themeDict, $"PriorityDropDownButton{state}PressBrush");
        _fgNormal = CloneBrush(themeDict, $"PriorityDropDownButton{state}ForegroundNormalBrush");
        _fgHover = CloneBrush(themeDict, $"PriorityDropDownButton{state}ForegroundHoverBrush");
        _fgPress = CloneBrush(themeDict, $"PriorityDropDownButton{state}ForegroundPressBrush");

        // Press brushes are never reapplied here, so a repaint during a press shows the normal or
        // hover state.
        if (_isFlyoutOpen)
        {
            ApplyNormal();
        }
        else if (_isPointerOver)
        {
            ApplyHover();
        }
        else
        {
            ApplyNormal();
        }
    }

    private ResourceDictionary? GetCurrentThemeDictionary()
    {
        // The element's own ActualTheme wins; only when it is neither Light nor Dark does the
        // application's RequestedTheme decide.
        var current = ActualTheme == ElementTheme.Light ? "Light" :
                      ActualTheme == ElementTheme.Dark ? "Dark" :
                      Application.Current.RequestedTheme == Microsoft.UI.Xaml.ApplicationTheme.Dark ? "Dark" : "Light";

        // Only this control's own Resources.ThemeDictionaries are searched, matched by the exact
        // key "Light" or "Dark".
        foreach (var kvp in Resources.ThemeDictionaries)
        {
            if (kvp.Key is string k && k == current)
                return kvp.Value as ResourceDictionary;
        }
        return null;
    }

    private static SolidColorBrush CloneBrush(ResourceDictionary dict, string key)
    {
        // A new brush with the same color is returned, so the button is never given the
        // dictionary's brush instance; a missing or non-solid resource yields Gray.
        if (dict.TryGetValue(key, out var res) && res is SolidColorBrush brush)
            return new SolidColorBrush(brush.Color);
        return new SolidColorBrush(Colors.Gray);
    }

    private void ApplyNormal()
    {
        PriorityButton.Foreground = _fgNormal;
        PriorityButton.Background = _bgNormal;
    }

    private void ApplyHover()
    {
        PriorityButton.Foreground = _fgHover;
        PriorityButton.Background = _bgHover;
    }

    private void ApplyPress()
    {
        PriorityButton.Foreground = _fgPress;
        PriorityButton.Background = _bgPress;
    }

    private void OnFlyoutOpened(object sender, object e)
    {
        _isFlyoutOpen = true;
        ApplyNormal();
    }

    private void OnFlyoutClosed(object sender, object e)
    {
        _isFlyoutOpen = false;
        if (_isPointerOver) ApplyHover();
        else ApplyNormal();
    }

    private void OnButtonPointerEntered(object sender, PointerRoutedEventArgs e)
    {
        _isPointerOver = true;
        if (!_isFlyoutOpen) ApplyHover();
    }

    private void OnButtonPointerExited(object sender, PointerRoutedEventArgs e)
    {
        _isPointerOver = false;
        if (!_isFlyoutOpen) ApplyNormal();
    }

    /// <summary>
    /// Press repaints even while the flyout is open; release and the flyout handlers restore the
    /// proper state afterwards.
    /// </summary>
    private void OnButtonPointerPressed(object sender, PointerRoutedEventArgs e) => ApplyPress();

    /// <summary>
    /// While the flyout is open, release leaves the brushes as they are, because the open flyout
    /// keeps the button in its normal state.
    /// </summary>
    private void OnButtonPointerReleased(object sender, PointerRoutedEventArgs e)
    {
        if (!_isFlyoutOpen)
        {
            if (_isPointerOver) ApplyHover();
            else ApplyNormal();
        }
    }

    /// <summary>
    /// A canceled pointer is treated like an exit, so no hover look is left behind.
    /// </summary>
    private void OnButtonPointerCanceled(object sender, PointerRoutedEventArgs e)
    {
        _isPointerOver = false;
        if (!_isFlyoutOpen) ApplyNormal();
    }

    /// <summary>
    /// An unrecognised tag selects Auto; the assignment goes through OnPriorityChanged, which
    /// updates the text and colors and raises the event.
    /// </summary>
    private void OnPrioritySelected(object sender, RoutedEventArgs e)
    {
        if (sender is MenuFlyoutItem item && item.Tag is string tag)
        {
            SelectedPriority = tag switch
            {
                "Auto" => PriorityType.Auto,
                "Highest" => PriorityType.Highest,
                "Excluded" => PriorityType.Excluded,
                _ => PriorityType.Auto
            };
        }
    }

    private void UpdateDisabledPresentation()
    {
        var isDisabled = !this.IsEnabled;

        if (PriorityButton.Flyout is MenuFlyout menu)
        {
            foreach (var item in menu.Items)
            {
                if (item is MenuFlyoutItem mfi)
                {
                    var isExcluded = mfi.Tag is string t && t == "Excluded";
                    // When disabled, every item except the one tagged Excluded is collapsed;
                    // enabling makes all items visible again.
                    mfi.Visibility = isDisabled && !isExcluded ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }

        // This assignment triggers OnPriorityChanged, which raises PriorityChanged. Re-enabling
        // the control does not restore the earlier priority.
        if (isDisabled && SelectedPriority != PriorityType.Excluded) SelectedPriority = PriorityType.Excluded;

        // ApplyTemplate ensures the template's parts exist, so the chevron can be found before the
        // first layout pass; if it is not found, its visibility is left unchanged.
        PriorityButton.ApplyTemplate();
        if (FindDescendantByName(PriorityButton, "ChevronIcon") is UIElement chevron)
            chevron.Visibility = isDisabled ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// The search is depth-first and returns the first element with the given name in pre-order, or
    /// null if none exists.
    /// </summary>
    private static FrameworkElement? FindDescendantByName(DependencyObject parent, string name)
    {
        int count = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < count; i++)
        {
            var child = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChild(parent, i);
            if (child is FrameworkElement fe && fe.Name == name) return fe;
            var result = FindDescendantByName(child, name);
            if (result != null) return result;
        }
        return null;
    }
}
