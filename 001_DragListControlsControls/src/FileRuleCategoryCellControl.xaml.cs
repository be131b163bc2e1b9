using System;
using DragListControls.Models;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.System;
namespace DragListControls.Controls;

/// <summary>
/// Specific cell for a FileRuleCategory item, with a draggable handle
/// and a delete button.
/// </summary>
public sealed partial class FileRuleCategoryCellControl : UserControl
{
    /// <summary>
    /// Backing field for Item.
    /// </summary>
    public static readonly DependencyProperty ItemProperty =
        DependencyProperty.Register(
            nameof(Item),
            typeof(IFileRuleItem),
            typeof(FileRuleCategoryCellControl),
            new PropertyMetadata(null));

    /// <summary>
    /// Backing field for IsItemActive. When false, the drag handle is put in its
    /// Disabled state and the category name uses the disabled foreground.
    /// </summary>
    public static readonly DependencyProperty IsItemActiveProperty =
        DependencyProperty.Register(
            nameof(IsItemActive),
            typeof(bool),
            typeof(FileRuleCategoryCellControl),
            new PropertyMetadata(true, OnIsItemActiveChanged));

    /// <summary>
    /// Fired when the user clicks the delete button.  The cell itself only
    /// reports the intent; the owning view model executes the removal
    /// (possibly after showing a confirmation dialog).
    /// </summary>
    public event EventHandler<IFileRuleItem> DeleteClicked;

    /// <summary>
    /// Current item being rendered by the cell.
    /// </summary>
    public IFileRuleItem Item
    {
        get => (IFileRuleItem)GetValue(ItemProperty);
        set => SetValue(ItemProperty, value);
    }

    /// <summary>
    /// Whether the underlying item is in an active state.
    /// </summary>
    public bool IsItemActive
    {
        get => (bool)GetValue(IsItemActiveProperty);
        set => SetValue(IsItemActiveProperty, value);
    }

    private static void OnIsItemActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is FileRuleCategoryCellControl control)
        {
            control.ApplyActiveState((bool)e.NewValue);
        }
    }

    private void ApplyActiveState(bool isActive)
    {
        VisualStateManager.GoToState(DragHandleControl, isActive ? "Normal" : "Disabled", false);
        // Also blocks input on the handle so an inactive cell cannot be picked up by it.
        DragHandleControl.IsHitTestVisible = isActive;
        CategoryNameTextBlock.Foreground = isActive
                                                ? ResolveThemeBrush("FileRuleCategoryCellCategoryNameForegroundBrush")
                                                : ResolveThemeBrush("DisabledItemForegroundBrush");
    }
    public FileRuleCategoryCellControl()
    {
        this.InitializeComponent();

        // The brushes are assigned in code, not bound as theme resources, so a theme switch must
        // reapply them.
        ActualThemeChanged += (_, _) => ApplyActiveState(IsItemActive);

        // Re-apply on Loaded so the state catches up once the control's visual
        // tree is ready — and again whenever Visibility changes, since a cell
        // that collapses and is later un-collapsed may not run Loaded a second
        // time but still needs to redo the Disabled-state styling.
        Loaded += (_, _) => ApplyActiveState(IsItemActive);
        RegisterPropertyChangedCallback(UIElement.VisibilityProperty,
                                        (_, _) => ApplyActiveState(IsItemActive));
    }

    private void DeleteButton_Click(object sender, RoutedEventArgs e)
    {
        // Raise the request event instead of performing the deletion.  This
        // lets the view (or the view model that registered for the event)
        // show a confirmation dialog and cancel the deletion — which we
        // can't do from the cell itself.
        if (Item != null)
        {
            DeleteClicked?.Invoke(this, Item);
        }
    }

    private string _originalCategoryName = string.Empty;

    private void CategoryNameTextBlock_Tapped(object sender, TappedRoutedEventArgs e)
    {
        // Renaming is offered only for an item that is removable and active.
        if (Item == null || !Item.Removable || !IsItemActive)
        {
            return;
        }

        // Kept so Escape can restore the text box to the name shown before editing.
        _originalCategoryName = Item.CategoryName;
        CategoryNameTextBox.Text = Item.CategoryName;
        CategoryNameTextBlock.Visibility = Visibility.Collapsed;
        CategoryNameTextBox.Visibility = Visibility.Visible;
        // Selecting all after focusing lets typing replace the whole name at once.
        CategoryNameTextBox.Focus(FocusState.Programmatic);
        CategoryNameTextBox.SelectAll();
    }

    private void CategoryNameTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
        CommitEdit();
    }

    private void CategoryNameTextBox_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key == VirtualKey.Enter)
        {
            // Marked handled so Enter and Escape stay with the text box instead of reaching the
            // parent.
            e.Handled = true;
            CommitEdit();
        }
        else if (e.Key == VirtualKey.Escape)
        {
            e.Handled = true;
            CancelEdit();
        }
    }

    private void CommitEdit()
    {
        // The visibility check makes a second call harmless: if LostFocus follows Enter, the box
        // is already collapsed and the name is not written twice, and if it follows Escape, the
        // cancelled text is not saved.
        if (Item != null && CategoryNameTextBox.Visibility == Visibility.Visible)
        {
            // Only surrounding whitespace is dropped; whitespace-only input is stored as an empty
            // name.
            Item.CategoryName = CategoryNameTextBox.Text.Trim();
        }
        SwitchToDisplayMode();
    }

    private void CancelEdit()
    {
        // The item itself is never changed on cancel; only the box text is reset.
        CategoryNameTextBox.Text = _originalCategoryName;
        SwitchToDisplayMode();
    }

    private void SwitchToDisplayMode()
    {
        CategoryNameTextBox.Visibility = Visibility.Collapsed;
        CategoryNameTextBlock.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Resolve a theme brush key directly from the merged dictionary hierarchy,
    /// picking the theme dictionary that matches the control's actual theme.
    /// </summary>
    private Brush ResolveThemeBrush(string key)
    {
        // Searches this control's merged dictionaries and one level of their nested ones; the
        // first theme dictionary holding the key wins.
        foreach (var merged in Resources.MergedDictionaries)
        {
            if (merged.ThemeDictionaries.Count > 0)
            {
                // Only Light picks the "Light" dictionary; Dark and Default both map to "Default",
                // matching the keys declared in the XAML.
                var theme = ActualTheme == ElementTheme.Light ? "Light" : "Default";
                if (merged.ThemeDictionaries.TryGetValue(theme, out var themeDict)
                    && themeDict is ResourceDictionary themeResourceDictionary
                    && themeResourceDictionary.ContainsKey(key))
                {
                    return (Brush)themeResourceDictionary[key];
                }
            }

            foreach (var nested in merged.MergedDictionaries)
            {
                if (nested.ThemeDictionaries.Count > 0)
                {
                    var theme = ActualTheme == ElementTheme.Light ? "Light" : "Default";
                    if (nested.ThemeDictionaries.TryGetValue(theme, out var themeDict)
                        && themeDict is ResourceDictionary themeResourceDictionary
                        && themeResourceDictionary.ContainsKey(key))
                    {
                        return (Brush)themeResourceDictionary[key];
                    }
                }
            }
        }

        // Reached when no theme dictionary has the key; this lookup ignores the current theme.
        return (Brush)Resources[key];
    }

    public static readonly DependencyProperty IsDraggingProperty =
        DependencyProperty.Register(
            nameof(IsDragging),
            typeof(bool),
            typeof(FileRuleCategoryCellControl),
            new PropertyMetadata(false, OnIsDraggingChanged));

    public bool IsDragging
    {
        get => (bool)GetValue(IsDraggingProperty);
        set => SetValue(IsDraggingProperty, value);
    }

    public static void OnIsDraggingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((FileRuleCategoryCellControl)d).UpdateDragVisual();
    }

    private void UpdateDragVisual()
    {
        // Slightly faded while dragged; any other state uses full opacity.
        Opacity = IsDragging ? 0.85 : 1.0;
    }
}
