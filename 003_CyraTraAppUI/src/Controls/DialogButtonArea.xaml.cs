/*
 * Bottom strip of a dialog with OK and Cancel buttons. Their commands, the OK button's enabled
 * state and both captions are dependency properties that the hosting dialog sets or binds.
 * IsOkEnabled starts as true, and each caption starts from the default in its metadata.
 */
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.AppUI.Controls;

/// <summary>
/// ダイアログの下端: OK (IsOkEnabled の間だけ押せる) とキャンセルのボタン。文言は省略時「OK」「キャンセル」。
/// </summary>
public sealed partial class DialogButtonArea : UserControl
{
    public static readonly DependencyProperty OkCommandProperty =
        DependencyProperty.Register(nameof(OkCommand), typeof(ICommand), typeof(DialogButtonArea), new PropertyMetadata(null));

    public static readonly DependencyProperty CancelCommandProperty =
        DependencyProperty.Register(nameof(CancelCommand), typeof(ICommand), typeof(DialogButtonArea), new PropertyMetadata(null));

    public static readonly DependencyProperty IsOkEnabledProperty =
        DependencyProperty.Register(nameof(IsOkEnabled), typeof(bool), typeof(DialogButtonArea), new PropertyMetadata(true));

    public static readonly DependencyProperty OkTextProperty =
        DependencyProperty.Register(nameof(OkText), typeof(string), typeof(DialogButtonArea), new PropertyMetadata("OK"));

    public static readonly DependencyProperty CancelTextProperty =
        DependencyProperty.Register(nameof(CancelText), typeof(string), typeof(DialogButtonArea), new PropertyMetadata("キャンセル"));

    public ICommand? OkCommand
    {
        get => (ICommand?)GetValue(OkCommandProperty);
        set => SetValue(OkCommandProperty, value);
    }

    public ICommand? CancelCommand
    {
        get => (ICommand?)GetValue(CancelCommandProperty);
        set => SetValue(CancelCommandProperty, value);
    }

    public bool IsOkEnabled
    {
        get => (bool)GetValue(IsOkEnabledProperty);
        set => SetValue(IsOkEnabledProperty, value);
    }

    /// <summary>null のままなら既定の文言</summary>
    public string? OkText
    {
        get => (string?)GetValue(OkTextProperty);
        // Assigning null here stores the default caption again rather than null.
        set => SetValue(OkTextProperty, value ?? "OK");
    }

    public string? CancelText
    {
        get => (string?)GetValue(CancelTextProperty);
        set => SetValue(CancelTextProperty, value ?? "キャンセル");
    }

    public DialogButtonArea()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Gives focus to the OK button from the control's XAML. Focus returns false, which is ignored
    /// here, when the button cannot take focus, for example while IsOkEnabled is false.
    /// </summary>
    public void FocusOnOkButton() => OkButton.Focus(FocusState.Programmatic);
}
