using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;

namespace DragListControls.Controls
{
    public sealed partial class ImageTextButton : UserControl
    {
        private enum ButtonState
        {
            Normal,
            Hover,
            Pressed
        }

        public static readonly DependencyProperty IconDataProperty =
            DependencyProperty.Register(nameof(IconData), typeof(Geometry), typeof(ImageTextButton),
                new PropertyMetadata(null, OnIconDataChanged));

        /// <summary>
        /// This default brush is created once and shared by every instance that does not set its
        /// own.
        /// </summary>
        public static readonly DependencyProperty NormalForegroundProperty =
            DependencyProperty.Register(nameof(NormalForeground), typeof(Brush), typeof(ImageTextButton),
                new PropertyMetadata(new SolidColorBrush(Microsoft.UI.Colors.White), OnForegroundChanged));

        public static readonly DependencyProperty HoverForegroundProperty =
            DependencyProperty.Register(nameof(HoverForeground), typeof(Brush), typeof(ImageTextButton),
                new PropertyMetadata(new SolidColorBrush(Microsoft.UI.Colors.White), OnForegroundChanged));

        public static readonly DependencyProperty PressedForegroundProperty =
            DependencyProperty.Register(nameof(PressedForeground), typeof(Brush), typeof(ImageTextButton),
                new PropertyMetadata(new SolidColorBrush(Microsoft.UI.Colors.White), OnForegroundChanged));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(ImageTextButton),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.Register(nameof(ImageWidth), typeof(double), typeof(ImageTextButton),
                new PropertyMetadata(18.0));

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register(nameof(ImageHeight), typeof(double), typeof(ImageTextButton),
                new PropertyMetadata(18.0));

        public static readonly DependencyProperty SpacingProperty =
            DependencyProperty.Register(nameof(Spacing), typeof(double), typeof(ImageTextButton),
                new PropertyMetadata(12.0, OnSpacingChanged));

        private ButtonState _currentState = ButtonState.Normal;
        private bool _isPointerOver;
        private bool _isPressed;

        public ImageTextButton()
        {
            // Set before InitializeComponent so the bound TextBlock starts SemiBold. A FontWeight
            // set by the consuming XAML is applied later and replaces it.
            FontWeight = Microsoft.UI.Text.FontWeights.SemiBold;
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Default property values never raise their callbacks, so the initial brush and margin
            // are applied once the control loads.
            UpdateVisualState();
        }

        public Geometry? IconData
        {
            get => (Geometry?)GetValue(IconDataProperty);
            set => SetValue(IconDataProperty, value);
        }

        public Brush? NormalForeground
        {
            get => (Brush?)GetValue(NormalForegroundProperty);
            set => SetValue(NormalForegroundProperty, value);
        }

        public Brush? HoverForeground
        {
            get => (Brush?)GetValue(HoverForegroundProperty);
            set => SetValue(HoverForegroundProperty, value);
        }

        public Brush? PressedForeground
        {
            get => (Brush?)GetValue(PressedForegroundProperty);
            set => SetValue(PressedForegroundProperty, value);
        }

        public string? Text
        {
            get => (string?)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double ImageWidth
        {
            get => (double)GetValue(ImageWidthProperty);
            set => SetValue(ImageWidthProperty, value);
        }

        public double ImageHeight
        {
            get => (double)GetValue(ImageHeightProperty);
            set => SetValue(ImageHeightProperty, value);
        }

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        private static void OnIconDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImageTextButton button)
            {
                // With the null default this never runs, so the path stays empty until IconData is
                // set.
                button.IconPath.Data = e.NewValue as Geometry;
            }
        }

        private static void OnForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImageTextButton button)
            {
                button.UpdateVisualState();
            }
        }

        private static void OnSpacingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ImageTextButton button)
            {
                button.ButtonText.Margin = new Thickness((double)e.NewValue, 0, 0, 0);
            }
        }

        public event EventHandler<RoutedEventArgs>? Click;

        private void OnPointerEntered(object sender, PointerRoutedEventArgs e)
        {
            _isPointerOver = true;
            UpdateButtonState();
        }

        private void OnPointerExited(object sender, PointerRoutedEventArgs e)
        {
            _isPointerOver = false;
            // Leaving the control drops the pressed look even while capture is held.
            _isPressed = false;
            UpdateButtonState();
        }

        private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            _isPressed = true;
            // Capture keeps the release going to this control when the pointer moves off it while
            // held.
            CapturePointer(e.Pointer);
            UpdateButtonState();
        }

        private void OnPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            _isPressed = false;
            ReleasePointerCapture(e.Pointer);
            UpdateButtonState();
        }

        private void OnPointerCanceled(object sender, PointerRoutedEventArgs e)
        {
            _isPressed = false;
            // A cancelled pointer may never raise Exited, so both flags are cleared here to return
            // to Normal.
            _isPointerOver = false;
            ReleasePointerCapture(e.Pointer);
            UpdateButtonState();
        }

        private void OnTapped(object sender, TappedRoutedEventArgs e)
        {
            // Click follows Tapped, not Released, so it does not depend on the pressed flag. The
            // new args carry no pointer data.
            Click?.Invoke(this, new RoutedEventArgs());
        }

        private void UpdateButtonState()
        {
            // Pressed wins over hover; a pointer can be over and pressed at once.
            if (_isPressed)
            {
                _currentState = ButtonState.Pressed;
            }
            else if (_isPointerOver)
            {
                _currentState = ButtonState.Hover;
            }
            else
            {
                _currentState = ButtonState.Normal;
            }

            UpdateVisualState();
        }

        private void UpdateVisualState()
        {
            // Pressed falls back to Hover, then Normal, and Hover falls back to Normal, so a brush
            // set to null shows the previous state's colour. If all are null, icon and text get no
            // brush.
            Brush? foreground = _currentState switch
            {
                ButtonState.Hover => HoverForeground ?? NormalForeground,
                ButtonState.Pressed => PressedForeground ?? HoverForeground ?? NormalForeground,
                _ => NormalForeground
            };

            IconPath.Fill = foreground;
            ButtonText.Foreground = foreground;
            // The Spacing callback fires only on change, so the default 12 reaches the margin only
            // here. Re-applying it on every state change keeps the two paths in step.
            ButtonText.Margin = new Thickness(Spacing, 0, 0, 0);
        }
    }
}
