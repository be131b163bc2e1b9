/*
 * Top strip of a dialog that shows Title and runs CloseCommand from its close button. Both are
 * dependency properties set by the hosting dialog.
 */
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.AppUI.Controls;

/// <summary>
/// ダイアログの上端: タイトルと、CloseCommand を実行する閉じるボタン。
/// </summary>
public sealed partial class DialogTitleBar : UserControl
{
    /// <summary>
    /// Defaults to an empty string, so the getter's cast sees null only if null is assigned.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(DialogTitleBar), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty CloseCommandProperty =
        DependencyProperty.Register(nameof(CloseCommand), typeof(ICommand), typeof(DialogTitleBar), new PropertyMetadata(null));

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public ICommand? CloseCommand
    {
        get => (ICommand?)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }

    public DialogTitleBar()
    {
        InitializeComponent();
    }
}
