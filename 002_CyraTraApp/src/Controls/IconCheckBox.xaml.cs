/*
 * Extends CheckBox with an image, its width and height, and an overlay visibility, all exposed as
 * dependency properties for the style found through DefaultStyleKey. None of these properties
 * registers a change callback, so the class only stores their values.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace CyraTra.App.Controls;

public class IconCheckBox : CheckBox
{
    public IconCheckBox()
    {
        // Pointing DefaultStyleKey at this type makes the framework look up a style keyed on
        // IconCheckBox instead of the plain CheckBox style.
        this.DefaultStyleKey = typeof(IconCheckBox);
    }

    public ImageSource IconImage
    {
        get => (ImageSource)GetValue(IconImageProperty);
        set => SetValue(IconImageProperty, value);
    }

    public double IconImageWidth
    {
        get => (double)GetValue(IconImageWidthProperty);
        set => SetValue(IconImageWidthProperty, value);
    }
    public double IconImageHeight
    {
        get => (double)GetValue(IconImageHeightProperty);
        set => SetValue(IconImageHeightProperty, value);
    }

    public Visibility OverlayIconVisibility
    {
        get => (Visibility)GetValue(OverlayIconVisibilityProperty);
        set => SetValue(OverlayIconVisibilityProperty, value);
    }


    public static readonly DependencyProperty IconImageProperty =
        DependencyProperty.Register(nameof(IconImage), typeof(ImageSource), typeof(IconCheckBox), new PropertyMetadata(null));

    /// <summary>
    /// When width and height are not set, the image defaults to 72 by 57.
    /// </summary>
    public static readonly DependencyProperty IconImageWidthProperty =
        DependencyProperty.Register(nameof(IconImageWidth), typeof(double), typeof(IconCheckBox), new PropertyMetadata(72.0));

    public static readonly DependencyProperty IconImageHeightProperty =
        DependencyProperty.Register(nameof(IconImageHeight), typeof(double), typeof(IconCheckBox), new PropertyMetadata(57.0));
    /// <summary>
    /// The overlay starts collapsed until a caller sets it to Visible.
    /// </summary>
    public static readonly DependencyProperty OverlayIconVisibilityProperty =
        DependencyProperty.Register(nameof(OverlayIconVisibility), typeof(Visibility), typeof(IconCheckBox), new PropertyMetadata(Visibility.Collapsed));
}
