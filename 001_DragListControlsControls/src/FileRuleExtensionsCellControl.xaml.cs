/*
 * Displays a file rule's extensions text in a cell, with an edit button that raises EditClicked
 * carrying the bound item. The text foreground is picked from two theme brushes according to
 * IsItemActive and assigned directly, so it is recomputed whenever the flag changes, the control
 * loads, its theme changes or its visibility changes. Brush lookup walks this control's own merged
 * resource dictionaries and uses the theme section that matches ActualTheme.
 */
using System;
using DragListControls.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace DragListControls.Controls;

public sealed partial class FileRuleExtensionsCellControl : UserControl
{
    public static readonly DependencyProperty ExtensionsProperty =
        DependencyProperty.Register(
            nameof(Extensions),
            typeof(string),
            typeof(FileRuleExtensionsCellControl),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty ItemProperty =
        DependencyProperty.Register(
            nameof(Item),
            typeof(IFileRuleItem),
            typeof(FileRuleExtensionsCellControl),
            new PropertyMetadata(null));

    /// <summary>
    /// Defaults to true; the change callback does not run for the default value, so the initial
    /// foreground comes from the Loaded handler instead.
    /// </summary>
    public static readonly DependencyProperty IsItemActiveProperty =
        DependencyProperty.Register(
            nameof(IsItemActive),
            typeof(bool),
            typeof(FileRuleExtensionsCellControl),
            new PropertyMetadata(true, OnIsItemActiveChanged));

    public FileRuleExtensionsCellControl()
    {
        InitializeComponent();
        // The brush is stored as a fixed local value rather than a theme reference, so without
        // this re-application a theme switch would keep the previous theme's colour.
        ActualThemeChanged += (_, _) => ApplyActiveState(IsItemActive);
        Loaded += (_, _) => ApplyActiveState(IsItemActive);
        RegisterPropertyChangedCallback(VisibilityProperty, (_, _) => ApplyActiveState(IsItemActive));
    }

    public string Extensions
    {
        get => (string)GetValue(ExtensionsProperty);
        set => SetValue(ExtensionsProperty, value);
    }

    public IFileRuleItem? Item
    {
        get => (IFileRuleItem?)GetValue(ItemProperty);
        set => SetValue(ItemProperty, value);
    }

    public bool IsItemActive
    {
        get => (bool)GetValue(IsItemActiveProperty);
        set => SetValue(IsItemActiveProperty, value);
    }

    private static void OnIsItemActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is FileRuleExtensionsCellControl control)
        {
            control.ApplyActiveState((bool)e.NewValue);
        }
    }

    private void ApplyActiveState(bool isActive)
    {
        TextPart.Foreground = isActive
            ? ResolveThemeBrush("FileRuleExtensionsCellForegroundBrush")
            : ResolveThemeBrush("DisabledItemForegroundBrush");
    }

    public event EventHandler<IFileRuleItem>? EditClicked;

    /// <summary>
    /// Does nothing when Item is null, so subscribers always receive a non-null item.
    /// </summary>
    private void EditButton_Click(object sender, RoutedEventArgs e)
    {
        if (Item is not null)
        {
            EditClicked?.Invoke(this, Item);
        }
    }

    /// <summary>
    /// Checks each merged dictionary, then one level of its nested merged dictionaries, and returns
    /// the first theme-section match; deeper nesting is not searched. Any theme other than Light,
    /// Dark included, reads the "Default" section. For example, in Dark theme with the key only in
    /// a nested dictionary's "Default" section, the inner loop returns it.
    /// </summary>
    private Brush ResolveThemeBrush(string key)
    {
        foreach (var dictionary in Resources.MergedDictionaries)
        {
            if (dictionary.ThemeDictionaries.Count > 0)
            {
                var themeKey = ActualTheme == ElementTheme.Light ? "Light" : "Default";
                if (dictionary.ThemeDictionaries.TryGetValue(themeKey, out var themeDictionaryObj) &&
                    themeDictionaryObj is ResourceDictionary themeDictionary &&
                    themeDictionary.ContainsKey(key))
                {
                    return (Brush)themeDictionary[key];
                }
            }

            foreach (var nestedDictionary in dictionary.MergedDictionaries)
            {
                if (nestedDictionary.ThemeDictionaries.Count > 0)
                {
                    var themeKey = ActualTheme == ElementTheme.Light ? "Light" : "Default";
                    if (nestedDictionary.ThemeDictionaries.TryGetValue(themeKey, out var themeDictionaryObj) &&
                        themeDictionaryObj is ResourceDictionary themeDictionary &&
                        themeDictionary.ContainsKey(key))
                    {
                        return (Brush)themeDictionary[key];
                    }
                }
            }
        }

        // Reached only when no theme section holds the key; the result is cast to Brush, so the
        // resource must be a brush.
        return (Brush)Resources[key];
    }
}
