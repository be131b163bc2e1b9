/*
 * A WinUI user control that wraps an inner TextBox named InnerTextBox, passes four dependency
 * properties through to it, and recolours its text and placeholder from brushes in the control's
 * own theme dictionaries. Property callbacks forward each change to the inner box, and OnLoaded
 * copies all four values again in one pass. Text flows both ways: callers set Text and it reaches
 * the box, and user edits write back into Text before TextChanged is re-raised. Two flags,
 * _isFocused and _isPointerOver, are shared by every update method, and focus outranks hover when
 * picking a visual state or brush key.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;


namespace CyraTra.AppUI.Common.Controls.PasswordSetting;

public sealed partial class CleanTextInputBox : UserControl
{
    /// <summary>
    /// Defaults to an empty string, and each change is forwarded to InnerTextBox by
    /// OnTextPropertyChanged.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(CleanTextInputBox),
            new PropertyMetadata(string.Empty, OnTextPropertyChanged));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
    /// <summary>
    /// Set only by the focus and pointer handlers, and read by every Update method to pick a state
    /// and brush key.
    /// </summary>
    private bool _isFocused;
    private bool _isPointerOver;
    /// <summary>
    /// Stays null until OnLoaded finds it in the inner box's template, so UpdatePlaceholderState
    /// does nothing before then.
    /// </summary>
    private TextBlock? _placeholderTextBlock;

    private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is CleanTextInputBox control && control.InnerTextBox is not null)
        {
            var newValue = e.NewValue as string ?? string.Empty;
            // This comparison breaks the two-way loop: writing InnerTextBox.Text raises
            // InnerTextBox_TextChanged, which sets Text, which calls back here and stops once the
            // values match.
            if (control.InnerTextBox.Text != newValue)
            {
                control.InnerTextBox.Text = newValue;
            }
        }
    }

    public static readonly DependencyProperty PlaceholderTextProperty =
        DependencyProperty.Register(nameof(PlaceholderText), typeof(string), typeof(CleanTextInputBox),
            new PropertyMetadata(string.Empty, OnPlaceholderTextChanged));

    public string PlaceholderText
    {
        get => (string)GetValue(PlaceholderTextProperty);
        set => SetValue(PlaceholderTextProperty, value);
    }

    private static void OnPlaceholderTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is CleanTextInputBox control && control.InnerTextBox is not null)
        {
            // A null value is passed on as null here, while OnLoaded replaces null with an empty
            // string.
            control.InnerTextBox.PlaceholderText = e.NewValue as string;
        }
    }

    public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(CleanTextInputBox),
            new PropertyMetadata(false, OnIsReadOnlyChanged));

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is CleanTextInputBox control && control.InnerTextBox is not null)
        {
            control.InnerTextBox.IsReadOnly = (bool)e.NewValue;
        }
    }

    public static readonly DependencyProperty MaxLengthProperty =
        DependencyProperty.Register(nameof(MaxLength), typeof(int), typeof(CleanTextInputBox),
            new PropertyMetadata(0, OnMaxLengthChanged));

    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    private static void OnMaxLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is CleanTextInputBox control && control.InnerTextBox is not null)
        {
            control.InnerTextBox.MaxLength = (int)e.NewValue;
        }
    }

    /// <summary>
    /// Re-raised from InnerTextBox_TextChanged with this control as the sender and the inner box's
    /// event args.
    /// </summary>
    public event EventHandler<TextChangedEventArgs>? TextChanged;

    public CleanTextInputBox()
    {
        InitializeComponent();

        // Pointer events are tracked on the whole control, so hovering anywhere inside it counts
        // as pointer-over.
        this.PointerEntered += OnPointerEntered;
        this.PointerExited += OnPointerExited;
        this.Loaded += OnLoaded;
        this.ActualThemeChanged += OnActualThemeChanged;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // All four properties are pushed again here, so the inner box matches the control even
        // where a change callback found no inner box.
        InnerTextBox.Text = Text ?? string.Empty;
        InnerTextBox.PlaceholderText = PlaceholderText ?? string.Empty;
        InnerTextBox.IsReadOnly = IsReadOnly;
        InnerTextBox.MaxLength = MaxLength;

        // This lookup needs the inner template's visual tree, so it runs on Loaded rather than in
        // the constructor; if no TextBlock has this name, placeholder styling is skipped.
        _placeholderTextBlock = FindDescendant<TextBlock>(InnerTextBox, "PlaceholderTextContentPresenter");

        // UpdateVisualState repeats both of these calls, so placeholder and foreground are
        // refreshed twice here.
        UpdatePlaceholderState();
        UpdateForeground();
        UpdateVisualState(useTransitions: false);
    }

    private void OnActualThemeChanged(FrameworkElement sender, object args)
    {
        UpdatePlaceholderState();
        UpdateForeground();
        UpdateVisualState(useTransitions: false);
    }

    private void OnPointerEntered(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
    {
        _isPointerOver = true;
        UpdateVisualState(useTransitions: true);
    }

    private void OnPointerExited(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
    {
        _isPointerOver = false;
        UpdateVisualState(useTransitions: true);
    }

    private void InnerTextBox_GotFocus(object sender, RoutedEventArgs e)
    {
        _isFocused = true;
        UpdatePlaceholderState();
        UpdateForeground();
        UpdateVisualState(useTransitions: true);
    }

    private void InnerTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
        _isFocused = false;
        UpdatePlaceholderState();
        UpdateForeground();
        UpdateVisualState(useTransitions: true);
    }

    private void InnerTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // This guard ends the echo when OnTextPropertyChanged has just copied Text into the box.
        if (Text != InnerTextBox.Text)
        {
            Text = InnerTextBox.Text;
        }

        UpdatePlaceholderState();
        TextChanged?.Invoke(this, e);
    }

    private Brush? GetThemedBrush(string key)
    {
        // Default follows the application's theme, so a Default element in an app whose
        // RequestedTheme is Dark looks up the "Dark" dictionary.
        var theme = this.ActualTheme switch
        {
            ElementTheme.Default => Application.Current.RequestedTheme == ApplicationTheme.Dark ? "Dark" : "Light",
            ElementTheme.Dark => "Dark",
            ElementTheme.Light => "Light",
            _ => "Light"
        };

        // Only this control's own ThemeDictionaries are searched; a missing theme or key, or a
        // value that is not a Brush, returns null.
        if (this.Resources.ThemeDictionaries.TryGetValue(theme, out var themedDict) &&
            themedDict is ResourceDictionary dict &&
            dict.TryGetValue(key, out var brush) &&
            brush is Brush b)
        {
            return b;
        }

        return null;
    }

    private void UpdateForeground()
    {
        if (InnerTextBox is null) return;

        // Focus wins over hover: a focused box under the pointer gets the Focused key.
        string foregroundKey = _isFocused 
            ? "CleanTextInputBoxForegroundFocused"
            : _isPointerOver 
                ? "CleanTextInputBoxForegroundPointerOver" 
                : "CleanTextInputBoxForegroundNormal";

        // When no brush is found, the current Foreground is left unchanged.
        if (GetThemedBrush(foregroundKey) is { } foregroundBrush)
        {
            InnerTextBox.Foreground = foregroundBrush;
        }
    }

    private void UpdatePlaceholderState()
    {
        if (_placeholderTextBlock is null) return;

        bool hasText = !string.IsNullOrEmpty(InnerTextBox?.Text);
        // When there is text, the placeholder is hidden and its brush is left alone.
        if (hasText)
        {
            _placeholderTextBlock.Visibility = Visibility.Collapsed;
            return;
        }

        _placeholderTextBlock.Visibility = Visibility.Visible;

        string placeholderKey = _isFocused 
            ? "CleanTextInputBoxPlaceholderForegroundFocused"
            : _isPointerOver 
                ? "CleanTextInputBoxPlaceholderForegroundPointerOver"
                : "CleanTextInputBoxPlaceholderForegroundNormal";

        if (GetThemedBrush(placeholderKey) is { } placeholderBrush)
        {
            _placeholderTextBlock.Foreground = placeholderBrush;
        }
    }

    
    /// <summary>
    /// Each call also refreshes the placeholder and foreground, so any caller that changes a flag
    /// needs only this method.
    /// </summary>
    private void UpdateVisualState(bool useTransitions)
    {
        if (_isFocused)
        {
            VisualStateManager.GoToState(this, "Focused", useTransitions);
        }
        else if (_isPointerOver)
        {
            VisualStateManager.GoToState(this, "PointerOver", useTransitions);
        }
        else
        {
            VisualStateManager.GoToState(this, "Normal", useTransitions);
        }

        UpdatePlaceholderState();
        UpdateForeground();
    }

    private static T? FindDescendant<T>(DependencyObject parent, string name) where T : FrameworkElement
    {
        // A depth-first search in child order; it returns the first element of type T with the
        // given name, or null.
        int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < childrenCount; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T tChild && tChild.Name == name)
            {
                return tChild;
            }

            var descendant = FindDescendant<T>(child, name);
            if (descendant is not null)
            {
                return descendant;
            }
        }
        return null;
    }

    /// <summary>
    /// Hides UserControl.Focus with new and sends focus to the inner box; a call made through a
    /// base-class reference still runs the base method.
    /// </summary>
    public new bool Focus(FocusState state) => InnerTextBox?.Focus(state) ?? false;
}
