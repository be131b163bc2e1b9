/*
 * Maps a bool to Visibility for XAML bindings: only a boxed true gives Visible, while false, null
 * or any non-bool gives Collapsed; ConvertBack reverses it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

namespace DragListControls.Controls;

/// <summary>
/// true を Visible、false を Collapsed に。
/// </summary>
public sealed class BoolToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) =>
        value is true ? Visibility.Visible : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, string language) =>
        value is Visibility.Visible;
}
