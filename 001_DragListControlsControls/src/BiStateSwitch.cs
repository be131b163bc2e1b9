using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;

namespace DragListControls.Controls
{
    /// <summary>
    /// A two-part toggle switch with independently styleable Left/Right halves.
    /// Inherits CornerRadius for outer corner rounding.
    /// </summary>
    [TemplatePart(Name = PartLeftBorder, Type = typeof(Border))]
    [TemplatePart(Name = PartRightBorder, Type = typeof(Border))]
    public sealed class BiStateSwitch : ToggleButton
    {
        /// <summary>
        /// Template part names that OnApplyTemplate looks up with GetTemplateChild; a template
        /// without them leaves the border fields null, and ApplyCornerRadius then does nothing.
        /// </summary>
        private const string PartLeftBorder = "PART_LeftBorder";
        private const string PartRightBorder = "PART_RightBorder";
        /// <summary>
        /// Name of the visual state group whose state changes set _pointerState; it is searched for
        /// only among the groups attached to the template element named "RootGrid".
        /// </summary>
        private const string CommonStatesGroupName = "CommonStates";

        /// <summary>
        /// Pointer state is tracked for the control as a whole, so both halves always resolve their
        /// brushes for the same pointer state.
        /// </summary>
        private enum PointerState { Normal, Hover, Pressed }
        /// <summary>
        /// Set only by OnCommonStateChanged and read by ResolveBrush; it stays Normal until the
        /// first CommonStates transition, including while no template is applied.
        /// </summary>
        private PointerState _pointerState = PointerState.Normal;

        /// <summary>
        /// Replaced on every OnApplyTemplate call, and null when the template has no matching
        /// Border part.
        /// </summary>
        private Border? _leftBorder;
        private Border? _rightBorder;
        /// <summary>
        /// Kept so that its CurrentStateChanged handler can be removed when the template is applied
        /// again; otherwise an old group would keep this control subscribed.
        /// </summary>
        private VisualStateGroup? _commonStates;
        /// <summary>
        /// Token returned by RegisterPropertyChangedCallback for CornerRadius; zero means no
        /// callback has been registered yet, which OnApplyTemplate uses to decide whether to
        /// unregister first.
        /// </summary>
        private long _cornerRadiusToken;

        // === DependencyProperties ===
        private static readonly Brush DefaultBrush = new SolidColorBrush(Colors.Gray);

        /// <summary>
        /// The four Resolved properties are the output of UpdateVisualState, which is the only code
        /// here that writes them; they have no default, so they read null until UpdateVisualState
        /// first runs.
        /// </summary>
        public static readonly DependencyProperty ResolvedLeftForegroundProperty =
            DependencyProperty.Register(nameof(ResolvedLeftForeground), typeof(Brush),
                typeof(BiStateSwitch), null);

        public static readonly DependencyProperty ResolvedRightForegroundProperty =
            DependencyProperty.Register(nameof(ResolvedRightForeground), typeof(Brush),
                typeof(BiStateSwitch), null);

        public static readonly DependencyProperty ResolvedLeftBackgroundProperty =
            DependencyProperty.Register(nameof(ResolvedLeftBackground), typeof(Brush),
                typeof(BiStateSwitch), null);

        public static readonly DependencyProperty ResolvedRightBackgroundProperty =
            DependencyProperty.Register(nameof(ResolvedRightBackground), typeof(Brush),
                typeof(BiStateSwitch), null);

        /// <summary>
        /// Plain string defaults for the two labels; nothing in this class reads them, so changing
        /// them does not trigger UpdateVisualState.
        /// </summary>
        public static readonly DependencyProperty OnContentProperty =
            DependencyProperty.Register(nameof(OnContent), typeof(string),
                typeof(BiStateSwitch), new PropertyMetadata("ON"));

        public static readonly DependencyProperty OffContentProperty =
            DependencyProperty.Register(nameof(OffContent), typeof(string),
                typeof(BiStateSwitch), new PropertyMetadata("OFF"));

        /// <summary>
        /// IsOn is the value OnToggle flips; its change callback copies it into IsChecked and
        /// re-resolves the brushes.
        /// </summary>
        public static readonly DependencyProperty IsOnProperty =
            DependencyProperty.Register(nameof(IsOn), typeof(bool),
                typeof(BiStateSwitch),
                new PropertyMetadata(false, OnIsOnChanged));

        /// <summary>
        /// Both disabled brushes default to null; the disabled look only takes effect when
        /// Disabled_Foreground is non-null, as UpdateVisualState checks.
        /// </summary>
        public static readonly DependencyProperty Disabled_BackgroundProperty =
            DependencyProperty.Register(nameof(Disabled_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Disabled_ForegroundProperty =
            DependencyProperty.Register(nameof(Disabled_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        /// <summary>
        /// The twelve OnState_/OffState_ brushes are the base palette, each defaulting to
        /// DefaultBrush; every change to any brush property here calls OnBrushChanged, which
        /// re-resolves all four outputs.
        /// </summary>
        public static readonly DependencyProperty OnState_Normal_BackgroundProperty =
            DependencyProperty.Register(nameof(OnState_Normal_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OnState_Hover_BackgroundProperty =
            DependencyProperty.Register(nameof(OnState_Hover_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OnState_Pressed_BackgroundProperty =
            DependencyProperty.Register(nameof(OnState_Pressed_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OnState_Normal_ForegroundProperty =
            DependencyProperty.Register(nameof(OnState_Normal_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OnState_Hover_ForegroundProperty =
            DependencyProperty.Register(nameof(OnState_Hover_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OnState_Pressed_ForegroundProperty =
            DependencyProperty.Register(nameof(OnState_Pressed_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OffState_Normal_BackgroundProperty =
            DependencyProperty.Register(nameof(OffState_Normal_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OffState_Hover_BackgroundProperty =
            DependencyProperty.Register(nameof(OffState_Hover_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OffState_Pressed_BackgroundProperty =
            DependencyProperty.Register(nameof(OffState_Pressed_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OffState_Normal_ForegroundProperty =
            DependencyProperty.Register(nameof(OffState_Normal_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OffState_Hover_ForegroundProperty =
            DependencyProperty.Register(nameof(OffState_Hover_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        public static readonly DependencyProperty OffState_Pressed_ForegroundProperty =
            DependencyProperty.Register(nameof(OffState_Pressed_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(DefaultBrush, OnBrushChanged));

        /// <summary>
        /// The twenty-four Left_/Right_ brushes are per-half overrides that default to null; a null
        /// override falls back slot by slot to the matching OnState_ or OffState_ base brush in
        /// ResolveBrush.
        /// </summary>
        public static readonly DependencyProperty Left_OnState_Normal_BackgroundProperty =
            DependencyProperty.Register(nameof(Left_OnState_Normal_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OnState_Hover_BackgroundProperty =
            DependencyProperty.Register(nameof(Left_OnState_Hover_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OnState_Pressed_BackgroundProperty =
            DependencyProperty.Register(nameof(Left_OnState_Pressed_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OnState_Normal_ForegroundProperty =
            DependencyProperty.Register(nameof(Left_OnState_Normal_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OnState_Hover_ForegroundProperty =
            DependencyProperty.Register(nameof(Left_OnState_Hover_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OnState_Pressed_ForegroundProperty =
            DependencyProperty.Register(nameof(Left_OnState_Pressed_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OffState_Normal_BackgroundProperty =
            DependencyProperty.Register(nameof(Left_OffState_Normal_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OffState_Hover_BackgroundProperty =
            DependencyProperty.Register(nameof(Left_OffState_Hover_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OffState_Pressed_BackgroundProperty =
            DependencyProperty.Register(nameof(Left_OffState_Pressed_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OffState_Normal_ForegroundProperty =
            DependencyProperty.Register(nameof(Left_OffState_Normal_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OffState_Hover_ForegroundProperty =
            DependencyProperty.Register(nameof(Left_OffState_Hover_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Left_OffState_Pressed_ForegroundProperty =
            DependencyProperty.Register(nameof(Left_OffState_Pressed_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OnState_Normal_BackgroundProperty =
            DependencyProperty.Register(nameof(Right_OnState_Normal_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OnState_Hover_BackgroundProperty =
            DependencyProperty.Register(nameof(Right_OnState_Hover_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OnState_Pressed_BackgroundProperty =
            DependencyProperty.Register(nameof(Right_OnState_Pressed_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OnState_Normal_ForegroundProperty =
            DependencyProperty.Register(nameof(Right_OnState_Normal_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OnState_Hover_ForegroundProperty =
            DependencyProperty.Register(nameof(Right_OnState_Hover_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OnState_Pressed_ForegroundProperty =
            DependencyProperty.Register(nameof(Right_OnState_Pressed_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OffState_Normal_BackgroundProperty =
            DependencyProperty.Register(nameof(Right_OffState_Normal_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OffState_Hover_BackgroundProperty =
            DependencyProperty.Register(nameof(Right_OffState_Hover_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OffState_Pressed_BackgroundProperty =
            DependencyProperty.Register(nameof(Right_OffState_Pressed_Background), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OffState_Normal_ForegroundProperty =
            DependencyProperty.Register(nameof(Right_OffState_Normal_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OffState_Hover_ForegroundProperty =
            DependencyProperty.Register(nameof(Right_OffState_Hover_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        public static readonly DependencyProperty Right_OffState_Pressed_ForegroundProperty =
            DependencyProperty.Register(nameof(Right_OffState_Pressed_Foreground), typeof(Brush),
                typeof(BiStateSwitch), new PropertyMetadata(null, OnBrushChanged));

        // === Properties ===
        public Brush ResolvedLeftForeground
        {
            // Getters cast straight to Brush, so they return null if the value is still unset.
            get => (Brush)GetValue(ResolvedLeftForegroundProperty);
            // Private setter keeps callers from writing the output brushes; they are recomputed
            // from the state and palette properties instead.
            private set => SetValue(ResolvedLeftForegroundProperty, value);
        }

        public Brush ResolvedRightForeground
        {
            get => (Brush)GetValue(ResolvedRightForegroundProperty);
            private set => SetValue(ResolvedRightForegroundProperty, value);
        }

        public Brush ResolvedLeftBackground
        {
            get => (Brush)GetValue(ResolvedLeftBackgroundProperty);
            private set => SetValue(ResolvedLeftBackgroundProperty, value);
        }

        public Brush ResolvedRightBackground
        {
            get => (Brush)GetValue(ResolvedRightBackgroundProperty);
            private set => SetValue(ResolvedRightBackgroundProperty, value);
        }

        public string OnContent { get => (string)GetValue(OnContentProperty); set => SetValue(OnContentProperty, value); }
        public string OffContent { get => (string)GetValue(OffContentProperty); set => SetValue(OffContentProperty, value); }
        /// <summary>
        /// Setting IsOn from code goes through OnIsOnChanged just like a click, so IsChecked and
        /// the resolved brushes follow in both cases.
        /// </summary>
        public bool IsOn { get => (bool)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }

        /// <summary>
        /// Read by UpdateVisualState only while IsEnabled is false and Disabled_Foreground is
        /// non-null.
        /// </summary>
        public Brush Disabled_Background { get => (Brush)GetValue(Disabled_BackgroundProperty); set => SetValue(Disabled_BackgroundProperty, value); }
        public Brush Disabled_Foreground { get => (Brush)GetValue(Disabled_ForegroundProperty); set => SetValue(Disabled_ForegroundProperty, value); }

        /// <summary>
        /// For the OnState_ and OffState_ sets, which set a half uses depends on IsOn: while on,
        /// the left half uses OnState_ and the right half OffState_, and while off, the left half
        /// uses OffState_ and the right half OnState_.
        /// </summary>
        public Brush OnState_Normal_Background { get => (Brush)GetValue(OnState_Normal_BackgroundProperty); set => SetValue(OnState_Normal_BackgroundProperty, value); }
        public Brush OnState_Hover_Background { get => (Brush)GetValue(OnState_Hover_BackgroundProperty); set => SetValue(OnState_Hover_BackgroundProperty, value); }
        public Brush OnState_Pressed_Background { get => (Brush)GetValue(OnState_Pressed_BackgroundProperty); set => SetValue(OnState_Pressed_BackgroundProperty, value); }
        public Brush OnState_Normal_Foreground { get => (Brush)GetValue(OnState_Normal_ForegroundProperty); set => SetValue(OnState_Normal_ForegroundProperty, value); }
        public Brush OnState_Hover_Foreground { get => (Brush)GetValue(OnState_Hover_ForegroundProperty); set => SetValue(OnState_Hover_ForegroundProperty, value); }
        public Brush OnState_Pressed_Foreground { get => (Brush)GetValue(OnState_Pressed_ForegroundProperty); set => SetValue(OnState_Pressed_ForegroundProperty, value); }

        public Brush OffState_Normal_Background { get => (Brush)GetValue(OffState_Normal_BackgroundProperty); set => SetValue(OffState_Normal_BackgroundProperty, value); }
        public Brush OffState_Hover_Background { get => (Brush)GetValue(OffState_Hover_BackgroundProperty); set => SetValue(OffState_Hover_BackgroundProperty, value); }
        public Brush OffState_Pressed_Background { get => (Brush)GetValue(OffState_Pressed_BackgroundProperty); set => SetValue(OffState_Pressed_BackgroundProperty, value); }
        public Brush OffState_Normal_Foreground { get => (Brush)GetValue(OffState_Normal_ForegroundProperty); set => SetValue(OffState_Normal_ForegroundProperty, value); }
        public Brush OffState_Hover_Foreground { get => (Brush)GetValue(OffState_Hover_ForegroundProperty); set => SetValue(OffState_Hover_ForegroundProperty, value); }
        public Brush OffState_Pressed_Foreground { get => (Brush)GetValue(OffState_Pressed_ForegroundProperty); set => SetValue(OffState_Pressed_ForegroundProperty, value); }

        /// <summary>
        /// Left_OnState_ overrides apply to the left half only while IsOn is true; Left_OffState_
        /// overrides apply only while it is false.
        /// </summary>
        public Brush Left_OnState_Normal_Background { get => (Brush)GetValue(Left_OnState_Normal_BackgroundProperty); set => SetValue(Left_OnState_Normal_BackgroundProperty, value); }
        public Brush Left_OnState_Hover_Background { get => (Brush)GetValue(Left_OnState_Hover_BackgroundProperty); set => SetValue(Left_OnState_Hover_BackgroundProperty, value); }
        public Brush Left_OnState_Pressed_Background { get => (Brush)GetValue(Left_OnState_Pressed_BackgroundProperty); set => SetValue(Left_OnState_Pressed_BackgroundProperty, value); }
        public Brush Left_OnState_Normal_Foreground { get => (Brush)GetValue(Left_OnState_Normal_ForegroundProperty); set => SetValue(Left_OnState_Normal_ForegroundProperty, value); }
        public Brush Left_OnState_Hover_Foreground { get => (Brush)GetValue(Left_OnState_Hover_ForegroundProperty); set => SetValue(Left_OnState_Hover_ForegroundProperty, value); }
        public Brush Left_OnState_Pressed_Foreground { get => (Brush)GetValue(Left_OnState_Pressed_ForegroundProperty); set => SetValue(Left_OnState_Pressed_ForegroundProperty, value); }

        public Brush Left_OffState_Normal_Background { get => (Brush)GetValue(Left_OffState_Normal_BackgroundProperty); set => SetValue(Left_OffState_Normal_BackgroundProperty, value); }
        public Brush Left_OffState_Hover_Background { get => (Brush)GetValue(Left_OffState_Hover_BackgroundProperty); set => SetValue(Left_OffState_Hover_BackgroundProperty, value); }
        public Brush Left_OffState_Pressed_Background { get => (Brush)GetValue(Left_OffState_Pressed_BackgroundProperty); set => SetValue(Left_OffState_Pressed_BackgroundProperty, value); }
        public Brush Left_OffState_Normal_Foreground { get => (Brush)GetValue(Left_OffState_Normal_ForegroundProperty); set => SetValue(Left_OffState_Normal_ForegroundProperty, value); }
        public Brush Left_OffState_Hover_Foreground { get => (Brush)GetValue(Left_OffState_Hover_ForegroundProperty); set => SetValue(Left_OffState_Hover_ForegroundProperty, value); }
        public Brush Left_OffState_Pressed_Foreground { get => (Brush)GetValue(Left_OffState_Pressed_ForegroundProperty); set => SetValue(Left_OffState_Pressed_ForegroundProperty, value); }

        /// <summary>
        /// Right_OnState_ overrides apply to the right half while IsOn is true, but fall back to
        /// the OffState_ base brushes; Right_OffState_ overrides fall back to the OnState_ base
        /// brushes.
        /// </summary>
        public Brush Right_OnState_Normal_Background { get => (Brush)GetValue(Right_OnState_Normal_BackgroundProperty); set => SetValue(Right_OnState_Normal_BackgroundProperty, value); }
        public Brush Right_OnState_Hover_Background { get => (Brush)GetValue(Right_OnState_Hover_BackgroundProperty); set => SetValue(Right_OnState_Hover_BackgroundProperty, value); }
        public Brush Right_OnState_Pressed_Background { get => (Brush)GetValue(Right_OnState_Pressed_BackgroundProperty); set => SetValue(Right_OnState_Pressed_BackgroundProperty, value); }
        public Brush Right_OnState_Normal_Foreground { get => (Brush)GetValue(Right_OnState_Normal_ForegroundProperty); set => SetValue(Right_OnState_Normal_ForegroundProperty, value); }
        public Brush Right_OnState_Hover_Foreground { get => (Brush)GetValue(Right_OnState_Hover_ForegroundProperty); set => SetValue(Right_OnState_Hover_ForegroundProperty, value); }
        public Brush Right_OnState_Pressed_Foreground { get => (Brush)GetValue(Right_OnState_Pressed_ForegroundProperty); set => SetValue(Right_OnState_Pressed_ForegroundProperty, value); }

        public Brush Right_OffState_Normal_Background { get => (Brush)GetValue(Right_OffState_Normal_BackgroundProperty); set => SetValue(Right_OffState_Normal_BackgroundProperty, value); }
        public Brush Right_OffState_Hover_Background { get => (Brush)GetValue(Right_OffState_Hover_BackgroundProperty); set => SetValue(Right_OffState_Hover_BackgroundProperty, value); }
        public Brush Right_OffState_Pressed_Background { get => (Brush)GetValue(Right_OffState_Pressed_BackgroundProperty); set => SetValue(Right_OffState_Pressed_BackgroundProperty, value); }
        public Brush Right_OffState_Normal_Foreground { get => (Brush)GetValue(Right_OffState_Normal_ForegroundProperty); set => SetValue(Right_OffState_Normal_ForegroundProperty, value); }
        public Brush Right_OffState_Hover_Foreground { get => (Brush)GetValue(Right_OffState_Hover_ForegroundProperty); set => SetValue(Right_OffState_Hover_ForegroundProperty, value); }
        public Brush Right_OffState_Pressed_Foreground { get => (Brush)GetValue(Right_OffState_Pressed_ForegroundProperty); set => SetValue(Right_OffState_Pressed_ForegroundProperty, value); }

        public BiStateSwitch()
        {
            // Points the template lookup at this type's default style, which must supply the
            // RootGrid element and the two border parts.
            DefaultStyleKey = typeof(BiStateSwitch);
            // Registered once for the control's lifetime, because ToggleButton offers no override
            // for IsEnabled changes and the disabled brushes depend on it.
            RegisterPropertyChangedCallback(IsEnabledProperty, OnIsEnabledChanged);
        }

        protected override void OnApplyTemplate()
        {
            // The base call runs first; the template children are then fetched again, because a
            // new template replaces every part found before.
            base.OnApplyTemplate();

            // Detaches from the previous template's group before the field is overwritten, so a
            // re-templated control does not receive state changes from a discarded tree.
            if (_commonStates != null)
            {
                _commonStates.CurrentStateChanged -= OnCommonStateChanged;
            }

            _leftBorder = GetTemplateChild(PartLeftBorder) as Border;
            _rightBorder = GetTemplateChild(PartRightBorder) as Border;
            // Cleared so that a new template without a CommonStates group leaves no subscription
            // and no stale reference.
            _commonStates = null;

            if (GetTemplateChild("RootGrid") is FrameworkElement rootGrid)
            {
                // Visual state groups are attached to the template root, not to the control
                // itself, so they are read from the element named "RootGrid"; if that element is
                // missing, pointer tracking stays off and _pointerState keeps its last value.
                var vsgs = VisualStateManager.GetVisualStateGroups(rootGrid);
                foreach (var group in vsgs)
                {
                    // Only the first group named CommonStates is used; the loop stops at it.
                    if (group.Name == CommonStatesGroupName)
                    {
                        _commonStates = group;
                        break;
                    }
                }
            }

            if (_commonStates != null)
            {
                _commonStates.CurrentStateChanged += OnCommonStateChanged;
            }

            // Unregisters the earlier callback before registering a new one, so repeated template
            // application keeps exactly one CornerRadius callback instead of adding one per call.
            if (_cornerRadiusToken != 0)
            {
                UnregisterPropertyChangedCallback(CornerRadiusProperty, _cornerRadiusToken);
            }
            _cornerRadiusToken = RegisterPropertyChangedCallback(CornerRadiusProperty, OnCornerRadiusChanged);

            // Both calls run once here because the new borders and state group have not yet seen
            // the current CornerRadius, IsOn or brush values.
            ApplyCornerRadius();
            UpdateVisualState();
        }

        private static void OnCornerRadiusChanged(DependencyObject sender, DependencyProperty dp)
        {
            // Re-splits the radius whenever CornerRadius changes after the template is applied;
            // before that, ApplyCornerRadius returns early.
            if (sender is BiStateSwitch bsw)
                bsw.ApplyCornerRadius();
        }

        /// <summary>
        /// Splits the control's outer CornerRadius between the halves so their inner edges stay
        /// square and meet flush; for example, CornerRadius 8,8,8,8 gives the left border 8,0,0,8
        /// and the right border 0,8,8,0.
        /// </summary>
        private void ApplyCornerRadius()
        {
            // Both parts must exist; if either is missing, neither border is changed.
            if (_leftBorder == null || _rightBorder == null) return;

            var r = CornerRadius;
            _leftBorder.CornerRadius = new CornerRadius(r.TopLeft, 0, 0, r.BottomLeft);
            _rightBorder.CornerRadius = new CornerRadius(0, r.TopRight, r.BottomRight, 0);
        }

        /// <summary>
        /// Replaces ToggleButton's own toggling: a click flips IsOn, and IsChecked then follows
        /// through OnIsOnChanged, so IsOn stays the value that drives IsChecked.
        /// </summary>
        protected override void OnToggle()
        {
            IsOn = !IsOn;
        }

        private void OnCommonStateChanged(object? sender, VisualStateChangedEventArgs e)
        {
            // Maps the new CommonStates state name to a pointer state; checked and unchecked
            // variants map alike because IsOn, not the state name, decides on or off. For example,
            // "CheckedPressed" gives Pressed, while "Normal", "Checked", "Disabled", any other
            // name or a null state gives Normal.
            var newState = e.NewState?.Name;
            _pointerState = newState switch
            {
                "PointerOver" or "CheckedPointerOver" => PointerState.Hover,
                "Pressed" or "CheckedPressed" => PointerState.Pressed,
                _ => PointerState.Normal,
            };
            // Re-resolves at once so hover and press colors follow the pointer without waiting for
            // any property change.
            UpdateVisualState();
        }

        private static void OnIsEnabledChanged(DependencyObject sender, DependencyProperty dp)
        {
            if (sender is BiStateSwitch bsw)
                bsw.UpdateVisualState();
        }

        /// <summary>
        /// Runs only when IsOn actually changes value; it mirrors the new value into IsChecked so
        /// ToggleButton's checked states and events agree with IsOn.
        /// </summary>
        private static void OnIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BiStateSwitch bsw)
            {
                bsw.IsChecked = (bool)e.NewValue;
                // Brushes are recomputed after IsChecked is set; IsChecked can move the
                // CommonStates group into a checked state, which in turn calls UpdateVisualState
                // through OnCommonStateChanged.
                bsw.UpdateVisualState();
            }
        }

        /// <summary>
        /// Shared callback for all thirty-eight brush properties; any palette or override change
        /// re-resolves all four outputs rather than only the affected one.
        /// </summary>
        private static void OnBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BiStateSwitch bsw)
                bsw.UpdateVisualState();
        }

        /// <summary>
        /// Computes the four Resolved brushes from IsEnabled, IsOn, _pointerState and the brush
        /// properties, and is the only writer of those outputs; every state or brush change funnels
        /// here.
        /// </summary>
        private void UpdateVisualState()
        {
            // The disabled look needs Disabled_Foreground to be set; with only Disabled_Background
            // set, a disabled control keeps its normal on or off colors.
            if (!IsEnabled && Disabled_Foreground != null)
            {
                // A null Disabled_Background falls back to DefaultBrush, and both halves get the
                // same pair, so the split between halves disappears while disabled.
                var disabledBg = Disabled_Background ?? DefaultBrush;
                var disabledFg = Disabled_Foreground ?? DefaultBrush;
                ResolvedLeftBackground = disabledBg;
                ResolvedLeftForeground = disabledFg;
                ResolvedRightBackground = disabledBg;
                ResolvedRightForeground = disabledFg;
                return;
            }

            Brush? leftBg, leftFg, rightBg, rightFg;

            // Each half resolves its background and foreground separately, so a half can override
            // just one of them and inherit the other from the base palette.
            if (IsOn)
            {
                leftBg = ResolveBrush(Left_OnState_Normal_Background, Left_OnState_Hover_Background, Left_OnState_Pressed_Background,
                                      OnState_Normal_Background, OnState_Hover_Background, OnState_Pressed_Background);
                leftFg = ResolveBrush(Left_OnState_Normal_Foreground, Left_OnState_Hover_Foreground, Left_OnState_Pressed_Foreground,
                                      OnState_Normal_Foreground, OnState_Hover_Foreground, OnState_Pressed_Foreground);
                rightBg = ResolveBrush(Right_OnState_Normal_Background, Right_OnState_Hover_Background, Right_OnState_Pressed_Background,
                                       OffState_Normal_Background, OffState_Hover_Background, OffState_Pressed_Background);
                rightFg = ResolveBrush(Right_OnState_Normal_Foreground, Right_OnState_Hover_Foreground, Right_OnState_Pressed_Foreground,
                                       OffState_Normal_Foreground, OffState_Hover_Foreground, OffState_Pressed_Foreground);
            }
            else
            {
                leftBg = ResolveBrush(Left_OffState_Normal_Background, Left_OffState_Hover_Background, Left_OffState_Pressed_Background,
                                      OffState_Normal_Background, OffState_Hover_Background, OffState_Pressed_Background);
                leftFg = ResolveBrush(Left_OffState_Normal_Foreground, Left_OffState_Hover_Foreground, Left_OffState_Pressed_Foreground,
                                      OffState_Normal_Foreground, OffState_Hover_Foreground, OffState_Pressed_Foreground);
                rightBg = ResolveBrush(Right_OffState_Normal_Background, Right_OffState_Hover_Background, Right_OffState_Pressed_Background,
                                       OnState_Normal_Background, OnState_Hover_Background, OnState_Pressed_Background);
                rightFg = ResolveBrush(Right_OffState_Normal_Foreground, Right_OffState_Hover_Foreground, Right_OffState_Pressed_Foreground,
                                       OnState_Normal_Foreground, OnState_Hover_Foreground, OnState_Pressed_Foreground);
            }

            // Null only when both the override and the base brush for every slot ResolveBrush
            // consulted are null, which needs a base brush explicitly set to null, since the base
            // defaults are DefaultBrush.
            ResolvedLeftBackground = leftBg ?? DefaultBrush;
            ResolvedLeftForeground = leftFg ?? DefaultBrush;
            ResolvedRightBackground = rightBg ?? DefaultBrush;
            ResolvedRightForeground = rightFg ?? DefaultBrush;
        }

        /// <summary>
        /// Resolves one brush for one half in two steps: each of the normal, hover and pressed
        /// slots first picks the override, or the base brush if the override is null, and then the
        /// current pointer state chooses a slot.
        /// </summary>
        private Brush? ResolveBrush(
            Brush? overrideNormal, Brush? overrideHover, Brush? overridePressed,
            Brush? baseNormal, Brush? baseHover, Brush? basePressed)
        {
            var n = overrideNormal ?? baseNormal;
            var h = overrideHover ?? baseHover;
            var p = overridePressed ?? basePressed;

            // Unset states fall back toward normal: hover uses the hover slot or else normal, and
            // pressed uses pressed, then hover, then normal. For example, with only
            // Left_OnState_Hover_Background set among left on-state overrides, and
            // OnState_Pressed_Background set to null, a pressed left half while on gets the hover
            // override.
            return _pointerState switch
            {
                PointerState.Hover => h ?? n,
                PointerState.Pressed => p ?? h ?? n,
                _ => n,
            };
        }
    }
}
