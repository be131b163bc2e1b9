/*
 * A templated WinUI control that shows an observable list of strings as a horizontal row of
 * rounded, tappable tab borders inside a clipped container, with left and right arrows that page
 * through the row when it overflows. OnApplyTemplate looks up the named parts, wires the arrow
 * pointer events and builds the tabs. A new ItemsSource, or any change to its contents, rebuilds
 * every tab, while a new SelectedIndex only recolors the existing tabs and raises
 * SelectionChanged. Scrolling shifts the tab panel left by _scrollOffset through a render
 * translation, and UpdateScrollState keeps that offset between zero and the overflow width
 * whenever sizes, spacing or tabs change.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using FontWeight = Windows.UI.Text.FontWeight;

namespace TabBarControl
{
    /// <summary>
    /// Each part is fetched with an "as" cast and every use checks for null, so a template that
    /// lacks a part, or supplies the wrong type, only disables the features that depend on it.
    /// </summary>
    [TemplatePart(Name = "PART_LeftArrow",       Type = typeof(Border))]
    [TemplatePart(Name = "PART_RightArrow",      Type = typeof(Border))]
    [TemplatePart(Name = "PART_TabContainer",    Type = typeof(Border))]
    [TemplatePart(Name = "PART_TabPanel",        Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_LeftArrowPath",   Type = typeof(Path))]
    [TemplatePart(Name = "PART_RightArrowPath",  Type = typeof(Path))]
    [TemplatePart(Name = "PART_ClipRect",        Type = typeof(RectangleGeometry))]
    public class TabControl : Control
    {
        // === Template Part Names ===
        private const string PartLeftArrow      = "PART_LeftArrow";
        private const string PartRightArrow     = "PART_RightArrow";
        private const string PartTabContainer   = "PART_TabContainer";
        private const string PartTabPanel       = "PART_TabPanel";
        private const string PartLeftArrowPath  = "PART_LeftArrowPath";
        private const string PartRightArrowPath = "PART_RightArrowPath";
        private const string PartClipRect       = "PART_ClipRect";

        // === Fields ===
        private Border?            _leftArrow;
        private Border?            _rightArrow;
        private Border?            _tabContainer;
        private StackPanel?        _tabPanel;
        private Path?              _leftArrowPath;
        private Path?              _rightArrowPath;
        private RectangleGeometry? _clipRect;

        /// <summary>
        /// Remembers which collection currently has OnCollectionChanged attached, so the handler
        /// can be detached from it when ItemsSource is replaced.
        /// </summary>
        private ObservableCollection<string>? _trackedSource;
        /// <summary>
        /// How far in pixels the tab panel is shifted left; the arrow handlers and
        /// UpdateScrollState keep it between 0 and GetMaxScrollOffset.
        /// </summary>
        private double _scrollOffset = 0;

        /// <summary>
        /// One shared white brush, used wherever a color property is null, except for the
        /// unselected tab background, which falls back to transparent.
        /// </summary>
        private static readonly SolidColorBrush FallbackBrush
            = new(Colors.White);

        /// <summary>
        /// The pointer states of an arrow, each mapped to one of the three arrow brush properties
        /// by SetArrowState.
        /// </summary>
        private enum ArrowState { Normal, PointerOver, Pressed }

        // === Dependency Properties ===

        public ObservableCollection<string>? ItemsSource
        {
            get => (ObservableCollection<string>?)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        /// <summary>
        /// Changing this property moves the CollectionChanged subscription to the new collection,
        /// resets the scroll offset and rebuilds the tabs; SelectedIndex is left as it was.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource),
                typeof(ObservableCollection<string>), typeof(TabControl),
                new PropertyMetadata(null, OnItemsSourceChanged));

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }
        /// <summary>
        /// Defaults to 0 and is not range-checked; a value that matches no tab position simply
        /// leaves every tab drawn as unselected.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(nameof(SelectedIndex),
                typeof(int), typeof(TabControl),
                new PropertyMetadata(0, OnSelectedIndexChanged));

        public CornerRadius TabCornerRadius
        {
            get => (CornerRadius)GetValue(TabCornerRadiusProperty);
            set => SetValue(TabCornerRadiusProperty, value);
        }
        /// <summary>
        /// This property and the font, size, weight and text margin properties below have no change
        /// callback, so they are read only in CreateTabButton and reach existing tabs only on the
        /// next rebuild.
        /// </summary>
        public static readonly DependencyProperty TabCornerRadiusProperty =
            DependencyProperty.Register(nameof(TabCornerRadius),
                typeof(CornerRadius), typeof(TabControl),
                new PropertyMetadata(new CornerRadius(18)));

        public FontFamily TabFontFamily
        {
            get => (FontFamily)GetValue(TabFontFamilyProperty);
            set => SetValue(TabFontFamilyProperty, value);
        }
        public static readonly DependencyProperty TabFontFamilyProperty =
            DependencyProperty.Register(nameof(TabFontFamily),
                typeof(FontFamily), typeof(TabControl),
                new PropertyMetadata(new FontFamily("Yu Gothic")));

        public double TabFontSize
        {
            get => (double)GetValue(TabFontSizeProperty);
            set => SetValue(TabFontSizeProperty, value);
        }
        public static readonly DependencyProperty TabFontSizeProperty =
            DependencyProperty.Register(nameof(TabFontSize),
                typeof(double), typeof(TabControl),
                new PropertyMetadata(13.0));

        public FontWeight TabFontWeight
        {
            get => (FontWeight)GetValue(TabFontWeightProperty);
            set => SetValue(TabFontWeightProperty, value);
        }
        public static readonly DependencyProperty TabFontWeightProperty =
            DependencyProperty.Register(nameof(TabFontWeight),
                typeof(FontWeight), typeof(TabControl),
                new PropertyMetadata(FontWeights.Bold));

        public Thickness TabTextMargin
        {
            get => (Thickness)GetValue(TabTextMarginProperty);
            set => SetValue(TabTextMarginProperty, value);
        }
        public static readonly DependencyProperty TabTextMarginProperty =
            DependencyProperty.Register(nameof(TabTextMargin),
                typeof(Thickness), typeof(TabControl),
                new PropertyMetadata(new Thickness(16, 6, 16, 6)));

        public double TabSpacing
        {
            get => (double)GetValue(TabSpacingProperty);
            set => SetValue(TabSpacingProperty, value);
        }
        /// <summary>
        /// Unlike the other styling values, spacing has a callback that updates the live panel and
        /// recomputes the scroll state, because it changes the total row width.
        /// </summary>
        public static readonly DependencyProperty TabSpacingProperty =
            DependencyProperty.Register(nameof(TabSpacing),
                typeof(double), typeof(TabControl),
                new PropertyMetadata(6.0, OnTabSpacingChanged));

        public Brush? TabNormalBackground
        {
            get => (Brush?)GetValue(TabNormalBackgroundProperty);
            set => SetValue(TabNormalBackgroundProperty, value);
        }
        /// <summary>
        /// The tab and arrow brushes also have no callback; they are applied when tabs are built,
        /// on selection change, on hover and on theme change, and a null value means the fallback
        /// color.
        /// </summary>
        public static readonly DependencyProperty TabNormalBackgroundProperty =
            DependencyProperty.Register(nameof(TabNormalBackground),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        public Brush? TabHoverBackground
        {
            get => (Brush?)GetValue(TabHoverBackgroundProperty);
            set => SetValue(TabHoverBackgroundProperty, value);
        }
        public static readonly DependencyProperty TabHoverBackgroundProperty =
            DependencyProperty.Register(nameof(TabHoverBackground),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        public Brush? TabSelectedBackground
        {
            get => (Brush?)GetValue(TabSelectedBackgroundProperty);
            set => SetValue(TabSelectedBackgroundProperty, value);
        }
        public static readonly DependencyProperty TabSelectedBackgroundProperty =
            DependencyProperty.Register(nameof(TabSelectedBackground),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        public Brush? TabNormalForeground
        {
            get => (Brush?)GetValue(TabNormalForegroundProperty);
            set => SetValue(TabNormalForegroundProperty, value);
        }
        public static readonly DependencyProperty TabNormalForegroundProperty =
            DependencyProperty.Register(nameof(TabNormalForeground),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        public Brush? TabHoverForeground
        {
            get => (Brush?)GetValue(TabHoverForegroundProperty);
            set => SetValue(TabHoverForegroundProperty, value);
        }
        public static readonly DependencyProperty TabHoverForegroundProperty =
            DependencyProperty.Register(nameof(TabHoverForeground),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        public Brush? TabSelectedForeground
        {
            get => (Brush?)GetValue(TabSelectedForegroundProperty);
            set => SetValue(TabSelectedForegroundProperty, value);
        }
        public static readonly DependencyProperty TabSelectedForegroundProperty =
            DependencyProperty.Register(nameof(TabSelectedForeground),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        /// <summary>
        /// The template's own arrow fill stays in effect until the first pointer event or theme
        /// change replaces it with one of these brushes.
        /// </summary>
        public Brush? ArrowNormalColor
        {
            get => (Brush?)GetValue(ArrowNormalColorProperty);
            set => SetValue(ArrowNormalColorProperty, value);
        }
        public static readonly DependencyProperty ArrowNormalColorProperty =
            DependencyProperty.Register(nameof(ArrowNormalColor),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        public Brush? ArrowHoverColor
        {
            get => (Brush?)GetValue(ArrowHoverColorProperty);
            set => SetValue(ArrowHoverColorProperty, value);
        }
        public static readonly DependencyProperty ArrowHoverColorProperty =
            DependencyProperty.Register(nameof(ArrowHoverColor),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        public Brush? ArrowPressedColor
        {
            get => (Brush?)GetValue(ArrowPressedColorProperty);
            set => SetValue(ArrowPressedColorProperty, value);
        }
        public static readonly DependencyProperty ArrowPressedColorProperty =
            DependencyProperty.Register(nameof(ArrowPressedColor),
                typeof(Brush), typeof(TabControl),
                new PropertyMetadata(null));

        // === SelectionChanged Event ===
        public event EventHandler<int>? SelectionChanged;

        // === Constructor ===
        public TabControl()
        {
            // Makes the default style keyed to this type apply, which is where the template and
            // its named parts come from.
            DefaultStyleKey = typeof(TabControl);
            // The control's own size and the container's size can change independently, so both
            // trigger UpdateScrollState.
            SizeChanged += OnControlSizeChanged;
            ActualThemeChanged += OnActualThemeChanged;
        }

        // === Template Apply ===
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template parts must be assigned before RebuildTabs runs, because it needs the
            // panel and container to build and measure the tabs.
            _leftArrow       = GetTemplateChild(PartLeftArrow)      as Border;
            _rightArrow      = GetTemplateChild(PartRightArrow)     as Border;
            _tabContainer    = GetTemplateChild(PartTabContainer)   as Border;
            _tabPanel        = GetTemplateChild(PartTabPanel)       as StackPanel;
            _leftArrowPath   = GetTemplateChild(PartLeftArrowPath)  as Path;
            _rightArrowPath  = GetTemplateChild(PartRightArrowPath) as Path;
            _clipRect        = GetTemplateChild(PartClipRect)       as RectangleGeometry;

            // The container's size drives both the clip rectangle and the arrow visibility, so it
            // gets its own size handler.
            if (_tabContainer is not null)
                _tabContainer.SizeChanged += OnTabContainerSizeChanged;

            SetupArrowEvents();
            RebuildTabs();
        }
        // === Theme Changed ===
        private void OnActualThemeChanged(FrameworkElement sender, object args)
        {
            // Re-resolves the tab brushes and resets both arrows to the normal color, which
            // discards any hover or pressed fill showing at the time.
            UpdateTabVisuals();
            if (_leftArrowPath is not null)
                _leftArrowPath.Fill = ArrowNormalColor ?? FallbackBrush;
            if (_rightArrowPath is not null)
                _rightArrowPath.Fill = ArrowNormalColor ?? FallbackBrush;
        }

        // === Property Changed Handlers ===

        private static void OnItemsSourceChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is not TabControl control) return;

            // Detaching from the old collection first stops a list that is no longer shown from
            // triggering rebuilds.
            if (control._trackedSource is not null)
                control._trackedSource.CollectionChanged
                    -= control.OnCollectionChanged;

            control._trackedSource = e.NewValue
                as ObservableCollection<string>;

            if (control._trackedSource is not null)
                control._trackedSource.CollectionChanged
                    += control.OnCollectionChanged;

            // A new list starts scrolled fully left; RebuildTabs then clamps the offset again once
            // the new widths are known.
            control._scrollOffset = 0;
            control.RebuildTabs();
        }

        private static void OnSelectedIndexChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is not TabControl control) return;
            // Recoloring happens before the event fires, so handlers already see the new tab
            // colors.
            control.UpdateTabVisuals();
            control.SelectionChanged?.Invoke(control, (int)e.NewValue);
        }

        private static void OnTabSpacingChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Before the template is applied there is no panel; the stored value is picked up
            // later when RebuildTabs sets Spacing.
            if (d is not TabControl control
                || control._tabPanel is null) return;

            control._tabPanel.Spacing = (double)e.NewValue;
            control.UpdateScrollState();
        }

        // === Event Handlers ===

        private void OnCollectionChanged(object? sender,
            System.Collections.Specialized
                .NotifyCollectionChangedEventArgs e)
        {
            // Every kind of change (add, remove, move, replace or reset) rebuilds all the tabs
            // from scratch, which also renumbers the indices stored in their Tags.
            RebuildTabs();
        }

        private void OnControlSizeChanged(object sender,
            SizeChangedEventArgs e)
        {
            UpdateScrollState();
        }

        private void OnTabContainerSizeChanged(object? sender,
            SizeChangedEventArgs e)
        {
            // The clip follows the container's current bounds from its origin, so the translated
            // panel is cut off at the container edges instead of drawing over the arrows.
            if (_clipRect is not null)
                _clipRect.Rect = new Rect(0, 0,
                    e.NewSize.Width, e.NewSize.Height);

            UpdateScrollState();
        }

        // === Arrow Button Setup ===

        private void SetupArrowEvents()
        {
            if (_leftArrow is not null)
            {
                // Release returns to the hover color rather than normal because the pointer is
                // still over the arrow; leaving it restores the normal color.
                _leftArrow.PointerEntered += (_, _) =>
                    SetArrowState(_leftArrowPath,
                        ArrowState.PointerOver);
                _leftArrow.PointerExited += (_, _) =>
                    SetArrowState(_leftArrowPath,
                        ArrowState.Normal);
                _leftArrow.PointerPressed += (_, _) =>
                    SetArrowState(_leftArrowPath,
                        ArrowState.Pressed);
                _leftArrow.PointerReleased += (_, _) =>
                    SetArrowState(_leftArrowPath,
                        ArrowState.PointerOver);
                _leftArrow.Tapped += OnLeftArrowTapped;
            }

            if (_rightArrow is not null)
            {
                _rightArrow.PointerEntered += (_, _) =>
                    SetArrowState(_rightArrowPath,
                        ArrowState.PointerOver);
                _rightArrow.PointerExited += (_, _) =>
                    SetArrowState(_rightArrowPath,
                        ArrowState.Normal);
                _rightArrow.PointerPressed += (_, _) =>
                    SetArrowState(_rightArrowPath,
                        ArrowState.Pressed);
                _rightArrow.PointerReleased += (_, _) =>
                    SetArrowState(_rightArrowPath,
                        ArrowState.PointerOver);
                _rightArrow.Tapped += OnRightArrowTapped;
            }
        }

        private void SetArrowState(Path? arrowPath, ArrowState state)
        {
            if (arrowPath is null) return;
            // Any state other than hover or pressed falls to the normal brush.
            arrowPath.Fill = state switch
            {
                ArrowState.PointerOver =>
                    ArrowHoverColor ?? FallbackBrush,
                ArrowState.Pressed =>
                    ArrowPressedColor ?? FallbackBrush,
                _ =>
                    ArrowNormalColor ?? FallbackBrush
            };
        }

        private void OnLeftArrowTapped(object sender, TappedRoutedEventArgs e)
        {
            if (_tabContainer is null || _tabPanel is null) return;

            // Each tap scrolls by half the visible width; e.g. with a 300-wide container and
            // offset 400, the offset becomes 250, and it never goes below 0.
            double step = _tabContainer.ActualWidth * 0.5;
            _scrollOffset = Math.Max(0, _scrollOffset - step);
            ApplyScroll();
            // Marking the tap handled stops it from routing further to ancestors.
            e.Handled = true;
        }

        private void OnRightArrowTapped(object sender, TappedRoutedEventArgs e)
        {
            if (_tabContainer is null || _tabPanel is null) return;

            // Clamped at the overflow width; e.g. tabs totalling 700 in a 300-wide container give
            // a maximum of 400, so from 250 a tap goes to 400 and later taps stay there.
            double maxOffset = GetMaxScrollOffset();
            double step = _tabContainer.ActualWidth * 0.5;
            _scrollOffset = Math.Min(maxOffset, _scrollOffset + step);
            ApplyScroll();
            e.Handled = true;
        }

        // === Build Tabs ===

        private void RebuildTabs()
        {
            // Nothing can be built until OnApplyTemplate has found the panel.
            if (_tabPanel is null) return;

            // Children are cleared before the null check, so setting ItemsSource to null empties
            // the row.
            _tabPanel.Children.Clear();
            if (ItemsSource is null) return;

            _tabPanel.Spacing = TabSpacing;

            for (int i = 0; i < ItemsSource.Count; i++)
            {
                // Each tab's position in the list becomes its index, stored in the border's Tag.
                var tab = CreateTabButton(i, ItemsSource[i]);
                _tabPanel.Children.Add(tab);
            }

            // Forces a layout pass, so the scroll state is computed from the new children and an
            // up-to-date container ActualWidth.
            _tabPanel.UpdateLayout();
            UpdateScrollState();
        }

        private UIElement CreateTabButton(int index, string text)
        {
            // The selected look is decided once here; later selection changes are handled by
            // UpdateTabVisuals.
            bool isSelected = index == SelectedIndex;

            var textBlock = new TextBlock
            {
                Text                = text,
                VerticalAlignment   = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Foreground = isSelected
                    ? (TabSelectedForeground ?? FallbackBrush)
                    : (TabNormalForeground   ?? FallbackBrush),
                FontFamily = TabFontFamily,
                FontSize   = TabFontSize,
                FontWeight = TabFontWeight
            };

            // An unselected tab with no normal background gets a new transparent brush, while a
            // selected one falls back to the shared white brush.
            var border = new Border
            {
                Child      = textBlock,
                Background = isSelected
                    ? (TabSelectedBackground ?? FallbackBrush)
                    : (TabNormalBackground   ?? new SolidColorBrush(Colors.Transparent)),
                CornerRadius = TabCornerRadius,
                Padding      = TabTextMargin,
                Tag          = index
            };

            // Hover colors apply only to unselected tabs; SelectedIndex is read when the event
            // fires, so the selected tab keeps its look under the pointer.
            border.PointerEntered += (_, _) =>
            {
                if ((int)border.Tag != SelectedIndex)
                {
                    border.Background    = TabHoverBackground    ?? FallbackBrush;
                    textBlock.Foreground = TabHoverForeground    ?? FallbackBrush;
                }
            };

            // Leaving an unselected tab restores the same normal colors that UpdateTabVisuals
            // uses.
            border.PointerExited += (_, _) =>
            {
                if ((int)border.Tag != SelectedIndex)
                {
                    border.Background    = TabNormalBackground   ?? new SolidColorBrush(Colors.Transparent);
                    textBlock.Foreground = TabNormalForeground   ?? FallbackBrush;
                }
            };

            border.IsTapEnabled = true;
            // Setting SelectedIndex runs OnSelectedIndexChanged, which recolors every tab and
            // raises SelectionChanged.
            border.Tapped += (_, _) =>
                SelectedIndex = (int)border.Tag;

            return border;
        }

        // === Visual Update ===

        private void UpdateTabVisuals()
        {
            if (_tabPanel is null) return;

            // The brushes are resolved once per pass, so every unselected tab shares one
            // transparent fallback brush.
            var normalBg  = TabNormalBackground   ?? new SolidColorBrush(Colors.Transparent);
            var selectedBg = TabSelectedBackground ?? FallbackBrush;
            var normalFg  = TabNormalForeground   ?? FallbackBrush;
            var selectedFg = TabSelectedForeground ?? FallbackBrush;

            for (int i = 0; i < _tabPanel.Children.Count; i++)
            {
                // Children that are not a Border holding a TextBlock are skipped; the loop
                // position is used as the index, which matches the Tag because RebuildTabs adds
                // tabs in list order.
                if (_tabPanel.Children[i] is not Border border) continue;
                if (border.Child is not TextBlock textBlock) continue;

                bool isSelected = i == SelectedIndex;
                border.Background    = isSelected ? selectedBg  : normalBg;
                textBlock.Foreground = isSelected ? selectedFg  : normalFg;
            }
        }

        // === Scroll Logic ===

        private double GetTotalTabsWidth()
        {
            // An empty or missing panel has zero width, so no scrolling is needed.
            if (_tabPanel is null || _tabPanel.Children.Count == 0)
                return 0;

            double total = 0;
            foreach (UIElement child in _tabPanel.Children)
            {
                if (child is not FrameworkElement fe) continue;
                // Measuring with unlimited space gives each tab its natural width, whatever the
                // current layout allows.
                fe.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                total += fe.DesiredSize.Width;
            }

            // n tabs have n - 1 gaps; e.g. tabs 100, 120 and 80 wide with spacing 6 total 300 + 12
            // = 312.
            if (_tabPanel.Children.Count > 1)
                total += _tabPanel.Spacing * (_tabPanel.Children.Count - 1);

            return total;
        }

        private double GetMaxScrollOffset()
        {
            if (_tabPanel is null || _tabContainer is null) return 0;

            double totalWidth  = GetTotalTabsWidth();
            double visibleWidth = _tabContainer.ActualWidth;

            // The result is never negative; e.g. 312 of tabs in a 250-wide container gives 62, and
            // a container 400 wide gives 0.
            return Math.Max(0, totalWidth - visibleWidth);
        }

        private void ApplyScroll()
        {
            if (_tabPanel is null) return;

            // A negative X shifts the panel left by the offset; a new transform is assigned on
            // each call.
            _tabPanel.RenderTransform = new TranslateTransform
            {
                X = -_scrollOffset
            };
        }

        private void SetArrowVisible(Border? arrow, Path? path, bool visible)
        {
            if (arrow is null) return;
            // Opacity and hit testing change instead of Visibility, so the arrows take up the same
            // layout space whether shown or hidden.
            arrow.Opacity            = visible ? 1.0 : 0.0;
            arrow.IsHitTestVisible   = visible;
            if (path is not null)
                path.Opacity = visible ? 1.0 : 0.0;
        }

        private void UpdateScrollState()
        {
            if (_tabPanel is null || _tabContainer is null) return;

            double totalWidth   = GetTotalTabsWidth();
            double visibleWidth = _tabContainer.ActualWidth;

            // The arrows appear only when the tabs overflow; e.g. 312 of tabs in a 250-wide
            // container shows them.
            bool needsScroll = totalWidth > visibleWidth;

            SetArrowVisible(_leftArrow,  _leftArrowPath,  needsScroll);
            SetArrowVisible(_rightArrow, _rightArrowPath, needsScroll);

            // Without overflow the row snaps back to the start; with overflow the offset is
            // clamped, so a wider container or fewer tabs leave no empty gap at the right.
            if (!needsScroll)
            {
                _scrollOffset = 0;
            }
            else
            {
                double maxOffset = GetMaxScrollOffset();
                _scrollOffset = Math.Min(_scrollOffset, maxOffset);
            }

            // Applied on every call, so the transform always reflects the offset after it has been
            // reset or clamped.
            ApplyScroll();
        }
    }
}
