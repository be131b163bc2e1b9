/*
 * Templated text field with its Content shown beside the input; Text defaults to an empty string,
 * and DefaultStyleKey makes the control take its default style for this type.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.App.Controls;

/// <summary>
/// 文字の入力欄 (003 の PasswordSetting.CleanTextInputBox) と、その横に Content (D021 のヘルプボタン)。
/// テンプレートは Themes/Generic.xaml。
/// </summary>
public sealed class CleanTextInputBox : ContentControl
{
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(CleanTextInputBox), new PropertyMetadata(string.Empty));

    public CleanTextInputBox() => DefaultStyleKey = typeof(CleanTextInputBox);

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
