/*
 * Templated password field with its Content shown beside the input. Password and PlaceholderText
 * are dependency properties that both start as an empty string rather than null, and the
 * constructor sets DefaultStyleKey so the control looks up its default style by its own type.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.App.Controls;

/// <summary>
/// パスワード欄 (003 の PasswordSetting.PasswordInputBox) と、その横に Content (D021 のヘルプボタン)。
/// テンプレートは Themes/Generic.xaml。
/// </summary>
public sealed class PasswordInputBox : ContentControl
{
    public static readonly DependencyProperty PasswordProperty =
        DependencyProperty.Register(nameof(Password), typeof(string), typeof(PasswordInputBox), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty PlaceholderTextProperty =
        DependencyProperty.Register(nameof(PlaceholderText), typeof(string), typeof(PasswordInputBox), new PropertyMetadata(string.Empty));

    public PasswordInputBox() => DefaultStyleKey = typeof(PasswordInputBox);

    public string Password
    {
        get => (string)GetValue(PasswordProperty);
        set => SetValue(PasswordProperty, value);
    }

    public string PlaceholderText
    {
        get => (string)GetValue(PlaceholderTextProperty);
        set => SetValue(PlaceholderTextProperty, value);
    }
}
