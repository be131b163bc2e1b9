/*
 * Displays a text value inside a circle whose stroke and text brushes switch between normal and
 * disabled brushes according to IsItemActive. An inactive control also stops taking pointer input.
 * Brushes are looked up by hand in the theme dictionaries of the control's merged resources,
 * picked by ActualTheme. They are reapplied whenever the flag, the theme, loading or visibility
 * changes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace DragListControls.Controls;

public sealed partial class PriorityCircleControl : UserControl
{
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(PriorityCircleControl),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// The default is true, and the change callback runs only when the value actually changes, so a
    /// control that stays active gets its brushes from the Loaded handler instead.
    /// </summary>
    public static readonly DependencyProperty IsItemActiveProperty =
        DependencyProperty.Register(nameof(IsItemActive), typeof(bool), typeof(PriorityCircleControl),
            new PropertyMetadata(true, OnIsItemActiveChanged));

    public PriorityCircleControl()
    {
        InitializeComponent();

        // Re-apply the correct brushes whenever the control's own theme changes,
        // when it is loaded and when its visibility changes.
        ActualThemeChanged += (_, _) => ApplyActiveState(IsItemActive);
        // Covers the initial state, since the default value never raises OnIsItemActiveChanged.
        Loaded += (_, _) => ApplyActiveState(IsItemActive);
        RegisterPropertyChangedCallback(UIElement.VisibilityProperty,
            (_, _) => ApplyActiveState(IsItemActive));
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public bool IsItemActive
    {
        get => (bool)GetValue(IsItemActiveProperty);
        set => SetValue(IsItemActiveProperty, value);
    }

    /// <summary>
    /// The static callback gets the owning object, so it casts it back to this control before
    /// applying the new value.
    /// </summary>
    private static void OnIsItemActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PriorityCircleControl control)
            control.ApplyActiveState((bool)e.NewValue);
    }

    private void ApplyActiveState(bool isActive)
    {
        if (isActive)
        {
            StrokePath.Stroke = ResolveThemeBrush("PriorityCircleStrokeBrush");
            NumberText.Foreground = ResolveThemeBrush("PriorityCircleTextForegroundBrush");
        }
        else
        {
            var disabled = ResolveThemeBrush("DisabledItemForegroundBrush");
            StrokePath.Stroke = disabled;
            NumberText.Foreground = disabled;
        }
        // When inactive, the control ignores pointer input, so clicks and taps reach whatever lies
        // beneath it.
        IsHitTestVisible = isActive;
    }

    /// <summary>
    /// Resolves a brush honoring the control's actual theme by looking it up directly
    /// in the theme dictionaries of the merged resource dictionaries and their merged children.
    /// </summary>
    private Brush ResolveThemeBrush(string key)
    {
        // Search order is each merged dictionary's own theme dictionaries, then those of its
        // direct merged children; the first dictionary holding the key wins.
        foreach (var merged in Resources.MergedDictionaries)
        {
            if (merged.ThemeDictionaries.Count > 0)
            {
                // Any theme other than Light, Dark included, maps to the "Default" theme key.
                string themeName = ActualTheme == ElementTheme.Light ? "Light" : "Default";
                if (merged.ThemeDictionaries.TryGetValue(themeName, out var tv)
                    && tv is ResourceDictionary themed && themed.ContainsKey(key))
                    return (Brush)themed[key];
            }

            // Only one level of nesting is searched; dictionaries merged into a child are not
            // visited.
            foreach (var child in merged.MergedDictionaries)
            {
                if (child.ThemeDictionaries.Count == 0)
                    continue;

                string themeName = ActualTheme == ElementTheme.Light ? "Light" : "Default";
                if (child.ThemeDictionaries.TryGetValue(themeName, out var themeValue)
                    && themeValue is ResourceDictionary themedDict
                    && themedDict.ContainsKey(key))
                    return (Brush)themedDict[key];
            }
        }

        // Reached only when no theme dictionary in the searched levels holds the key.
        return (Brush)Resources[key]; // fallback: direct lookup in the control's resources
    }
}
