/*
 * A user control that keeps a password input and a plain-text input holding the same string and
 * switches between them with an eye button. The Password property, both inputs and the
 * PasswordChanged event are kept in step by UpdateInputValues and the two input change handlers,
 * all guarded by one re-entrancy flag. Pointer and focus handlers set private flags;
 * UpdateVisualState then picks a visual state and repaints the placeholder and eye-icon brushes
 * from those flags. Brushes come from the explicit brush properties when set, otherwise from
 * theme-keyed entries in the control's own Resources.
 */
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;

namespace CyraTra.AppUI.Common.Controls.PasswordSetting;

public sealed partial class PasswordInputBox
{
    /// <summary>
    /// True while either input has focus; set by the shared GotFocus and LostFocus handlers. It
    /// outranks pointer hover when choosing the visual state and brushes.
    /// </summary>
    private bool _isFocused;
    private bool _isPointerOver;
    /// <summary>
    /// Hover and press on the eye button only; when both are true, pressed wins when choosing the
    /// icon brush.
    /// </summary>
    private bool _isEyePointerOver;
    private bool _isEyePressed;
    /// <summary>
    /// Re-entrancy guard, true while one side is being copied into the others. The change callbacks
    /// that those writes raise return early, so an edit never loops back into itself.
    /// </summary>
    private bool _isSyncingPassword;

    public PasswordInputBox()
    {
        InitializeComponent();
        Loaded += PasswordInputBox_Loaded;
        ActualThemeChanged += PasswordInputBox_ActualThemeChanged;
        // Registered with handledEventsToo so these handlers still run when the button marks the
        // pointer events handled itself. A canceled pointer is routed to the release handler, so
        // the pressed color is not left behind.
        ToggleVisibilityButton.AddHandler(
            PointerPressedEvent,
            new PointerEventHandler(EyeButton_PointerPressed),
            handledEventsToo: true);
        ToggleVisibilityButton.AddHandler(
            PointerReleasedEvent,
            new PointerEventHandler(EyeButton_PointerReleased),
            handledEventsToo: true);
        ToggleVisibilityButton.AddHandler(
            PointerCanceledEvent,
            new PointerEventHandler(EyeButton_PointerReleased),
            handledEventsToo: true);

        // Initial states are set without transitions, so the control starts in the normal look
        // with the password hidden.
        VisualStateManager.GoToState(this, "Normal", false);
        VisualStateManager.GoToState(this, "PasswordHidden", false);
    }

    public string Password
    {
        get => (string)GetValue(PasswordProperty);
        set => SetValue(PasswordProperty, value);
    }

    /// <summary>
    /// Defaults to an empty string. Values set from outside reach both inputs through
    /// UpdateInputValues, and typed edits come back through the input handlers.
    /// </summary>
    public static readonly DependencyProperty PasswordProperty =
        DependencyProperty.Register(
            nameof(Password),
            typeof(string),
            typeof(PasswordInputBox),
            new PropertyMetadata(string.Empty, OnPasswordPropertyChanged));

    /// <summary>
    /// Raised only for edits made in either input. Setting Password from code never raises it,
    /// because UpdateInputValues holds the sync flag while it writes the inputs.
    /// </summary>
    public event EventHandler<string>? PasswordChanged;

    private static void OnPasswordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PasswordInputBox control)
        {
            control.UpdateInputValues((string)e.NewValue);
        }
    }

    public bool IsPasswordReadOnly
    {
        get => (bool)GetValue(IsPasswordReadOnlyProperty);
        set => SetValue(IsPasswordReadOnlyProperty, value);
    }

    public static readonly DependencyProperty IsPasswordReadOnlyProperty =
        DependencyProperty.Register(
            nameof(IsPasswordReadOnly),
            typeof(bool),
            typeof(PasswordInputBox),
            new PropertyMetadata(false, OnIsPasswordReadOnly));

    private static void OnIsPasswordReadOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PasswordInputBox control)
        {
            // Read-only is done by disabling both inputs, so the text can't be focused or selected
            // either.
            control.PasswordInput.IsEnabled = !(bool)e.NewValue;
            control.PlainTextInput.IsEnabled = !(bool)e.NewValue;
        }
    }

    public string PlaceholderText
    {
        get => (string)GetValue(PlaceholderTextProperty);
        set => SetValue(PlaceholderTextProperty, value);
    }

    public static readonly DependencyProperty PlaceholderTextProperty =
        DependencyProperty.Register(
            nameof(PlaceholderText),
            typeof(string),
            typeof(PasswordInputBox),
            new PropertyMetadata("请输入密码"));

    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    public static readonly DependencyProperty MaxLengthProperty =
        DependencyProperty.Register(
            nameof(MaxLength),
            typeof(int),
            typeof(PasswordInputBox),
            new PropertyMetadata(0));

    public bool IsPasswordVisible
    {
        get => (bool)GetValue(IsPasswordVisibleProperty);
        set => SetValue(IsPasswordVisibleProperty, value);
    }

    public static readonly DependencyProperty IsPasswordVisibleProperty =
        DependencyProperty.Register(
            nameof(IsPasswordVisible),
            typeof(bool),
            typeof(PasswordInputBox),
            new PropertyMetadata(false, OnIsPasswordVisibleChanged));

    private static void OnIsPasswordVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PasswordInputBox control)
        {
            control.UpdatePasswordVisibility((bool)e.NewValue);
        }
    }

    public Brush? InputForeground
    {
        get => (Brush?)GetValue(InputForegroundProperty);
        set => SetValue(InputForegroundProperty, value);
    }

    public static readonly DependencyProperty InputForegroundProperty =
        DependencyProperty.Register(
            nameof(InputForeground),
            typeof(Brush),
            typeof(PasswordInputBox),
            new PropertyMetadata(null));

    public Brush? PlaceholderForeground
    {
        get => (Brush?)GetValue(PlaceholderForegroundProperty);
        set => SetValue(PlaceholderForegroundProperty, value);
    }

    public static readonly DependencyProperty PlaceholderForegroundProperty =
        DependencyProperty.Register(
            nameof(PlaceholderForeground),
            typeof(Brush),
            typeof(PasswordInputBox),
            new PropertyMetadata(null, OnPlaceholderForegroundChanged));

    /// <summary>
    /// An explicit PlaceholderForeground overrides the theme lookup, so a change repaints both
    /// inputs at once.
    /// </summary>
    private static void OnPlaceholderForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PasswordInputBox control)
        {
            control.ApplyPlaceholderForeground();
        }
    }

    public Brush? EyeIconForeground
    {
        get => (Brush?)GetValue(EyeIconForegroundProperty);
        set => SetValue(EyeIconForegroundProperty, value);
    }

    public static readonly DependencyProperty EyeIconForegroundProperty =
        DependencyProperty.Register(
            nameof(EyeIconForeground),
            typeof(Brush),
            typeof(PasswordInputBox),
            new PropertyMetadata(null, OnEyeIconForegroundChanged));

    private static void OnEyeIconForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PasswordInputBox control)
        {
            control.ApplyEyeIconForeground();
        }
    }

    private void PasswordInputBox_Loaded(object sender, RoutedEventArgs e)
    {
        ApplyPlaceholderForeground();
        ApplyEyeIconForeground();
    }

    /// <summary>
    /// Theme brushes are read from the Dark or Light dictionary, so they must be looked up again
    /// when the theme changes.
    /// </summary>
    private void PasswordInputBox_ActualThemeChanged(FrameworkElement sender, object args)
    {
        ApplyPlaceholderForeground();
        ApplyEyeIconForeground();
        UpdateVisualState();
    }

    private void ApplyPlaceholderForeground()
    {
        // Priority is focus, then hover, then default. For example, a focused and hovered input
        // uses the Focused key.
        var placeholderResourceKey = _isFocused
            ? "PasswordInputPlaceholderForegroundFocused"
            : _isPointerOver
                ? "PasswordInputPlaceholderForegroundPointerOver"
                : "PasswordInputPlaceholderForeground";

        // An explicit brush wins in every state. If neither the brush nor a resource is found, the
        // current placeholder color is left unchanged.
        var brush = PlaceholderForeground
                    ?? GetThemeResource<Brush>(placeholderResourceKey);
        if (brush is null)
        {
            return;
        }

        ApplyPlaceholderToControl(PasswordInput, brush);
        ApplyPlaceholderToControl(PlainTextInput, brush);
    }

    private void ApplyPlaceholderToControl(Control control, Brush brush)
    {
        // The template is applied first so its parts exist before the search; if the named
        // TextBlock is absent, nothing is changed.
        control.ApplyTemplate();
        var placeholderTextBlock = FindChild<TextBlock>(control, "PlaceholderTextContentPresenter");
        if (placeholderTextBlock is not null)
        {
            placeholderTextBlock.Foreground = brush;
        }
    }

    private void ApplyEyeIconForeground()
    {
        Brush? brush;
        if (EyeIconForeground is not null)
        {
            brush = EyeIconForeground;
        }
        else
        {
            // Eye-button states outrank input states. Pressed while hovered gives Pressed; not
            // hovered and focused gives Focused; otherwise hover on the input, then the base key.
            var resourceKey = _isEyePressed || _isEyePointerOver
                ? (_isEyePressed ? "PasswordEyeIconForegroundPressed" : "PasswordEyeIconForegroundPointerOver")
                : _isFocused
                    ? "PasswordEyeIconForegroundFocused"
                    : _isPointerOver
                        ? "PasswordEyeIconForegroundInputPointerOver"
                        : "PasswordEyeIconForeground";
            // If a state-specific key is missing, the base PasswordEyeIconForeground entry is used
            // instead.
            brush = GetThemeResource<Brush>(resourceKey)
                    ?? GetThemeResource<Brush>("PasswordEyeIconForeground");
        }

        if (brush is null)
        {
            return;
        }

        // Both icons get the same brush, so the color stays right whichever icon the visual state
        // shows.
        EyeOpenIcon.Foreground = brush;
        EyeClosedIcon.Foreground = brush;
    }

    private void EyeButton_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        _isEyePointerOver = true;
        ApplyEyeIconForeground();
    }

    private void EyeButton_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        // Leaving the button also clears pressed, so dragging off while held does not keep the
        // pressed color.
        _isEyePointerOver = false;
        _isEyePressed = false;
        ApplyEyeIconForeground();
    }

    private void EyeButton_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        _isEyePressed = true;
        ApplyEyeIconForeground();
    }

    private void EyeButton_PointerReleased(object sender, PointerRoutedEventArgs e)
    {
        _isEyePressed = false;
        ApplyEyeIconForeground();
    }

    /// <summary>
    /// Looks first in the ThemeDictionaries entry for the actual theme, where any non-Dark theme
    /// uses "Light", then in the top-level Resources. Returns null when the key is missing or holds
    /// another type. Only this control's Resources are searched.
    /// </summary>
    private T? GetThemeResource<T>(string key) where T : class
    {
        if (Resources.ThemeDictionaries is not null)
        {
            var themeKey = ActualTheme == ElementTheme.Dark ? "Dark" : "Light";
            if (Resources.ThemeDictionaries.ContainsKey(themeKey) &&
                Resources.ThemeDictionaries[themeKey] is ResourceDictionary dictionary &&
                dictionary.ContainsKey(key))
            {
                return dictionary[key] as T;
            }
        }

        return Resources.ContainsKey(key) ? Resources[key] as T : null;
    }

    private void UpdateInputValues(string newPassword)
    {
        // Runs when Password changes; returns early when the change came from one of the input
        // handlers below.
        if (_isSyncingPassword)
        {
            return;
        }

        _isSyncingPassword = true;
        // Each input is written only when its value differs, so unchanged values raise no change
        // events.
        if (PasswordInput.Password != newPassword)
        {
            PasswordInput.Password = newPassword;
        }

        if (PlainTextInput.Text != newPassword)
        {
            PlainTextInput.Text = newPassword;
        }

        _isSyncingPassword = false;
    }

    /// <summary>
    /// A typed edit in the password input is mirrored to the text input and to Password. The
    /// property callback returns early because the flag is set, and then the event is raised once.
    /// </summary>
    private void PasswordInput_PasswordChanged(object sender, RoutedEventArgs e)
    {
        if (_isSyncingPassword)
        {
            return;
        }

        _isSyncingPassword = true;
        var currentPassword = PasswordInput.Password;
        PlainTextInput.Text = currentPassword;
        Password = currentPassword;
        PasswordChanged?.Invoke(this, currentPassword);
        _isSyncingPassword = false;
    }

    /// <summary>
    /// Mirror of the password-input handler for edits made while the password is shown.
    /// </summary>
    private void PlainTextInput_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (_isSyncingPassword)
        {
            return;
        }

        _isSyncingPassword = true;
        var currentPassword = PlainTextInput.Text;
        PasswordInput.Password = currentPassword;
        Password = currentPassword;
        PasswordChanged?.Invoke(this, currentPassword);
        _isSyncingPassword = false;
    }

    private void PlainTextInput_Loaded(object sender, RoutedEventArgs e)
    {
        ApplyPlaceholderForeground();
    }

    private void ToggleVisibilityButton_Click(object sender, RoutedEventArgs e)
    {
        IsPasswordVisible = !IsPasswordVisible;
    }

    /// <summary>
    /// Text is copied into the input about to be shown before the state change, so both hold the
    /// same value. Brush repaint and focus move are queued on the dispatcher, so they run after the
    /// state switch has been processed.
    /// </summary>
    private void UpdatePasswordVisibility(bool isVisible)
    {
        if (isVisible)
        {
            VisualStateManager.GoToState(this, "PasswordVisible", true);
            PlainTextInput.Text = PasswordInput.Password;
            DispatcherQueue.TryEnqueue(() =>
            {
                ApplyPlaceholderForeground();
                ApplyEyeIconForeground();

                // Focus moves only if one of the inputs had it, and the caret goes to the end of
                // the text. For example, with "abc" SelectionStart becomes 3.
                if (_isFocused)
                {
                    PlainTextInput.Focus(FocusState.Programmatic);
                    PlainTextInput.SelectionStart = PlainTextInput.Text.Length;
                }
            });
        }
        else
        {
            VisualStateManager.GoToState(this, "PasswordHidden", true);
            PasswordInput.Password = PlainTextInput.Text;

            DispatcherQueue.TryEnqueue(() =>
            {
                ApplyPlaceholderForeground();
                ApplyEyeIconForeground();

                if (_isFocused)
                {
                    PasswordInput.Focus(FocusState.Programmatic);
                }
            });
        }

        // Runs at once for the current flags; the queued work repaints again once the swapped
        // input is in place.
        UpdateVisualState();
    }

    private void OuterBorder_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        _isPointerOver = true;
        UpdateVisualState();
    }

    private void OuterBorder_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        _isPointerOver = false;
        UpdateVisualState();
    }

    /// <summary>
    /// Shared by both inputs, so the flag tracks focus on whichever one is shown.
    /// </summary>
    private void Input_GotFocus(object sender, RoutedEventArgs e)
    {
        _isFocused = true;
        UpdateVisualState();
    }

    private void Input_LostFocus(object sender, RoutedEventArgs e)
    {
        _isFocused = false;
        UpdateVisualState();
    }

    /// <summary>
    /// The visual state and the brushes read the same flags in the same priority, so the border
    /// state and the colors stay consistent.
    /// </summary>
    private void UpdateVisualState()
    {
        if (_isFocused)
        {
            VisualStateManager.GoToState(this, "Focused", true);
        }
        else if (_isPointerOver)
        {
            VisualStateManager.GoToState(this, "PointerOver", true);
        }
        else
        {
            VisualStateManager.GoToState(this, "Normal", true);
        }

        ApplyPlaceholderForeground();
        ApplyEyeIconForeground();
    }

    /// <summary>
    /// Depth-first search in pre-order. It returns the first element with the given type and name,
    /// or null when none exists; recursion depth equals the tree depth.
    /// </summary>
    private static T? FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
    {
        var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (var index = 0; index < childrenCount; index++)
        {
            var child = VisualTreeHelper.GetChild(parent, index);
            if (child is T typedChild && typedChild.Name == childName)
            {
                return typedChild;
            }

            var descendant = FindChild<T>(child, childName);
            if (descendant is not null)
            {
                return descendant;
            }
        }

        return null;
    }
}
